namespace MivoZa
{
    partial class TestSettingViewer_IEC_80601_2_30_201_105_2
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResultName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeflate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMax;
        private System.Windows.Forms.DataGridViewTextBoxColumn colError;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DynamicDataGridView dataGridViewPlayZone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTestName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSystolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiastolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSystolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiastolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObservedResult;
        private System.Windows.Forms.Panel panelPlayZoneTitle;
        private System.Windows.Forms.Label labelPlayZone;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDeflate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewPlayZone = new MivoZa.DynamicDataGridView();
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
            this.colDeflate,
            this.colMax,
            this.colError});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(546, 84);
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
            this.colResultName.FillWeight = 25F;
            this.colResultName.HeaderText = "";
            this.colResultName.MinimumWidth = 8;
            this.colResultName.Name = "colResultName";
            // 
            // colDeflate
            // 
            this.colDeflate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDeflate.FillWeight = 25F;
            this.colDeflate.HeaderText = "Deflated time";
            this.colDeflate.MinimumWidth = 8;
            this.colDeflate.Name = "colDeflate";
            this.colDeflate.ReadOnly = true;
            // 
            // colMax
            // 
            this.colMax.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMax.FillWeight = 25F;
            this.colMax.HeaderText = "Maximum duration";
            this.colMax.MinimumWidth = 8;
            this.colMax.Name = "colMax";
            this.colMax.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.FillWeight = 25F;
            this.colError.HeaderText = "Verdict";
            this.colError.MinimumWidth = 8;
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
            this.splitContainer1.Size = new System.Drawing.Size(546, 427);
            this.splitContainer1.SplitterDistance = 84;
            this.splitContainer1.TabIndex = 4;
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
            this.dataGridViewPlayZone.Size = new System.Drawing.Size(546, 324);
            this.dataGridViewPlayZone.TabIndex = 1;
            // 
            // colTestName
            // 
            this.colTestName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colTestName.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTestName.FillWeight = 20F;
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
            this.colCondition.FillWeight = 20F;
            this.colCondition.HeaderText = "Condition";
            this.colCondition.MinimumWidth = 8;
            this.colCondition.Name = "colCondition";
            this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSystolic
            // 
            this.colSystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSystolic.FillWeight = 10F;
            this.colSystolic.HeaderText = "Systolic";
            this.colSystolic.MinimumWidth = 8;
            this.colSystolic.Name = "colSystolic";
            this.colSystolic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDiastolic
            // 
            this.colDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDiastolic.FillWeight = 10F;
            this.colDiastolic.HeaderText = "Diastolic";
            this.colDiastolic.MinimumWidth = 8;
            this.colDiastolic.Name = "colDiastolic";
            this.colDiastolic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSystolicShift
            // 
            this.colSystolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSystolicShift.FillWeight = 10F;
            this.colSystolicShift.HeaderText = "Systolic shift";
            this.colSystolicShift.MinimumWidth = 8;
            this.colSystolicShift.Name = "colSystolicShift";
            this.colSystolicShift.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDiastolicShift
            // 
            this.colDiastolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDiastolicShift.FillWeight = 10F;
            this.colDiastolicShift.HeaderText = "Diastolic shift";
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
            this.colObservedResult.HeaderText = "Observed result";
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
            this.panelPlayZoneTitle.Size = new System.Drawing.Size(546, 15);
            this.panelPlayZoneTitle.TabIndex = 2;
            // 
            // labelPlayZone
            // 
            this.labelPlayZone.AutoSize = true;
            this.labelPlayZone.Location = new System.Drawing.Point(0, 0);
            this.labelPlayZone.Name = "labelPlayZone";
            this.labelPlayZone.Size = new System.Drawing.Size(192, 25);
            this.labelPlayZone.TabIndex = 0;
            this.labelPlayZone.Text = "Test Environment Table";
            // 
            // TestSettingViewer_IEC_80601_2_30_201_105_2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(546, 150);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_105_2";
            this.Size = new System.Drawing.Size(546, 427);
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
    }
}
