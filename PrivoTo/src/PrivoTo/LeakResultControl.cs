/*
 * Shows a single leak-rate value with its per-minute pressure unit. The last value is kept in
 * leakRateText so the label can be blanked and restored, and it is converted when the pressure
 * unit changes. prePressureUnit records which unit that text is in.
 */
using System;
using System.Windows.Forms;

namespace PrivoTo
{
    public class LeakResultControl : UserControl
    {
        private int prePressureUnit;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelLeakRate;
        private System.Windows.Forms.Label labelPressureUnit;

        private string leakRateText = "";

        public LeakResultControl()
        {
            InitializeComponent();
        }

        public void UpdateResultText(double leakRate)
        {
            // Truncates to one decimal place, or two for unit code 1; for example, 3.456 shows as
            // 3.4 or 3.45.
            int unit = 10;
            if (MainForm.Instance.CurrentPressureUnit == 1)
            {
                unit = 100;
            }

            labelLeakRate.Text = leakRateText = ( System.Math.Floor(leakRate * unit) / unit).ToString();
        }

        public void ClearResultText()
        {
            // Only the label is blanked; leakRateText stays so that RestoreResultText can bring it
            // back.
            labelLeakRate.Text = "";
        }
        public void RestoreResultText()
        {
            labelLeakRate.Text = leakRateText;
        }
        public void SetPressureUnit(int currentUnit)
        {
            if (currentUnit == (int)ParametersDefault.PressureUnit.mmHg) // 当前为mmHg
            {
                labelPressureUnit.Text = "mmHg / min";
            }
            else    // 当前为kPa
            {
                labelPressureUnit.Text = "kPa / min";
            }

            // An empty saved text is skipped, and a cleared display stays empty on a unit switch.
            if (currentUnit != prePressureUnit && leakRateText != "") // 单位发生变化
            {
                try
                {
                    double leakRate;
                    // If the text cannot be parsed, leakRate stays 0.
                    double.TryParse(leakRateText, out leakRate);
                    ParametersDefault.SwitchPressureUnit(ref leakRate, currentUnit);
                    // Clamps the converted value to the range 0 to ParametersDefault.LeakRate for
                    // the new unit. The result is stored without truncation.
                    if (leakRate > ParametersDefault.LeakRate[currentUnit]) { leakRate = ParametersDefault.LeakRate[currentUnit]; }
                    if (leakRate < 0) { leakRate = 0; }
                    leakRateText = leakRate.ToString();
                    if (labelLeakRate.Text != "") { labelLeakRate.Text = leakRateText; }
                }
                catch { }
            }
            // Updated even when the conversion threw, so later calls treat leakRateText as already
            // being in this unit.
            prePressureUnit = currentUnit;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeakResultControl));
            this.label1 = new System.Windows.Forms.Label();
            this.labelLeakRate = new System.Windows.Forms.Label();
            this.labelPressureUnit = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelLeakRate
            // 
            this.labelLeakRate.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.labelLeakRate, "labelLeakRate");
            this.labelLeakRate.Name = "labelLeakRate";
            // 
            // labelPressureUnit
            // 
            this.labelPressureUnit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.labelPressureUnit, "labelPressureUnit");
            this.labelPressureUnit.Name = "labelPressureUnit";
            // 
            // LeakResultControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelPressureUnit);
            this.Controls.Add(this.labelLeakRate);
            this.Controls.Add(this.label1);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "LeakResultControl";
            this.ResumeLayout(false);

        }
    }
}
