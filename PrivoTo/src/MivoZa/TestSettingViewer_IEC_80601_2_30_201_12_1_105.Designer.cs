namespace MivoZa
{
    partial class TestSettingViewer_IEC_80601_2_30_201_12_1_105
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLess10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMore10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDeflateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewPlayZone = new DynamicDataGridView();
            this.colTestName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCondition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObservedResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelPlayZoneTitle = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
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
            this.colIndicate,
            this.colResultName,
            this.colLess10,
            this.colMore10,
            this.colDeflateTime,
            this.colError});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(546, 103);
            this.dataGridView.TabIndex = 0;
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
            // colResultName
            // 
            this.colResultName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colResultName.FillWeight = 20F;
            this.colResultName.HeaderText = "";
            this.colResultName.Name = "colResultName";
            // 
            // colLess10
            // 
            this.colLess10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLess10.FillWeight = 20F;
            this.colLess10.HeaderText = "Exceed max pressure (<15s)";
            this.colLess10.Name = "colLess10";
            this.colLess10.ReadOnly = true;
            // 
            // colMore10
            // 
            this.colMore10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMore10.FillWeight = 20F;
            this.colMore10.HeaderText = "Exceed max pressure 10% (<3s)";
            this.colMore10.Name = "colMore10";
            this.colMore10.ReadOnly = true;
            // 
            // colDeflateTime
            // 
            this.colDeflateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDeflateTime.FillWeight = 20F;
            this.colDeflateTime.HeaderText = "System deflate (≤30s)";
            this.colDeflateTime.Name = "colDeflateTime";
            this.colDeflateTime.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.FillWeight = 20F;
            this.colError.HeaderText = "Verdict";
            this.colError.Name = "colError";
            this.colError.ReadOnly = true;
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
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridViewPlayZone);
            this.splitContainer1.Panel2.Controls.Add(this.panelPlayZoneTitle);
            this.splitContainer1.Size = new System.Drawing.Size(546, 375);
            this.splitContainer1.SplitterDistance = 103;
            this.splitContainer1.TabIndex = 1;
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
            this.dataGridViewPlayZone.Size = new System.Drawing.Size(546, 253);
            this.dataGridViewPlayZone.TabIndex = 2;
            // 
            // colTestName
            // 
            this.colTestName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colTestName.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTestName.FillWeight = 33F;
            this.colTestName.HeaderText = "Test name";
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
            this.colCondition.FillWeight = 33F;
            this.colCondition.HeaderText = "Condition";
            this.colCondition.MinimumWidth = 8;
            this.colCondition.Name = "colCondition";
            this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colObservedResult
            // 
            this.colObservedResult.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colObservedResult.DefaultCellStyle = dataGridViewCellStyle3;
            this.colObservedResult.FillWeight = 34F;
            this.colObservedResult.HeaderText = "Observed result";
            this.colObservedResult.MinimumWidth = 8;
            this.colObservedResult.Name = "colObservedResult";
            this.colObservedResult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panelPlayZoneTitle
            // 
            this.panelPlayZoneTitle.Controls.Add(this.label1);
            this.panelPlayZoneTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPlayZoneTitle.Location = new System.Drawing.Point(0, 0);
            this.panelPlayZoneTitle.Name = "panelPlayZoneTitle";
            this.panelPlayZoneTitle.Size = new System.Drawing.Size(546, 15);
            this.panelPlayZoneTitle.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Test Environment Table";
            // 
            // TestSettingViewer_IEC_80601_2_30_201_12_1_105
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(546, 80);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_12_1_105";
            this.Size = new System.Drawing.Size(546, 375);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlayZone)).EndInit();
            this.panelPlayZoneTitle.ResumeLayout(false);
            this.panelPlayZoneTitle.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResultName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLess10;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMore10;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeflateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colError;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelPlayZoneTitle;
        private DynamicDataGridView dataGridViewPlayZone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTestName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObservedResult;
    }
}
