namespace MivoZa
{
    partial class TestSettingViewer_YY_9706_230_2_30_201_105_1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.colCondiction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInflate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDeflate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnNeonatalSingleFault = new System.Windows.Forms.RadioButton();
            this.btnNeonatalNormal = new System.Windows.Forms.RadioButton();
            this.btnOtherSingleFault = new System.Windows.Forms.RadioButton();
            this.btnOtherNormal = new System.Windows.Forms.RadioButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewPlayZone = new DynamicDataGridView();
            this.colTestName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCondition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSystolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiastolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObservedResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelPlayZoneTitle = new System.Windows.Forms.Panel();
            this.labelPlayZone = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlayZone)).BeginInit();
            this.panelPlayZoneTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CausesValidation = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCondiction,
            this.colInflate,
            this.colDeflate,
            this.colError});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 25);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(716, 199);
            this.dataGridView.TabIndex = 0;
            // 
            // colCondiction
            // 
            this.colCondiction.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colCondiction.FillWeight = 25F;
            this.colCondiction.HeaderText = "测试条件";
            this.colCondiction.Name = "colCondiction";
            this.colCondiction.ReadOnly = true;
            // 
            // colInflate
            // 
            this.colInflate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colInflate.FillWeight = 25F;
            this.colInflate.HeaderText = "充气时间";
            this.colInflate.Name = "colInflate";
            this.colInflate.ReadOnly = true;
            // 
            // colDeflate
            // 
            this.colDeflate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDeflate.FillWeight = 25F;
            this.colDeflate.HeaderText = "放气时间(≥30s)";
            this.colDeflate.Name = "colDeflate";
            this.colDeflate.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.FillWeight = 25F;
            this.colError.HeaderText = "判断";
            this.colError.Items.AddRange(new object[] {
            "Pass",
            "Fail"});
            this.colError.Name = "colError";
            this.colError.ReadOnly = true;
            this.colError.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnNeonatalSingleFault);
            this.panel1.Controls.Add(this.btnNeonatalNormal);
            this.panel1.Controls.Add(this.btnOtherSingleFault);
            this.panel1.Controls.Add(this.btnOtherNormal);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(716, 25);
            this.panel1.TabIndex = 1;
            // 
            // btnNeonatalSingleFault
            // 
            this.btnNeonatalSingleFault.AutoSize = true;
            this.btnNeonatalSingleFault.Location = new System.Drawing.Point(129, 1);
            this.btnNeonatalSingleFault.Name = "btnNeonatalSingleFault";
            this.btnNeonatalSingleFault.Size = new System.Drawing.Size(142, 19);
            this.btnNeonatalSingleFault.TabIndex = 1;
            this.btnNeonatalSingleFault.Text = "新生儿单一故障状态";
            this.btnNeonatalSingleFault.UseVisualStyleBackColor = true;
            this.btnNeonatalSingleFault.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // btnNeonatalNormal
            // 
            this.btnNeonatalNormal.AutoSize = true;
            this.btnNeonatalNormal.Checked = true;
            this.btnNeonatalNormal.Location = new System.Drawing.Point(1, 1);
            this.btnNeonatalNormal.Name = "btnNeonatalNormal";
            this.btnNeonatalNormal.Size = new System.Drawing.Size(116, 19);
            this.btnNeonatalNormal.TabIndex = 1;
            this.btnNeonatalNormal.TabStop = true;
            this.btnNeonatalNormal.Text = "新生儿正常状态";
            this.btnNeonatalNormal.UseVisualStyleBackColor = true;
            this.btnNeonatalNormal.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // btnOtherSingleFault
            // 
            this.btnOtherSingleFault.AutoSize = true;
            this.btnOtherSingleFault.Location = new System.Drawing.Point(430, 1);
            this.btnOtherSingleFault.Name = "btnOtherSingleFault";
            this.btnOtherSingleFault.Size = new System.Drawing.Size(155, 19);
            this.btnOtherSingleFault.TabIndex = 0;
            this.btnOtherSingleFault.Text = "其他任意单一故障状态";
            this.btnOtherSingleFault.UseVisualStyleBackColor = true;
            this.btnOtherSingleFault.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // btnOtherNormal
            // 
            this.btnOtherNormal.AutoSize = true;
            this.btnOtherNormal.Location = new System.Drawing.Point(287, 1);
            this.btnOtherNormal.Name = "btnOtherNormal";
            this.btnOtherNormal.Size = new System.Drawing.Size(129, 19);
            this.btnOtherNormal.TabIndex = 0;
            this.btnOtherNormal.Text = "其他任意正常状态";
            this.btnOtherNormal.UseVisualStyleBackColor = true;
            this.btnOtherNormal.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridViewPlayZone);
            this.splitContainer1.Panel2.Controls.Add(this.panelPlayZoneTitle);
            this.splitContainer1.Size = new System.Drawing.Size(716, 390);
            this.splitContainer1.SplitterDistance = 224;
            this.splitContainer1.TabIndex = 2;
            // 
            // dataGridViewPlayZone
            // 
            this.dataGridViewPlayZone.AllowDrop = true;
            this.dataGridViewPlayZone.AllowUserToOrderColumns = true;
            this.dataGridViewPlayZone.AllowUserToResizeRows = false;
            this.dataGridViewPlayZone.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewPlayZone.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewPlayZone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewPlayZone.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridViewPlayZone.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPlayZone.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTestName,
            this.colCondition,
            this.colSystolic,
            this.colDiastolic,
            this.colSystolicShift,
            this.colDiastolicShift,
            this.colObservedResult});
            this.dataGridViewPlayZone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewPlayZone.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewPlayZone.Location = new System.Drawing.Point(0, 15);
            this.dataGridViewPlayZone.MultiSelect = false;
            this.dataGridViewPlayZone.Name = "dataGridViewPlayZone";
            this.dataGridViewPlayZone.RowHeadersVisible = false;
            this.dataGridViewPlayZone.RowHeadersWidth = 62;
            this.dataGridViewPlayZone.RowTemplate.Height = 24;
            this.dataGridViewPlayZone.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPlayZone.Size = new System.Drawing.Size(716, 147);
            this.dataGridViewPlayZone.TabIndex = 4;
            // 
            // colTestName
            // 
            this.colTestName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colTestName.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTestName.FillWeight = 20F;
            this.colTestName.HeaderText = "测试名称";
            this.colTestName.MinimumWidth = 8;
            this.colTestName.Name = "colTestName";
            this.colTestName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colCondition
            // 
            this.colCondition.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colCondition.DefaultCellStyle = dataGridViewCellStyle2;
            this.colCondition.FillWeight = 20F;
            this.colCondition.HeaderText = "条件";
            this.colCondition.MinimumWidth = 8;
            this.colCondition.Name = "colCondition";
            this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSystolic
            // 
            this.colSystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSystolic.FillWeight = 10F;
            this.colSystolic.HeaderText = "收缩压";
            this.colSystolic.MinimumWidth = 8;
            this.colSystolic.Name = "colSystolic";
            this.colSystolic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDiastolic
            // 
            this.colDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDiastolic.FillWeight = 10F;
            this.colDiastolic.HeaderText = "舒张压";
            this.colDiastolic.MinimumWidth = 8;
            this.colDiastolic.Name = "colDiastolic";
            this.colDiastolic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSystolicShift
            // 
            this.colSystolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSystolicShift.FillWeight = 10F;
            this.colSystolicShift.HeaderText = "收缩压偏移";
            this.colSystolicShift.MinimumWidth = 8;
            this.colSystolicShift.Name = "colSystolicShift";
            this.colSystolicShift.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDiastolicShift
            // 
            this.colDiastolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDiastolicShift.FillWeight = 10F;
            this.colDiastolicShift.HeaderText = "舒张压偏移";
            this.colDiastolicShift.MinimumWidth = 8;
            this.colDiastolicShift.Name = "colDiastolicShift";
            this.colDiastolicShift.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colObservedResult
            // 
            this.colObservedResult.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colObservedResult.DefaultCellStyle = dataGridViewCellStyle3;
            this.colObservedResult.FillWeight = 20F;
            this.colObservedResult.HeaderText = "观察结果";
            this.colObservedResult.MinimumWidth = 8;
            this.colObservedResult.Name = "colObservedResult";
            this.colObservedResult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panelPlayZoneTitle
            // 
            this.panelPlayZoneTitle.Controls.Add(this.labelPlayZone);
            this.panelPlayZoneTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPlayZoneTitle.Location = new System.Drawing.Point(0, 0);
            this.panelPlayZoneTitle.Name = "panelPlayZoneTitle";
            this.panelPlayZoneTitle.Size = new System.Drawing.Size(716, 15);
            this.panelPlayZoneTitle.TabIndex = 3;
            // 
            // labelPlayZone
            // 
            this.labelPlayZone.AutoSize = true;
            this.labelPlayZone.Location = new System.Drawing.Point(0, 0);
            this.labelPlayZone.Name = "labelPlayZone";
            this.labelPlayZone.Size = new System.Drawing.Size(85, 15);
            this.labelPlayZone.TabIndex = 0;
            this.labelPlayZone.Text = "测试环境表格";
            // 
            // TestSettingViewer_YY_9706_230_2_30_201_105_1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(546, 150);
            this.Name = "TestSettingViewer_YY_9706_230_2_30_201_105_1";
            this.Size = new System.Drawing.Size(716, 504);
            this.Load += new System.EventHandler(this.onFormLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlayZone)).EndInit();
            this.panelPlayZoneTitle.ResumeLayout(false);
            this.panelPlayZoneTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton btnNeonatalNormal;
        private System.Windows.Forms.RadioButton btnOtherNormal;
        private System.Windows.Forms.RadioButton btnNeonatalSingleFault;
        private System.Windows.Forms.RadioButton btnOtherSingleFault;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelPlayZoneTitle;
        private System.Windows.Forms.Label labelPlayZone;
        private DynamicDataGridView dataGridViewPlayZone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondiction;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInflate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeflate;
        private System.Windows.Forms.DataGridViewComboBoxColumn colError;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTestName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSystolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiastolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSystolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiastolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObservedResult;
    }
}
