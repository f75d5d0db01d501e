namespace MivoZa
{
    partial class TestSettingViewer_IEC_80601_2_30_201_11_8_101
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
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numEnvelopDiastolic = new PrivoTo.SelectableNumericUpDown();
            this.numEnvelopSystolic = new PrivoTo.SelectableNumericUpDown();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeasured = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).BeginInit();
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
            this.colActual,
            this.colMeasured,
            this.colError});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 37);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(468, 93);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.numEnvelopDiastolic);
            this.panel1.Controls.Add(this.numEnvelopSystolic);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(468, 37);
            this.panel1.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, -4);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "Systolic Shift";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(135, -4);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Diastolic Shift";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numEnvelopDiastolic
            // 
            this.numEnvelopDiastolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEnvelopDiastolic.Location = new System.Drawing.Point(216, 0);
            this.numEnvelopDiastolic.Margin = new System.Windows.Forms.Padding(0);
            this.numEnvelopDiastolic.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numEnvelopDiastolic.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.numEnvelopDiastolic.Name = "numEnvelopDiastolic";
            this.numEnvelopDiastolic.Size = new System.Drawing.Size(45, 23);
            this.numEnvelopDiastolic.TabIndex = 1;
            // 
            // numEnvelopSystolic
            // 
            this.numEnvelopSystolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEnvelopSystolic.Location = new System.Drawing.Point(79, 0);
            this.numEnvelopSystolic.Margin = new System.Windows.Forms.Padding(0);
            this.numEnvelopSystolic.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numEnvelopSystolic.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.numEnvelopSystolic.Name = "numEnvelopSystolic";
            this.numEnvelopSystolic.Size = new System.Drawing.Size(45, 23);
            this.numEnvelopSystolic.TabIndex = 1;
            // 
            // colIndicate
            // 
            this.colIndicate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colIndicate.FillWeight = 6F;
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
            this.colResultName.Name = "colResultName";
            // 
            // colActual
            // 
            this.colActual.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colActual.FillWeight = 25F;
            this.colActual.HeaderText = "Deflate time";
            this.colActual.Name = "colActual";
            this.colActual.ReadOnly = true;
            // 
            // colMeasured
            // 
            this.colMeasured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeasured.FillWeight = 25F;
            this.colMeasured.HeaderText = "Measured";
            this.colMeasured.Name = "colMeasured";
            this.colMeasured.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.FillWeight = 25F;
            this.colError.HeaderText = "Verdict";
            this.colError.Name = "colError";
            this.colError.ReadOnly = true;
            // 
            // TestSettingViewer_IEC_80601_2_30_201_11_8_101
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(468, 130);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_11_8_101";
            this.Size = new System.Drawing.Size(468, 130);
            this.Load += new System.EventHandler(this.onLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private PrivoTo.SelectableNumericUpDown numEnvelopDiastolic;
        private PrivoTo.SelectableNumericUpDown numEnvelopSystolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResultName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActual;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeasured;
        private System.Windows.Forms.DataGridViewTextBoxColumn colError;
    }
}
