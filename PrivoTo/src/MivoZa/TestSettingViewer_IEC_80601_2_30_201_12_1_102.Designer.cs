namespace MivoZa
{
    partial class TestSettingViewer_IEC_80601_2_30_201_12_1_102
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioBtnOther = new System.Windows.Forms.RadioButton();
            this.radioBtnNeonatal = new System.Windows.Forms.RadioButton();
            this.labelTimeUnit = new System.Windows.Forms.Label();
            this.labelMeasureTime = new System.Windows.Forms.Label();
            this.numMeasureTime = new PrivoTo.SelectableNumericUpDown();
            this.dataGridView = new MivoZa.DynamicDataGridView();
            this.colEnable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColTemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColHumidity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeasured = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDisplay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVerdict = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.radioBtnOther);
            this.panel1.Controls.Add(this.radioBtnNeonatal);
            this.panel1.Controls.Add(this.labelTimeUnit);
            this.panel1.Controls.Add(this.labelMeasureTime);
            this.panel1.Controls.Add(this.numMeasureTime);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(563, 33);
            this.panel1.TabIndex = 2;
            // 
            // radioBtnOther
            // 
            this.radioBtnOther.AutoSize = true;
            this.radioBtnOther.Location = new System.Drawing.Point(93, 0);
            this.radioBtnOther.Name = "radioBtnOther";
            this.radioBtnOther.Size = new System.Drawing.Size(55, 19);
            this.radioBtnOther.TabIndex = 8;
            this.radioBtnOther.TabStop = true;
            this.radioBtnOther.Text = "Other";
            this.radioBtnOther.UseVisualStyleBackColor = true;
            this.radioBtnOther.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioBtnNeonatal
            // 
            this.radioBtnNeonatal.AutoSize = true;
            this.radioBtnNeonatal.Checked = true;
            this.radioBtnNeonatal.Location = new System.Drawing.Point(3, 0);
            this.radioBtnNeonatal.Name = "radioBtnNeonatal";
            this.radioBtnNeonatal.Size = new System.Drawing.Size(73, 19);
            this.radioBtnNeonatal.TabIndex = 7;
            this.radioBtnNeonatal.TabStop = true;
            this.radioBtnNeonatal.Text = "Neonatal";
            this.radioBtnNeonatal.UseVisualStyleBackColor = true;
            this.radioBtnNeonatal.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // labelTimeUnit
            // 
            this.labelTimeUnit.Location = new System.Drawing.Point(293, -2);
            this.labelTimeUnit.Margin = new System.Windows.Forms.Padding(0);
            this.labelTimeUnit.Name = "labelTimeUnit";
            this.labelTimeUnit.Size = new System.Drawing.Size(59, 23);
            this.labelTimeUnit.TabIndex = 6;
            this.labelTimeUnit.Text = "second(s)";
            this.labelTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMeasureTime
            // 
            this.labelMeasureTime.Location = new System.Drawing.Point(167, -2);
            this.labelMeasureTime.Margin = new System.Windows.Forms.Padding(0);
            this.labelMeasureTime.Name = "labelMeasureTime";
            this.labelMeasureTime.Size = new System.Drawing.Size(81, 23);
            this.labelMeasureTime.TabIndex = 5;
            this.labelMeasureTime.Text = "Measure Time";
            this.labelMeasureTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numMeasureTime
            // 
            this.numMeasureTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numMeasureTime.Location = new System.Drawing.Point(248, 0);
            this.numMeasureTime.Margin = new System.Windows.Forms.Padding(0);
            this.numMeasureTime.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numMeasureTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMeasureTime.Name = "numMeasureTime";
            this.numMeasureTime.Size = new System.Drawing.Size(45, 23);
            this.numMeasureTime.TabIndex = 4;
            this.numMeasureTime.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CausesValidation = false;
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colEnable,
            this.ColTemperature,
            this.ColHumidity,
            this.colActual,
            this.colMeasured,
            this.colDisplay,
            this.ColError,
            this.colVerdict});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 33);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(563, 187);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellValueChanged);
            this.dataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.onRowsAdded);
            this.dataGridView.Resize += new System.EventHandler(this.onDataGridViewResize);
            // 
            // colEnable
            // 
            this.colEnable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colEnable.FillWeight = 4F;
            this.colEnable.Frozen = true;
            this.colEnable.HeaderText = "";
            this.colEnable.MinimumWidth = 8;
            this.colEnable.Name = "colEnable";
            this.colEnable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colEnable.Width = 20;
            // 
            // ColTemperature
            // 
            this.ColTemperature.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColTemperature.FillWeight = 16F;
            this.ColTemperature.HeaderText = "Temperature (°C)";
            this.ColTemperature.MinimumWidth = 8;
            this.ColTemperature.Name = "ColTemperature";
            // 
            // ColHumidity
            // 
            this.ColHumidity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColHumidity.FillWeight = 18.3322F;
            this.ColHumidity.HeaderText = "Humidity (%)";
            this.ColHumidity.MinimumWidth = 8;
            this.ColHumidity.Name = "ColHumidity";
            // 
            // colActual
            // 
            this.colActual.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colActual.FillWeight = 18.3322F;
            this.colActual.HeaderText = "Actual pressure";
            this.colActual.MinimumWidth = 8;
            this.colActual.Name = "colActual";
            // 
            // colMeasured
            // 
            this.colMeasured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeasured.FillWeight = 18.3322F;
            this.colMeasured.HeaderText = "Measured pressure";
            this.colMeasured.MinimumWidth = 8;
            this.colMeasured.Name = "colMeasured";
            this.colMeasured.ReadOnly = true;
            // 
            // colDisplay
            // 
            this.colDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDisplay.FillWeight = 18.3322F;
            this.colDisplay.HeaderText = "Indicated pressure";
            this.colDisplay.MinimumWidth = 8;
            this.colDisplay.Name = "colDisplay";
            // 
            // ColError
            // 
            this.ColError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColError.FillWeight = 18.33F;
            this.ColError.HeaderText = "Error";
            this.ColError.MinimumWidth = 8;
            this.ColError.Name = "ColError";
            this.ColError.ReadOnly = true;
            // 
            // colVerdict
            // 
            this.colVerdict.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVerdict.FillWeight = 18.3322F;
            this.colVerdict.HeaderText = "Verdict";
            this.colVerdict.MinimumWidth = 8;
            this.colVerdict.Name = "colVerdict";
            this.colVerdict.ReadOnly = true;
            // 
            // TestSettingViewer_IEC_80601_2_30_201_12_1_102
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(563, 220);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_12_1_102";
            this.Size = new System.Drawing.Size(563, 220);
            this.Load += new System.EventHandler(this.onLoad);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DynamicDataGridView dataGridView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelTimeUnit;
        private System.Windows.Forms.Label labelMeasureTime;
        private PrivoTo.SelectableNumericUpDown numMeasureTime;
        private System.Windows.Forms.RadioButton radioBtnOther;
        private System.Windows.Forms.RadioButton radioBtnNeonatal;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colEnable;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColTemperature;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColHumidity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActual;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeasured;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDisplay;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColError;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVerdict;
    }
}
