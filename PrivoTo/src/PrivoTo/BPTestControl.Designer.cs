namespace PrivoTo
{
    partial class BPTestControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BPTestControl));
            this.labelWaveform = new System.Windows.Forms.Label();
            this.labelPreset = new System.Windows.Forms.Label();
            this.labelsystolic = new System.Windows.Forms.Label();
            this.labelDiastolic = new System.Windows.Forms.Label();
            this.labelHeatRate = new System.Windows.Forms.Label();
            this.labelSystolicShift = new System.Windows.Forms.Label();
            this.labelDiastolicShift = new System.Windows.Forms.Label();
            this.comboBoxWaveform = new System.Windows.Forms.ComboBox();
            this.comboBoxPreset = new System.Windows.Forms.ComboBox();
            this.numSystolic = new SelectableNumericUpDown();
            this.numDiastolic = new SelectableNumericUpDown();
            this.numHeartRate = new SelectableNumericUpDown();
            this.numEnvelopeSystolic = new SelectableNumericUpDown();
            this.numEnvelopeDiastolic = new SelectableNumericUpDown();
            this.btnBPStart = new System.Windows.Forms.Button();
            this.labelPulseVolume = new System.Windows.Forms.Label();
            this.numPulseVolume = new SelectableNumericUpDown();
            this.labelPressureUnit1 = new System.Windows.Forms.Label();
            this.labelPressureUnit2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelPressureUnit3 = new System.Windows.Forms.Label();
            this.labelPressureUnit4 = new System.Windows.Forms.Label();
            this.labelPressureUnit0 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBoxMethodType = new System.Windows.Forms.ComboBox();
            this.checkBoxPort1 = new System.Windows.Forms.CheckBox();
            this.btnManualSetting = new MivoZa.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeartRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopeSystolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopeDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPulseVolume)).BeginInit();
            this.SuspendLayout();
            // 
            // labelWaveform
            // 
            resources.ApplyResources(this.labelWaveform, "labelWaveform");
            this.labelWaveform.BackColor = System.Drawing.Color.Transparent;
            this.labelWaveform.ForeColor = System.Drawing.Color.Black;
            this.labelWaveform.Name = "labelWaveform";
            // 
            // labelPreset
            // 
            resources.ApplyResources(this.labelPreset, "labelPreset");
            this.labelPreset.BackColor = System.Drawing.Color.Transparent;
            this.labelPreset.ForeColor = System.Drawing.Color.Black;
            this.labelPreset.Name = "labelPreset";
            // 
            // labelsystolic
            // 
            resources.ApplyResources(this.labelsystolic, "labelsystolic");
            this.labelsystolic.BackColor = System.Drawing.Color.Transparent;
            this.labelsystolic.ForeColor = System.Drawing.Color.Black;
            this.labelsystolic.Name = "labelsystolic";
            // 
            // labelDiastolic
            // 
            resources.ApplyResources(this.labelDiastolic, "labelDiastolic");
            this.labelDiastolic.BackColor = System.Drawing.Color.Transparent;
            this.labelDiastolic.ForeColor = System.Drawing.Color.Black;
            this.labelDiastolic.Name = "labelDiastolic";
            // 
            // labelHeatRate
            // 
            resources.ApplyResources(this.labelHeatRate, "labelHeatRate");
            this.labelHeatRate.BackColor = System.Drawing.Color.Transparent;
            this.labelHeatRate.ForeColor = System.Drawing.Color.Black;
            this.labelHeatRate.Name = "labelHeatRate";
            // 
            // labelSystolicShift
            // 
            resources.ApplyResources(this.labelSystolicShift, "labelSystolicShift");
            this.labelSystolicShift.BackColor = System.Drawing.Color.Transparent;
            this.labelSystolicShift.ForeColor = System.Drawing.Color.Black;
            this.labelSystolicShift.Name = "labelSystolicShift";
            // 
            // labelDiastolicShift
            // 
            resources.ApplyResources(this.labelDiastolicShift, "labelDiastolicShift");
            this.labelDiastolicShift.BackColor = System.Drawing.Color.Transparent;
            this.labelDiastolicShift.ForeColor = System.Drawing.Color.Black;
            this.labelDiastolicShift.Name = "labelDiastolicShift";
            // 
            // comboBoxWaveform
            // 
            this.comboBoxWaveform.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxWaveform.DisplayMember = "1";
            this.comboBoxWaveform.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxWaveform, "comboBoxWaveform");
            this.comboBoxWaveform.FormattingEnabled = true;
            this.comboBoxWaveform.Items.AddRange(new object[] {
            resources.GetString("comboBoxWaveform.Items"),
            resources.GetString("comboBoxWaveform.Items1")});
            this.comboBoxWaveform.Name = "comboBoxWaveform";
            this.comboBoxWaveform.SelectedIndexChanged += new System.EventHandler(this.onWaveformSelectedIndexChanged);
            // 
            // comboBoxPreset
            // 
            this.comboBoxPreset.DisplayMember = "0";
            this.comboBoxPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxPreset, "comboBoxPreset");
            this.comboBoxPreset.FormattingEnabled = true;
            this.comboBoxPreset.Name = "comboBoxPreset";
            this.comboBoxPreset.SelectedIndexChanged += new System.EventHandler(this.onPresetSelectedIndexChanged);
            // 
            // numSystolic
            // 
            resources.ApplyResources(this.numSystolic, "numSystolic");
            this.numSystolic.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numSystolic.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.numSystolic.Name = "numSystolic";
            this.numSystolic.Value = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.numSystolic.ValueChanged += new System.EventHandler(this.onSystolicValueChanged);
            // 
            // numDiastolic
            // 
            resources.ApplyResources(this.numDiastolic, "numDiastolic");
            this.numDiastolic.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.numDiastolic.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numDiastolic.Name = "numDiastolic";
            this.numDiastolic.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.numDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicValueChanged);
            // 
            // numHeartRate
            // 
            resources.ApplyResources(this.numHeartRate, "numHeartRate");
            this.numHeartRate.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numHeartRate.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numHeartRate.Name = "numHeartRate";
            this.numHeartRate.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numHeartRate.ValueChanged += new System.EventHandler(this.onHeartRateChange);
            // 
            // numEnvelopeSystolic
            // 
            resources.ApplyResources(this.numEnvelopeSystolic, "numEnvelopeSystolic");
            this.numEnvelopeSystolic.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numEnvelopeSystolic.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.numEnvelopeSystolic.Name = "numEnvelopeSystolic";
            this.numEnvelopeSystolic.ValueChanged += new System.EventHandler(this.onSystolicShiftValueChanged);
            // 
            // numEnvelopeDiastolic
            // 
            resources.ApplyResources(this.numEnvelopeDiastolic, "numEnvelopeDiastolic");
            this.numEnvelopeDiastolic.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numEnvelopeDiastolic.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.numEnvelopeDiastolic.Name = "numEnvelopeDiastolic";
            this.numEnvelopeDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicShiftValueChanged);
            // 
            // btnBPStart
            // 
            this.btnBPStart.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnBPStart, "btnBPStart");
            this.btnBPStart.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.btnBPStart.ForeColor = System.Drawing.Color.Black;
            this.btnBPStart.Name = "btnBPStart";
            this.btnBPStart.UseVisualStyleBackColor = false;
            this.btnBPStart.Click += new System.EventHandler(this.onBPStartClick);
            // 
            // labelPulseVolume
            // 
            resources.ApplyResources(this.labelPulseVolume, "labelPulseVolume");
            this.labelPulseVolume.BackColor = System.Drawing.Color.Transparent;
            this.labelPulseVolume.ForeColor = System.Drawing.Color.Black;
            this.labelPulseVolume.Name = "labelPulseVolume";
            // 
            // numPulseVolume
            // 
            this.numPulseVolume.DecimalPlaces = 2;
            resources.ApplyResources(this.numPulseVolume, "numPulseVolume");
            this.numPulseVolume.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numPulseVolume.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            65536});
            this.numPulseVolume.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numPulseVolume.Name = "numPulseVolume";
            this.numPulseVolume.Value = new decimal(new int[] {
            11,
            0,
            0,
            65536});
            this.numPulseVolume.ValueChanged += new System.EventHandler(this.onPulseVolumeValueChanged);
            // 
            // labelPressureUnit1
            // 
            resources.ApplyResources(this.labelPressureUnit1, "labelPressureUnit1");
            this.labelPressureUnit1.BackColor = System.Drawing.Color.Transparent;
            this.labelPressureUnit1.ForeColor = System.Drawing.Color.Black;
            this.labelPressureUnit1.Name = "labelPressureUnit1";
            // 
            // labelPressureUnit2
            // 
            resources.ApplyResources(this.labelPressureUnit2, "labelPressureUnit2");
            this.labelPressureUnit2.BackColor = System.Drawing.Color.Transparent;
            this.labelPressureUnit2.ForeColor = System.Drawing.Color.Black;
            this.labelPressureUnit2.Name = "labelPressureUnit2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Name = "label4";
            // 
            // labelPressureUnit3
            // 
            resources.ApplyResources(this.labelPressureUnit3, "labelPressureUnit3");
            this.labelPressureUnit3.BackColor = System.Drawing.Color.Transparent;
            this.labelPressureUnit3.ForeColor = System.Drawing.Color.Black;
            this.labelPressureUnit3.Name = "labelPressureUnit3";
            // 
            // labelPressureUnit4
            // 
            resources.ApplyResources(this.labelPressureUnit4, "labelPressureUnit4");
            this.labelPressureUnit4.BackColor = System.Drawing.Color.Transparent;
            this.labelPressureUnit4.ForeColor = System.Drawing.Color.Black;
            this.labelPressureUnit4.Name = "labelPressureUnit4";
            // 
            // labelPressureUnit0
            // 
            resources.ApplyResources(this.labelPressureUnit0, "labelPressureUnit0");
            this.labelPressureUnit0.BackColor = System.Drawing.Color.Transparent;
            this.labelPressureUnit0.ForeColor = System.Drawing.Color.Black;
            this.labelPressureUnit0.Name = "labelPressureUnit0";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Name = "label8";
            // 
            // comboBoxMethodType
            // 
            this.comboBoxMethodType.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxMethodType.DisplayMember = "1";
            this.comboBoxMethodType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxMethodType, "comboBoxMethodType");
            this.comboBoxMethodType.FormattingEnabled = true;
            this.comboBoxMethodType.Items.AddRange(new object[] {
            resources.GetString("comboBoxMethodType.Items"),
            resources.GetString("comboBoxMethodType.Items1")});
            this.comboBoxMethodType.Name = "comboBoxMethodType";
            this.comboBoxMethodType.SelectedIndexChanged += new System.EventHandler(this.onMethodTypeSelectedIndexChanged);
            // 
            // checkBoxPort1
            // 
            resources.ApplyResources(this.checkBoxPort1, "checkBoxPort1");
            this.checkBoxPort1.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxPort1.Checked = true;
            this.checkBoxPort1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPort1.Name = "checkBoxPort1";
            this.checkBoxPort1.UseVisualStyleBackColor = false;
            this.checkBoxPort1.CheckedChanged += new System.EventHandler(this.onPortCheckedChanged);
            // 
            // btnManualSetting
            // 
            this.btnManualSetting.BackColor = System.Drawing.Color.Transparent;
            this.btnManualSetting.BackgroundImage = global::PrivoTo.Properties.Resources.ManuallyAdjustEnvelope_30x24px;
            resources.ApplyResources(this.btnManualSetting, "btnManualSetting");
            this.btnManualSetting.DisableImage = null;
            this.btnManualSetting.HoverImage = null;
            this.btnManualSetting.Name = "btnManualSetting";
            this.btnManualSetting.NormalImage = null;
            this.btnManualSetting.PressImage = null;
            this.btnManualSetting.Click += new System.EventHandler(this.onAdjustEnvelopeFormClick);
            // 
            // BPTestControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.checkBoxPort1);
            this.Controls.Add(this.comboBoxMethodType);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.btnManualSetting);
            this.Controls.Add(this.labelPressureUnit4);
            this.Controls.Add(this.labelPressureUnit3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelPressureUnit2);
            this.Controls.Add(this.labelPressureUnit0);
            this.Controls.Add(this.labelPressureUnit1);
            this.Controls.Add(this.numPulseVolume);
            this.Controls.Add(this.labelPulseVolume);
            this.Controls.Add(this.btnBPStart);
            this.Controls.Add(this.numEnvelopeDiastolic);
            this.Controls.Add(this.numEnvelopeSystolic);
            this.Controls.Add(this.numHeartRate);
            this.Controls.Add(this.numDiastolic);
            this.Controls.Add(this.numSystolic);
            this.Controls.Add(this.comboBoxPreset);
            this.Controls.Add(this.comboBoxWaveform);
            this.Controls.Add(this.labelDiastolicShift);
            this.Controls.Add(this.labelSystolicShift);
            this.Controls.Add(this.labelHeatRate);
            this.Controls.Add(this.labelDiastolic);
            this.Controls.Add(this.labelsystolic);
            this.Controls.Add(this.labelPreset);
            this.Controls.Add(this.labelWaveform);
            this.DoubleBuffered = true;
            this.Name = "BPTestControl";
            ((System.ComponentModel.ISupportInitialize)(this.numSystolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeartRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopeSystolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopeDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPulseVolume)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelWaveform;
        private System.Windows.Forms.Label labelPreset;
        private System.Windows.Forms.Label labelsystolic;
        private System.Windows.Forms.Label labelDiastolic;
        private System.Windows.Forms.Label labelHeatRate;
        private System.Windows.Forms.Label labelSystolicShift;
        private System.Windows.Forms.Label labelDiastolicShift;
        private System.Windows.Forms.ComboBox comboBoxWaveform;
        private System.Windows.Forms.ComboBox comboBoxPreset;
        private SelectableNumericUpDown numSystolic;
        private SelectableNumericUpDown numDiastolic;
        private SelectableNumericUpDown numHeartRate;
        private SelectableNumericUpDown numEnvelopeSystolic;
        private SelectableNumericUpDown numEnvelopeDiastolic;
        private System.Windows.Forms.Button btnBPStart;
        private System.Windows.Forms.Label labelPulseVolume;
        private SelectableNumericUpDown numPulseVolume;
        private System.Windows.Forms.Label labelPressureUnit1;
        private System.Windows.Forms.Label labelPressureUnit2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelPressureUnit3;
        private System.Windows.Forms.Label labelPressureUnit4;
        private System.Windows.Forms.Label labelPressureUnit0;
        private MivoZa.ImageButton btnManualSetting;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBoxMethodType;
        private System.Windows.Forms.CheckBox checkBoxPort1;
    }
}
