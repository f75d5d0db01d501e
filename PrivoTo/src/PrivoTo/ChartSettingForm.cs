/*
 * Edits the saved chart axis ranges in a modal dialog. The constructor loads the four limits from
 * Settings into numeric boxes and remembers each one as its last accepted value. onValueChenged
 * refuses a min equal to its max by restoring that remembered value. onOKClick orders each pair
 * and saves it. Cancel closes through the button's DialogResult without touching Settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivoTo.Properties;
using FormControlEx;

namespace PrivoTo
{
    public class ChartSettingForm : Form
    {
        /// <summary>
        /// Last accepted value of each box, restored when an edit would make a min equal to its
        /// max.
        /// </summary>
        decimal xPreMin;
        decimal xPreMax;
        decimal yPreMin;
        decimal yPreMax;

        private IContainer components;
        private Label labelXAxis;
        private SelectableNumericUpDown numXAxisMax;
        private SelectableNumericUpDown numYAxisMax;
        private Label labelYAxis;
        private Label label1;
        private Label labelPressureUnit;
        private Button btnOK;
        private Button btnCancel;
        private SelectableNumericUpDown numXAxisMin;
        private Label label3;
        private Label label4;
        private SelectableNumericUpDown numYAxisMin;

        public ChartSettingForm()
        {
            InitializeComponent();
            FormControlEx.ControlEx.UpdateFormIcon(this);

            numXAxisMin.Minimum = 0;
            numXAxisMin.Maximum = (decimal)Math.Max(Settings.Default.graphXAxisMin, int.MaxValue);
            // The chained assignment stores xPreMin before the Value setter raises ValueChanged,
            // so the handler already sees the loaded value as the one to keep.
            numXAxisMin.Value = xPreMin = (decimal)Settings.Default.graphXAxisMin;

            numXAxisMax.Minimum = 0;
            numXAxisMax.Maximum = (decimal)Math.Max(Settings.Default.graphXAxisMax, int.MaxValue);
            numXAxisMax.Value = xPreMax = (decimal)Settings.Default.graphXAxisMax;

            // Only the Y minimum may go down to -1; the other three boxes start at 0.
            numYAxisMin.Minimum = -1;
            numYAxisMin.Maximum = (decimal)Math.Max(Settings.Default.graphYAxisMin, UtilConfig.PressureMaxValue);
            numYAxisMin.Value = yPreMin = (decimal)Settings.Default.graphYAxisMin;

            numYAxisMax.Minimum = 0;
            numYAxisMax.Maximum = (decimal)Math.Max(Settings.Default.graphYAxisMax, UtilConfig.PressureMaxValue);
            numYAxisMax.Value = yPreMax = (decimal)Settings.Default.graphYAxisMax;

            // Shows the unit currently selected in the main form next to the Y range.
            labelPressureUnit.Text = MainForm.Instance.unitTexts[MainForm.Instance.CurrentPressureUnit];
        }

        /// <summary>
        /// Min and max are taken per pair, so reversed input is still saved as an ordered range:
        /// entering 50 and 10 for X stores min 10 and max 50. Setting DialogResult closes the modal
        /// dialog.
        /// </summary>
        private void onOKClick(object sender, System.EventArgs e)
        {
            double xMin = (double)Math.Min(numXAxisMin.Value, numXAxisMax.Value);
            double xMax = (double)Math.Max(numXAxisMin.Value, numXAxisMax.Value);
            double yMin = (double)Math.Min(numYAxisMin.Value, numYAxisMax.Value);
            double yMax = (double)Math.Max(numYAxisMin.Value, numYAxisMax.Value);
            Settings.Default.graphXAxisMin = xMin;
            Settings.Default.graphXAxisMax = xMax;
            Settings.Default.graphYAxisMin = yMin;
            Settings.Default.graphYAxisMax = yMax;
            Settings.Default.Save();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Equal endpoints are rejected by putting the edited box back to its previous value. That
        /// assignment raises ValueChanged again, and since the restored value normally differs from
        /// the other box, the pre-value is only rewritten unchanged. Example: with X max at 10,
        /// editing the min from 5 to 10 sets it back to 5.
        /// </summary>
        private void onValueChenged(object sender, System.EventArgs e)
        {
            if (sender == numXAxisMin)
            {
                if (numXAxisMin.Value == numXAxisMax.Value)
                    numXAxisMin.Value = xPreMin;
                else
                    xPreMin = numXAxisMin.Value;
            }
            else if (sender == numXAxisMax)
            {
                if (numXAxisMax.Value == numXAxisMin.Value)
                    numXAxisMax.Value = xPreMax;
                else
                    xPreMax = numXAxisMax.Value;
            }
            else if (sender == numYAxisMin)
            {
                if (numYAxisMin.Value == numYAxisMax.Value)
                    numYAxisMin.Value = yPreMin;
                else
                    yPreMin = numYAxisMin.Value;
            }
            else if (sender == numYAxisMax)
            {
                if (numYAxisMax.Value == numYAxisMin.Value)
                    numYAxisMax.Value = yPreMax;
                else
                    yPreMax = numYAxisMax.Value;
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChartSettingForm));
            this.labelXAxis = new Label();
            this.numXAxisMax = new SelectableNumericUpDown();
            this.numYAxisMax = new SelectableNumericUpDown();
            this.labelYAxis = new Label();
            this.label1 = new Label();
            this.labelPressureUnit = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.numXAxisMin = new SelectableNumericUpDown();
            this.label3 = new Label();
            this.label4 = new Label();
            this.numYAxisMin = new SelectableNumericUpDown();
            ((ISupportInitialize)(this.numXAxisMax)).BeginInit();
            ((ISupportInitialize)(this.numYAxisMax)).BeginInit();
            ((ISupportInitialize)(this.numXAxisMin)).BeginInit();
            ((ISupportInitialize)(this.numYAxisMin)).BeginInit();
            this.SuspendLayout();
            // 
            // labelXAxis
            // 
            this.labelXAxis.AutoSize = true;
            this.labelXAxis.Location = new Point(49, 28);
            this.labelXAxis.Name = "labelXAxis";
            this.labelXAxis.Size = new Size(41, 15);
            this.labelXAxis.TabIndex = 0;
            this.labelXAxis.Text = "X-Axis";
            // 
            // numXAxisMax
            // 
            this.numXAxisMax.DecimalPlaces = 2;
            this.numXAxisMax.Location = new Point(191, 24);
            this.numXAxisMax.Maximum = new decimal(new int[] { 18000, 0, 0, 0 });
            this.numXAxisMax.Name = "numXAxisMax";
            this.numXAxisMax.Size = new Size(67, 23);
            this.numXAxisMax.TabIndex = 1;
            this.numXAxisMax.TextAlign = HorizontalAlignment.Right;
            this.numXAxisMax.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numXAxisMax.ValueChanged += new EventHandler(this.onValueChenged);
            // 
            // numYAxisMax
            // 
            this.numYAxisMax.DecimalPlaces = 2;
            this.numYAxisMax.Location = new Point(191, 53);
            this.numYAxisMax.Maximum = new decimal(new int[] { 410, 0, 0, 0 });
            this.numYAxisMax.Name = "numYAxisMax";
            this.numYAxisMax.Size = new Size(67, 23);
            this.numYAxisMax.TabIndex = 3;
            this.numYAxisMax.TextAlign = HorizontalAlignment.Right;
            this.numYAxisMax.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numYAxisMax.ValueChanged += new EventHandler(this.onValueChenged);
            // 
            // labelYAxis
            // 
            this.labelYAxis.AutoSize = true;
            this.labelYAxis.Location = new Point(49, 57);
            this.labelYAxis.Name = "labelYAxis";
            this.labelYAxis.Size = new Size(41, 15);
            this.labelYAxis.TabIndex = 2;
            this.labelYAxis.Text = "Y-Axis";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(266, 28);
            this.label1.Name = "label1";
            this.label1.Size = new Size(24, 15);
            this.label1.TabIndex = 4;
            this.label1.Text = "sec";
            // 
            // labelPressureUnit
            // 
            this.labelPressureUnit.AutoSize = true;
            this.labelPressureUnit.Location = new Point(266, 57);
            this.labelPressureUnit.Name = "labelPressureUnit";
            this.labelPressureUnit.Size = new Size(45, 15);
            this.labelPressureUnit.TabIndex = 5;
            this.labelPressureUnit.Text = "mmHg";
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(110, 88);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(70, 24);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.onOKClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(190, 88);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(70, 24);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // numXAxisMin
            // 
            this.numXAxisMin.DecimalPlaces = 2;
            this.numXAxisMin.Location = new Point(95, 24);
            this.numXAxisMin.Maximum = new decimal(new int[] { 18000, 0, 0, 0 });
            this.numXAxisMin.Name = "numXAxisMin";
            this.numXAxisMin.Size = new Size(67, 23);
            this.numXAxisMin.TabIndex = 8;
            this.numXAxisMin.TextAlign = HorizontalAlignment.Right;
            this.numXAxisMin.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numXAxisMin.ValueChanged += new EventHandler(this.onValueChenged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(168, 28);
            this.label3.Name = "label3";
            this.label3.Size = new Size(15, 15);
            this.label3.TabIndex = 9;
            this.label3.Text = "~";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(168, 57);
            this.label4.Name = "label4";
            this.label4.Size = new Size(15, 15);
            this.label4.TabIndex = 10;
            this.label4.Text = "~";
            // 
            // numYAxisMin
            // 
            this.numYAxisMin.DecimalPlaces = 2;
            this.numYAxisMin.Location = new Point(95, 53);
            this.numYAxisMin.Maximum = new decimal(new int[] { 410, 0, 0, 0 });
            this.numYAxisMin.Name = "numYAxisMin";
            this.numYAxisMin.Size = new Size(67, 23);
            this.numYAxisMin.TabIndex = 11;
            this.numYAxisMin.TextAlign = HorizontalAlignment.Right;
            this.numYAxisMin.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numYAxisMin.ValueChanged += new EventHandler(this.onValueChenged);
            // 
            // ChartSettingForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(354, 124);
            this.Controls.Add(this.numYAxisMin);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numXAxisMin);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelPressureUnit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numYAxisMax);
            this.Controls.Add(this.labelYAxis);
            this.Controls.Add(this.numXAxisMax);
            this.Controls.Add(this.labelXAxis);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChartSettingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Chart Setting";
            ((ISupportInitialize)(this.numXAxisMax)).EndInit();
            ((ISupportInitialize)(this.numYAxisMax)).EndInit();
            ((ISupportInitialize)(this.numXAxisMin)).EndInit();
            ((ISupportInitialize)(this.numYAxisMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
