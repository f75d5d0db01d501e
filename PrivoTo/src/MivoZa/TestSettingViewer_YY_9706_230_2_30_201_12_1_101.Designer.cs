using System.Windows.Forms;
using PrivoTo;

namespace MivoZa
{
    partial class TestSettingViewer_YY_9706_230_2_30_201_12_1_101
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DynamicDataGridView dataGridView;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioBtnOther = new System.Windows.Forms.RadioButton();
            this.radioBtnNeonatal = new System.Windows.Forms.RadioButton();
            this.numDiastolicMax = new PrivoTo.SelectableNumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.numDiastolicMin = new PrivoTo.SelectableNumericUpDown();
            this.labelDIasRange = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelSysRange = new System.Windows.Forms.Label();
            this.numSystolicMax = new PrivoTo.SelectableNumericUpDown();
            this.numSystolicMin = new PrivoTo.SelectableNumericUpDown();
            this.dataGridView = new DynamicDataGridView();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPulseVolume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSystolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDiastolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplaySys = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplayDIas = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplay = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colAlarm = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.radioBtnOther);
            this.panel1.Controls.Add(this.radioBtnNeonatal);
            this.panel1.Controls.Add(this.numDiastolicMax);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.numDiastolicMin);
            this.panel1.Controls.Add(this.labelDIasRange);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.labelSysRange);
            this.panel1.Controls.Add(this.numSystolicMax);
            this.panel1.Controls.Add(this.numSystolicMin);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 65);
            this.panel1.TabIndex = 1;
            // 
            // radioBtnOther
            // 
            this.radioBtnOther.AutoSize = true;
            this.radioBtnOther.Location = new System.Drawing.Point(96, 0);
            this.radioBtnOther.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.radioBtnOther.Name = "radioBtnOther";
            this.radioBtnOther.Size = new System.Drawing.Size(71, 16);
            this.radioBtnOther.TabIndex = 8;
            this.radioBtnOther.TabStop = true;
            this.radioBtnOther.Text = "其他任意";
            this.radioBtnOther.UseVisualStyleBackColor = true;
            this.radioBtnOther.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioBtnNeonatal
            // 
            this.radioBtnNeonatal.AutoSize = true;
            this.radioBtnNeonatal.Checked = true;
            this.radioBtnNeonatal.Location = new System.Drawing.Point(8, 0);
            this.radioBtnNeonatal.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.radioBtnNeonatal.Name = "radioBtnNeonatal";
            this.radioBtnNeonatal.Size = new System.Drawing.Size(59, 16);
            this.radioBtnNeonatal.TabIndex = 7;
            this.radioBtnNeonatal.TabStop = true;
            this.radioBtnNeonatal.Text = "新生儿";
            this.radioBtnNeonatal.UseVisualStyleBackColor = true;
            this.radioBtnNeonatal.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // numDiastolicMax
            // 
            this.numDiastolicMax.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numDiastolicMax.Location = new System.Drawing.Point(362, 29);
            this.numDiastolicMax.Margin = new System.Windows.Forms.Padding(0);
            this.numDiastolicMax.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numDiastolicMax.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numDiastolicMax.Name = "numDiastolicMax";
            this.numDiastolicMax.Size = new System.Drawing.Size(42, 23);
            this.numDiastolicMax.TabIndex = 6;
            this.numDiastolicMax.Value = new decimal(new int[] {
            130,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(342, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 22);
            this.label1.TabIndex = 5;
            this.label1.Text = "~";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numDiastolicMin
            // 
            this.numDiastolicMin.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numDiastolicMin.Location = new System.Drawing.Point(297, 29);
            this.numDiastolicMin.Margin = new System.Windows.Forms.Padding(0);
            this.numDiastolicMin.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numDiastolicMin.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numDiastolicMin.Name = "numDiastolicMin";
            this.numDiastolicMin.Size = new System.Drawing.Size(42, 23);
            this.numDiastolicMin.TabIndex = 4;
            this.numDiastolicMin.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            // 
            // labelDIasRange
            // 
            this.labelDIasRange.AutoSize = true;
            this.labelDIasRange.Location = new System.Drawing.Point(225, 32);
            this.labelDIasRange.Name = "labelDIasRange";
            this.labelDIasRange.Size = new System.Drawing.Size(71, 12);
            this.labelDIasRange.TabIndex = 3;
            this.labelDIasRange.Text = "舒张压范围:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(121, 34);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 22);
            this.label2.TabIndex = 2;
            this.label2.Text = "~";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelSysRange
            // 
            this.labelSysRange.Location = new System.Drawing.Point(-12, 29);
            this.labelSysRange.Margin = new System.Windows.Forms.Padding(0);
            this.labelSysRange.Name = "labelSysRange";
            this.labelSysRange.Size = new System.Drawing.Size(89, 22);
            this.labelSysRange.TabIndex = 2;
            this.labelSysRange.Text = "收缩压范围:";
            this.labelSysRange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSystolicMax
            // 
            this.numSystolicMax.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numSystolicMax.Location = new System.Drawing.Point(143, 29);
            this.numSystolicMax.Margin = new System.Windows.Forms.Padding(0);
            this.numSystolicMax.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numSystolicMax.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numSystolicMax.Name = "numSystolicMax";
            this.numSystolicMax.Size = new System.Drawing.Size(42, 23);
            this.numSystolicMax.TabIndex = 1;
            this.numSystolicMax.Value = new decimal(new int[] {
            230,
            0,
            0,
            0});
            // 
            // numSystolicMin
            // 
            this.numSystolicMin.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numSystolicMin.Location = new System.Drawing.Point(78, 29);
            this.numSystolicMin.Margin = new System.Windows.Forms.Padding(0);
            this.numSystolicMin.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numSystolicMin.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numSystolicMin.Name = "numSystolicMin";
            this.numSystolicMin.Size = new System.Drawing.Size(42, 23);
            this.numSystolicMin.TabIndex = 1;
            this.numSystolicMin.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndicate,
            this.ColSystolic,
            this.ColDiastolic,
            this.ColPulseVolume,
            this.ColSystolicShift,
            this.ColDiastolicShift,
            this.ColDisplaySys,
            this.ColDisplayDIas,
            this.ColDisplay,
            this.colAlarm});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 65);
            this.dataGridView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(626, 185);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.onDataGridViewCellValueChanged);
            this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.onCurrentCellDirtyStateChanged);
            this.dataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.onRowsAdded);
            // 
            // colIndicate
            // 
            this.colIndicate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colIndicate.FillWeight = 4F;
            this.colIndicate.HeaderText = "";
            this.colIndicate.MinimumWidth = 8;
            this.colIndicate.Name = "colIndicate";
            this.colIndicate.ReadOnly = true;
            this.colIndicate.Width = 20;
            // 
            // ColSystolic
            // 
            this.ColSystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColSystolic.FillWeight = 11.11F;
            this.ColSystolic.HeaderText = "收缩压";
            this.ColSystolic.MinimumWidth = 8;
            this.ColSystolic.Name = "ColSystolic";
            // 
            // ColDiastolic
            // 
            this.ColDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDiastolic.FillWeight = 11.11F;
            this.ColDiastolic.HeaderText = "舒张压";
            this.ColDiastolic.MinimumWidth = 8;
            this.ColDiastolic.Name = "ColDiastolic";
            // 
            // ColPulseVolume
            // 
            this.ColPulseVolume.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColPulseVolume.FillWeight = 11.11F;
            this.ColPulseVolume.HeaderText = "脉搏量";
            this.ColPulseVolume.MinimumWidth = 8;
            this.ColPulseVolume.Name = "ColPulseVolume";
            // 
            // ColSystolicShift
            // 
            this.ColSystolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColSystolicShift.FillWeight = 11.11F;
            this.ColSystolicShift.HeaderText = "收缩压偏移";
            this.ColSystolicShift.MinimumWidth = 8;
            this.ColSystolicShift.Name = "ColSystolicShift";
            // 
            // ColDiastolicShift
            // 
            this.ColDiastolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDiastolicShift.FillWeight = 11.11F;
            this.ColDiastolicShift.HeaderText = "舒张压偏移";
            this.ColDiastolicShift.MinimumWidth = 8;
            this.ColDiastolicShift.Name = "ColDiastolicShift";
            // 
            // ColDisplaySys
            // 
            this.ColDisplaySys.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplaySys.FillWeight = 11.11F;
            this.ColDisplaySys.HeaderText = "指示收缩压";
            this.ColDisplaySys.MinimumWidth = 8;
            this.ColDisplaySys.Name = "ColDisplaySys";
            // 
            // ColDisplayDIas
            // 
            this.ColDisplayDIas.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplayDIas.FillWeight = 11.11F;
            this.ColDisplayDIas.HeaderText = "指示舒张压";
            this.ColDisplayDIas.MinimumWidth = 8;
            this.ColDisplayDIas.Name = "ColDisplayDIas";
            // 
            // ColDisplay
            // 
            this.ColDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplay.FillWeight = 11.11F;
            this.ColDisplay.HeaderText = "显示/无显示";
            this.ColDisplay.Items.AddRange(new object[] {
            "显示",
            "无显示"});
            this.ColDisplay.MinimumWidth = 8;
            this.ColDisplay.Name = "ColDisplay";
            // 
            // colAlarm
            // 
            this.colAlarm.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAlarm.FillWeight = 11.11F;
            this.colAlarm.HeaderText = "警报/无警报";
            this.colAlarm.Items.AddRange(new object[] {
            "警报",
            "无警报"});
            this.colAlarm.MinimumWidth = 8;
            this.colAlarm.Name = "colAlarm";
            // 
            // TestSettingViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(546, 200);
            this.Name = "TestSettingViewer_YY_9706_230_2_30_201_12_1_101";
            this.Size = new System.Drawing.Size(626, 250);
            this.Load += new System.EventHandler(this.onLoad);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private PrivoTo.SelectableNumericUpDown numSystolicMax;
        private PrivoTo.SelectableNumericUpDown numSystolicMin;
        private System.Windows.Forms.Label labelSysRange;
        private System.Windows.Forms.Label label2;
        private SelectableNumericUpDown numDiastolicMax;
        private System.Windows.Forms.Label label1;
        private SelectableNumericUpDown numDiastolicMin;
        private System.Windows.Forms.Label labelDIasRange;
        private System.Windows.Forms.RadioButton radioBtnOther;
        private System.Windows.Forms.RadioButton radioBtnNeonatal;
        private DataGridViewTextBoxColumn colIndicate;
        private DataGridViewTextBoxColumn ColSystolic;
        private DataGridViewTextBoxColumn ColDiastolic;
        private DataGridViewTextBoxColumn ColPulseVolume;
        private DataGridViewTextBoxColumn ColSystolicShift;
        private DataGridViewTextBoxColumn ColDiastolicShift;
        private DataGridViewTextBoxColumn ColDisplaySys;
        private DataGridViewTextBoxColumn ColDisplayDIas;
        private DataGridViewComboBoxColumn ColDisplay;
        private DataGridViewComboBoxColumn colAlarm;
    }
}
