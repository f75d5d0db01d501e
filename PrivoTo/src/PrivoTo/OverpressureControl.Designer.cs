namespace PrivoTo
{
    partial class OverPressureControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverPressureControl));
            this.labelTargetPressure = new System.Windows.Forms.Label();
            this.btnOverStart = new System.Windows.Forms.Button();
            this.labelThreshold1 = new System.Windows.Forms.Label();
            this.labelThreshold2 = new System.Windows.Forms.Label();
            this.numTargetPressure = new SelectableNumericUpDown();
            this.numThreshold1 = new SelectableNumericUpDown();
            this.numThreshold2 = new SelectableNumericUpDown();
            this.labelPressureUnit0 = new System.Windows.Forms.Label();
            this.labelPressureUnit1 = new System.Windows.Forms.Label();
            this.labelPressureUnit2 = new System.Windows.Forms.Label();
            this.checkBoxInflation = new System.Windows.Forms.CheckBox();
            this.checkBoxPort1 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numTargetPressure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThreshold1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThreshold2)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTargetPressure
            // 
            resources.ApplyResources(this.labelTargetPressure, "labelTargetPressure");
            this.labelTargetPressure.ForeColor = System.Drawing.Color.Black;
            this.labelTargetPressure.Name = "labelTargetPressure";
            // 
            // btnOverStart
            // 
            this.btnOverStart.BackColor = System.Drawing.Color.Transparent;
            this.btnOverStart.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.btnOverStart, "btnOverStart");
            this.btnOverStart.ForeColor = System.Drawing.Color.Black;
            this.btnOverStart.Name = "btnOverStart";
            this.btnOverStart.UseVisualStyleBackColor = true;
            this.btnOverStart.Click += new System.EventHandler(this.onOverStartClick);
            // 
            // labelThreshold1
            // 
            resources.ApplyResources(this.labelThreshold1, "labelThreshold1");
            this.labelThreshold1.ForeColor = System.Drawing.Color.Black;
            this.labelThreshold1.Name = "labelThreshold1";
            // 
            // labelThreshold2
            // 
            resources.ApplyResources(this.labelThreshold2, "labelThreshold2");
            this.labelThreshold2.ForeColor = System.Drawing.Color.Black;
            this.labelThreshold2.Name = "labelThreshold2";
            // 
            // numTargetPressure
            // 
            resources.ApplyResources(this.numTargetPressure, "numTargetPressure");
            this.numTargetPressure.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numTargetPressure.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numTargetPressure.Name = "numTargetPressure";
            this.numTargetPressure.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numTargetPressure.ValueChanged += new System.EventHandler(this.onTargetPressureValueChanged);
            // 
            // numThreshold1
            // 
            resources.ApplyResources(this.numThreshold1, "numThreshold1");
            this.numThreshold1.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numThreshold1.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numThreshold1.Name = "numThreshold1";
            this.numThreshold1.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numThreshold1.ValueChanged += new System.EventHandler(this.onThreshold1ValueChanged);
            // 
            // numThreshold2
            // 
            resources.ApplyResources(this.numThreshold2, "numThreshold2");
            this.numThreshold2.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numThreshold2.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numThreshold2.Name = "numThreshold2";
            this.numThreshold2.Value = new decimal(new int[] {
            290,
            0,
            0,
            0});
            this.numThreshold2.ValueChanged += new System.EventHandler(this.onThreshold2ValueChanged);
            // 
            // labelPressureUnit0
            // 
            resources.ApplyResources(this.labelPressureUnit0, "labelPressureUnit0");
            this.labelPressureUnit0.ForeColor = System.Drawing.Color.Black;
            this.labelPressureUnit0.Name = "labelPressureUnit0";
            // 
            // labelPressureUnit1
            // 
            resources.ApplyResources(this.labelPressureUnit1, "labelPressureUnit1");
            this.labelPressureUnit1.ForeColor = System.Drawing.Color.Black;
            this.labelPressureUnit1.Name = "labelPressureUnit1";
            // 
            // labelPressureUnit2
            // 
            resources.ApplyResources(this.labelPressureUnit2, "labelPressureUnit2");
            this.labelPressureUnit2.ForeColor = System.Drawing.Color.Black;
            this.labelPressureUnit2.Name = "labelPressureUnit2";
            // 
            // checkBoxInflation
            // 
            resources.ApplyResources(this.checkBoxInflation, "checkBoxInflation");
            this.checkBoxInflation.Checked = true;
            this.checkBoxInflation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxInflation.ForeColor = System.Drawing.Color.Black;
            this.checkBoxInflation.Name = "checkBoxInflation";
            this.checkBoxInflation.UseVisualStyleBackColor = true;
            this.checkBoxInflation.CheckedChanged += new System.EventHandler(this.onInflationCheckedChanged);
            // 
            // checkBoxPort1
            // 
            resources.ApplyResources(this.checkBoxPort1, "checkBoxPort1");
            this.checkBoxPort1.Checked = true;
            this.checkBoxPort1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPort1.Name = "checkBoxPort1";
            this.checkBoxPort1.UseVisualStyleBackColor = true;
            this.checkBoxPort1.CheckedChanged += new System.EventHandler(this.onPortCheckedChanged);
            // 
            // OverPressureControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxPort1);
            this.Controls.Add(this.checkBoxInflation);
            this.Controls.Add(this.labelPressureUnit2);
            this.Controls.Add(this.labelPressureUnit1);
            this.Controls.Add(this.labelPressureUnit0);
            this.Controls.Add(this.numThreshold2);
            this.Controls.Add(this.numThreshold1);
            this.Controls.Add(this.numTargetPressure);
            this.Controls.Add(this.btnOverStart);
            this.Controls.Add(this.labelThreshold2);
            this.Controls.Add(this.labelThreshold1);
            this.Controls.Add(this.labelTargetPressure);
            this.Name = "OverPressureControl";
            ((System.ComponentModel.ISupportInitialize)(this.numTargetPressure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThreshold1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThreshold2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label labelTargetPressure;
        private System.Windows.Forms.Button btnOverStart;
        private System.Windows.Forms.Label labelThreshold1;
        private System.Windows.Forms.Label labelThreshold2;
        private SelectableNumericUpDown numTargetPressure;
        private SelectableNumericUpDown numThreshold1;
        private SelectableNumericUpDown numThreshold2;
        private System.Windows.Forms.Label labelPressureUnit0;
        private System.Windows.Forms.Label labelPressureUnit1;
        private System.Windows.Forms.Label labelPressureUnit2;
        private System.Windows.Forms.CheckBox checkBoxInflation;
        private System.Windows.Forms.CheckBox checkBoxPort1;
    }
}
