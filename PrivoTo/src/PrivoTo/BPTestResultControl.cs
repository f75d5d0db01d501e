/*
 * Shows one grid row per blood-pressure test result: peak pressure, inflation time, deflation time
 * and total time. It can turn the grid back into localized, comma-separated text lines.
 * UpdateResultText appends rows, truncating the peak according to the unit code in
 * MainForm.Instance. SetPressureUnit later rewrites the stored peak values when the unit changes,
 * using prePressureUnit to know which unit they are held in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrivoTo
{
    public class BPTestResultControl : UserControl
    {
        /// <summary>
        /// Unit code that the peak-pressure cells are currently expressed in. It starts at 0, so a
        /// first SetPressureUnit call with 0 converts nothing.
        /// </summary>
        private int prePressureUnit;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelInflatableTime;
        private System.Windows.Forms.Label labelTotaltime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelDeflationTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelPeakPressure;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPeakPressure;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInfTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDefTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTotalTime;

        public BPTestResultControl()
        {
            InitializeComponent();
            dataGridView.AllowUserToResizeColumns = false;
            dataGridView.AllowUserToResizeRows = false;

            this.UpdateLanguage();
        }

        #region public members
        public void UpdateResultText(double peakPressure, double inflationTime, double deflationTime, double totalTime)
        {
            // Truncation factor for the peak: unit code 1 keeps one decimal place, and any other
            // code keeps a whole number. For example, 123.78 becomes 123.7 or 123.
            int unit = 1;
            if (MainForm.Instance.CurrentPressureUnit == 1)
            {
                unit = 10;
            }
            float peakPressure_displayed = (float)(System.Math.Floor(peakPressure * unit) / unit);
            // Values are placed by position, so they must match the column order built in
            // InitializeComponent. The first cell receives the row count as it was before this
            // add.
            dataGridView.Rows.Add(dataGridView.Rows.Count, peakPressure_displayed, inflationTime, deflationTime, totalTime);
        }

        public void ClearResultTest()
        {
            dataGridView.Rows.Clear();
        }

        /// <summary>
        /// Addresses columns by index 1 to 4, so column 0 keeps the header text it got from
        /// resources.
        /// </summary>
        public void UpdateLanguage()
        {
            dataGridView.Columns[1].HeaderText = Utils.GetLangText("PeakPressure");
            dataGridView.Columns[2].HeaderText = Utils.GetLangText("InflationTime");
            dataGridView.Columns[3].HeaderText = Utils.GetLangText("DeflationTime");
            dataGridView.Columns[4].HeaderText = Utils.GetLangText("TotalTime");
        }

        /// <summary>
        /// Returns null for an empty grid. Otherwise it returns five strings: an empty first entry,
        /// then one line each for peak, inflation, deflation and total time, each line a
        /// unit-labeled header followed by comma-separated cell values.
        /// </summary>
        public string[] GetResultText()
        {
            if (dataGridView.Rows.Count == 0) { return null; }  // 如果无数据则返回

            string peakPressure, inflationTime, deflationTime, totalTime;
            if (MainForm.Instance.CurrentPressureUnit == 0)
            {
                peakPressure = Utils.GetLangText("PeakPressure") + " (mmHg)";
            }
            else
            {
                peakPressure = Utils.GetLangText("PeakPressure") + " (kPa)";
            }

            inflationTime = Utils.GetLangText("InflationTime") + " (s)";
            deflationTime = Utils.GetLangText("DeflationTime") + " (s)";
            totalTime = Utils.GetLangText("TotalTime") + " (s)";

            if (dataGridView.Rows.Count == 1)   // 在第一项后添加逗号，使格式统一
            {
                peakPressure += ", -";
                inflationTime += ", -";
                deflationTime += ", -";
                totalTime += ", -";
            }
            else
            {
                // Reads rows 0 to Count-2, leaving the grid's last row out. A null cell adds an
                // empty field.
                for (int i = 0; i < dataGridView.Rows.Count - 1; ++i)
                {
                    peakPressure += ("," + dataGridView.Rows[i].Cells["colPeakPressure"].Value?.ToString());
                    inflationTime += ("," + dataGridView.Rows[i].Cells["colInfTime"].Value?.ToString());
                    deflationTime += ("," + dataGridView.Rows[i].Cells["colDefTime"].Value?.ToString());
                    totalTime += ("," + dataGridView.Rows[i].Cells["colTotalTime"].Value?.ToString());
                }
            }

            return new string[] { "", peakPressure, inflationTime, deflationTime, totalTime };
        }

        public void SetPressureUnit(int currentUnit)
        {
            if (currentUnit != prePressureUnit) // 单位发生变化
            {
                double data;
                // Any code other than kPa takes the else branch as a switch to mmHg.
                if (currentUnit == (int)ParametersDefault.PressureUnit.kPa)    // 由 mmHg 变 kPa
                {
                    for (int i = 0; i < dataGridView.Rows.Count - 1; ++i)
                    {
                        // If the text fails to parse, data stays 0 and the cell is rewritten as 0.
                        double.TryParse(dataGridView.Rows[i].Cells["colPeakPressure"].Value.ToString(), out data);
                        dataGridView.Rows[i].Cells["colPeakPressure"].Value = System.Math.Floor(data * ParametersDefault.MMHG_TO_KPA * 10 + 0) / 10;
                    }
                }
                else // 由 kPa 变 mmHg
                {
                    for (int i = 0; i < dataGridView.Rows.Count - 1; ++i)
                    {
                        double.TryParse(dataGridView.Rows[i].Cells["colPeakPressure"].Value.ToString(), out data);
                        // Converts back and rounds half up to a whole number; for example, 92.5
                        // becomes 93 and 92.4 becomes 92.
                        dataGridView.Rows[i].Cells["colPeakPressure"].Value = System.Math.Floor(data / ParametersDefault.MMHG_TO_KPA + 0.5);
                    }
                }
            }
            // Stored even when nothing changed, so the next call compares against the unit just
            // applied.
            prePressureUnit = currentUnit;
         }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order set here (index, peak, inflation, deflation, total) is what
        /// UpdateResultText and UpdateLanguage rely on. GetResultText and SetPressureUnit find
        /// cells by column name instead.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BPTestResultControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.labelInflatableTime = new System.Windows.Forms.Label();
            this.labelTotaltime = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDeflationTime = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelPeakPressure = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPeakPressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInfTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDefTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTotalTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.dataGridView);
            this.panel1.Controls.Add(this.labelInflatableTime);
            this.panel1.Controls.Add(this.labelTotaltime);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.labelDeflationTime);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.labelPeakPressure);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Name = "panel1";
            // 
            // dataGridView
            // 
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndex,
            this.colPeakPressure,
            this.colInfTime,
            this.colDefTime,
            this.colTotalTime});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView.RowTemplate.Height = 24;
            // 
            // labelInflatableTime
            // 
            resources.ApplyResources(this.labelInflatableTime, "labelInflatableTime");
            this.labelInflatableTime.Name = "labelInflatableTime";
            // 
            // labelTotaltime
            // 
            resources.ApplyResources(this.labelTotaltime, "labelTotaltime");
            this.labelTotaltime.Name = "labelTotaltime";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelDeflationTime
            // 
            resources.ApplyResources(this.labelDeflationTime, "labelDeflationTime");
            this.labelDeflationTime.Name = "labelDeflationTime";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labelPeakPressure
            // 
            resources.ApplyResources(this.labelPeakPressure, "labelPeakPressure");
            this.labelPeakPressure.Name = "labelPeakPressure";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // colIndex
            // 
            resources.ApplyResources(this.colIndex, "colIndex");
            this.colIndex.Name = "colIndex";
            this.colIndex.ReadOnly = true;
            this.colIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPeakPressure
            // 
            resources.ApplyResources(this.colPeakPressure, "colPeakPressure");
            this.colPeakPressure.Name = "colPeakPressure";
            this.colPeakPressure.ReadOnly = true;
            this.colPeakPressure.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colInfTime
            // 
            resources.ApplyResources(this.colInfTime, "colInfTime");
            this.colInfTime.Name = "colInfTime";
            this.colInfTime.ReadOnly = true;
            this.colInfTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDefTime
            // 
            resources.ApplyResources(this.colDefTime, "colDefTime");
            this.colDefTime.Name = "colDefTime";
            this.colDefTime.ReadOnly = true;
            this.colDefTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colTotalTime
            // 
            resources.ApplyResources(this.colTotalTime, "colTotalTime");
            this.colTotalTime.Name = "colTotalTime";
            this.colTotalTime.ReadOnly = true;
            this.colTotalTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BPTestResultControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "BPTestResultControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
