/*
 * Keeps the six overpressure results as texts and shows them on the value labels. UpdateResultText
 * stores new texts and the unit they were made in, then shows them. ClearResultText only blanks
 * the labels, so RestoreResultText can bring back the stored texts. SetPressureUnit converts the
 * stored peak when the unit changes, so prePressureUnit must always match the unit of
 * resultTexts[0]. All of these read MainForm.Instance.
 */
using System;
using System.Windows.Forms;

namespace PrivoTo
{
    /// <summary>
    /// Shows the overpressure test results: peak pressure with its unit, and the inflation,
    /// deflation, total, over and over-10 times in seconds. It keeps the last texts so that
    /// RestoreResultText can bring them back after ClearResultText or a resource refresh.
    /// </summary>
    public class OverPressureResultControl : UserControl
    {
        /// <summary>
        /// Starts at 0 (mmHg), so a first SetPressureUnit(0) converts nothing.
        /// </summary>
        private int prePressureUnit;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelPeakPressure;
        private System.Windows.Forms.Label labelPressureUnit;
        private System.Windows.Forms.Label labelInflatableTime;
        private System.Windows.Forms.Label labelDeflationTime;
        private System.Windows.Forms.Label labelTotalTime;
        private System.Windows.Forms.Label labelOverTime;
        private System.Windows.Forms.Label labelOver10Time;

        /// <summary>
        /// One text per value label, in ValueLabels order; an empty peak text means no result has
        /// been stored.
        /// </summary>
        private string[] resultTexts = { "", "", "", "", "", "" };

        public OverPressureResultControl()
        {
            InitializeComponent();
        }

        public void UpdateResultText(double peakPressure, double inflatableTime, double deflationTime, double totalTime, double overTime, double over10Time)
        {
            // Peak pressure is truncated: whole mmHg, or one decimal in kPa.
            int unit = 1;
            // Example: in kPa, 12.37 becomes Floor(123.7) / 10 = 12.3; in mmHg, 301.8 becomes 301.
            if (MainForm.Instance.CurrentPressureUnit == 1)
            {
                unit = 10;
            }

            resultTexts = new string[] {
                (Math.Floor(peakPressure * unit) / unit).ToString(),
                inflatableTime.ToString(),
                deflationTime.ToString(),
                totalTime.ToString(),
                overTime.ToString(),
                over10Time.ToString() };
            // Records the unit the peak was formatted in, so SetPressureUnit converts it only on a
            // real unit change.
            prePressureUnit = MainForm.Instance.CurrentPressureUnit;
            RestoreResultText();
        }

        public void ClearResultText()
        {
            foreach (Label label in ValueLabels())
                label.Text = "";
        }

        public void RestoreResultText()
        {
            Label[] labels = ValueLabels();
            // resultTexts and ValueLabels both hold six entries, so index i pairs each text with
            // its label.
            for (int i = 0; i < labels.Length; i++)
                labels[i].Text = resultTexts[i];
        }

        public void SetPressureUnit(int currentUnit)
        {
            // The unit label takes the untranslated unit text.
            labelPressureUnit.Text = MainForm.Instance.unitTexts[currentUnit];

            // An empty peak is left empty; a shown one is converted like BPTestResultControl's.
            if (currentUnit != prePressureUnit && resultTexts[0] != "")
            {
                double data;
                double.TryParse(resultTexts[0], out data);
                // Going to kPa truncates to one decimal; going back to mmHg rounds half up to a
                // whole number.
                if (currentUnit == (int)ParametersDefault.PressureUnit.kPa)
                    data = Math.Floor(data * ParametersDefault.MMHG_TO_KPA * 10) / 10;
                else
                    data = Math.Floor(data / ParametersDefault.MMHG_TO_KPA + 0.5);
                resultTexts[0] = data.ToString();
                // A cleared label stays blank; only the stored text is converted, ready for
                // RestoreResultText.
                if (labelPeakPressure.Text != "")
                    labelPeakPressure.Text = resultTexts[0];
            }
            // Recorded even when nothing was converted, so the next change starts from the unit
            // now shown.
            prePressureUnit = currentUnit;
        }

        private Label[] ValueLabels()
        {
            return new Label[] { labelPeakPressure, labelInflatableTime, labelDeflationTime, labelTotalTime, labelOverTime, labelOver10Time };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts and positions come from resources keyed by control name, the same names
        /// RefreshResources re-applies.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverPressureResultControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelPeakPressure = new System.Windows.Forms.Label();
            this.labelPressureUnit = new System.Windows.Forms.Label();
            this.labelInflatableTime = new System.Windows.Forms.Label();
            this.labelDeflationTime = new System.Windows.Forms.Label();
            this.labelTotalTime = new System.Windows.Forms.Label();
            this.labelOverTime = new System.Windows.Forms.Label();
            this.labelOver10Time = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // labelPeakPressure
            // 
            resources.ApplyResources(this.labelPeakPressure, "labelPeakPressure");
            this.labelPeakPressure.Name = "labelPeakPressure";
            // 
            // labelPressureUnit
            // 
            resources.ApplyResources(this.labelPressureUnit, "labelPressureUnit");
            this.labelPressureUnit.Name = "labelPressureUnit";
            // 
            // labelInflatableTime
            // 
            resources.ApplyResources(this.labelInflatableTime, "labelInflatableTime");
            this.labelInflatableTime.Name = "labelInflatableTime";
            // 
            // labelDeflationTime
            // 
            resources.ApplyResources(this.labelDeflationTime, "labelDeflationTime");
            this.labelDeflationTime.Name = "labelDeflationTime";
            // 
            // labelTotalTime
            // 
            resources.ApplyResources(this.labelTotalTime, "labelTotalTime");
            this.labelTotalTime.Name = "labelTotalTime";
            // 
            // labelOverTime
            // 
            resources.ApplyResources(this.labelOverTime, "labelOverTime");
            this.labelOverTime.Name = "labelOverTime";
            // 
            // labelOver10Time
            // 
            resources.ApplyResources(this.labelOver10Time, "labelOver10Time");
            this.labelOver10Time.Name = "labelOver10Time";
            // 
            // OverPressureResultControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelOver10Time);
            this.Controls.Add(this.labelOverTime);
            this.Controls.Add(this.labelTotalTime);
            this.Controls.Add(this.labelDeflationTime);
            this.Controls.Add(this.labelInflatableTime);
            this.Controls.Add(this.labelPressureUnit);
            this.Controls.Add(this.labelPeakPressure);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "OverPressureResultControl";
            this.ResumeLayout(false);

        }
    }
}
