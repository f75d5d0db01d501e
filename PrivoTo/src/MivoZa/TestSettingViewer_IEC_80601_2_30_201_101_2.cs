/*
 * A WinForms control that runs a two-row static pressure check: row 0 targets 180, row 1 targets
 * 360, and each row's verdict cell holds Pass or Fail. The host picks a row, calls
 * IndicateTest(true) and StartTest, and passes StaticPressureCallback to the pressure source. That
 * callback stores the main form's pressure on Stable, and on Finish grades it against the row's
 * target and raises TestCompleted. A timer also raises TestCompleted once the live pressure has
 * stayed too low for too long. Settings and verdicts go to and from XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace MivoZa
{
    public class TestSettingViewer_IEC_80601_2_30_201_101_2 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Limit for abortCounter, which grows by Period / 1000 per low-pressure tick; with Period
        /// 10 each tick adds 0.01, so this is passed after just over 3000 consecutive low ticks.
        /// </summary>
        const int abortTime = 30;
        /// <summary>
        /// Reset to zero by StartTest and whenever the pressure climbs back to within 3 of the
        /// target.
        /// </summary>
        double abortCounter;
        /// <summary>
        /// Lets EnableEditCell re-post itself to the UI thread.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);
        private Multimedia.Timer timer = new Multimedia.Timer();
        #region Auto Properties
        /// <summary>
        /// Raised by CalculateError after a verdict is written and by the abort check on timeout.
        /// </summary>
        public EventHandler TestCompleted;
        /// <summary>
        /// Indexed by grid row, so it must stay in step with the rows added in the constructor;
        /// Pressures, CalculateError and the abort check all read it.
        /// </summary>
        private double[] testPressures = new double[] { 180, 360 };
        #endregion Auto Properties

        #region Result Manipulator
        /// <summary>
        /// Clears only the selected row's verdict and needs a current cell.
        /// </summary>
        public void ClearResult()
        {
            this.dataGridView.Rows[this.dataGridView.CurrentCell.RowIndex].Cells["colError"].Value = "";
        }
        #endregion

        /// <summary>
        /// Target for the selected row, e.g. 360 when row 1 is current.
        /// </summary>
        public double Pressures
        {
            get
            {
                return this.testPressures[this.dataGridView.CurrentCell.RowIndex];
            }
        }
        /// <summary>
        /// True only when row 1 (target 360) is current. Setting it moves the current cell, which
        /// also changes what Pressures returns.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (this.dataGridView.CurrentRow.Index == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    this.dataGridView.CurrentCell = this.dataGridView.Rows[1].Cells[0];
                }
                else
                {
                    this.dataGridView.CurrentCell = this.dataGridView.Rows[0].Cells[0];
                }
            }
        }
        /// <summary>
        /// The setter parses with Convert.ToInt32, so non-numeric text throws; the control's range
        /// is 1 to 999.
        /// </summary>
        public string MeasureTime
        {
            get
            {
                return this.numMeasureTime.Value.ToString();
            }
            set
            {
                this.numMeasureTime.Value = Convert.ToInt32(value);
            }
        }

        #region Test Function
        public void ClearAll()
        {
            // Commits any open editor first so the cleared value is what stays in the cell.
            this.dataGridView.EndEdit();
            for (int i = 0; i < this.dataGridView.RowCount; i++)
            {
                this.dataGridView.Rows[i].Cells["colError"].Value = "";
            }
        }

        public void IndicateTest(bool running)
        {
            if (running)
            {
                // The row stored here is the one CalculateError and the abort check use later, so
                // this must run before StartTest.
                this.dataGridView.Rows[this.dataGridView.CurrentCell.RowIndex].Cells["colIndicate"].Value = "*";
                currentRow = this.dataGridView.CurrentCell.RowIndex;
            }
            else
            {
                // Only the marks are cleared; currentRow keeps the last tested row.
                for (int i = 0; i < this.dataGridView.Rows.Count; i++)
                {
                    this.dataGridView.Rows[i].Cells["colIndicate"].Value = "";
                }
            }
        }

        public void StartTest()
        {
            // Starts each run with no low-pressure time carried over from the previous run.
            this.abortCounter = 0;
            this.timer.Start();
        }

        public void StopTest()
        {
            this.timer.Stop();
        }

        public void EnableEditCell(bool enable)
        {
            // Off the UI thread this posts itself with BeginInvoke and returns without waiting.
            if (!this.InvokeRequired)
            {
                this.numMeasureTime.Enabled = enable;
                this.labelMeasureTime.Enabled = enable;
                this.labelTimeUnit.Enabled = enable;
            }
            else
            {
                this.BeginInvoke(new UpdateUIEnable(this.EnableEditCell), enable);
            }
        }

        /// <summary>
        /// Returns the one delegate built in the constructor around StaticPressureHandler.
        /// </summary>
        public PelbeNor.StaticPressureExCallback StaticPressureCallback
        {
            get
            {
                return this.staticPressureExCb;
            }
        }
        #endregion Test Function

        #region SaveLoad
        /// <summary>
        /// Builds controller node &gt; TestResult holding Settings, Columns and Results, and
        /// attaches it to xmlRoot only at the end. Each Result takes name, expected and verdict
        /// from cells 1 to 3, so the grid's column order must not change.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            //Save test settings(Setting Parameters) and result.
            XmlElement node = controller.CreateTestResultNode(xmlDoc);

            XmlElement resultNode = xmlDoc.CreateElement("TestResult");
            node.AppendChild(resultNode);
            Dictionary<string, string> settingDic = new Dictionary<string, string>
                {
                    { "MeasureTime",  this.numMeasureTime.Value.ToString()}
                };
            resultNode.AppendChild(controller.CreateSettingsNode(xmlDoc, settingDic));

            //Create Columns node first.
            XmlElement elmCols = xmlDoc.CreateElement("Columns");
            // Starts at 1 to skip the indicator column.
            for (int i = 1; i < this.dataGridView.ColumnCount; ++i)
            {
                XmlElement elmCol = xmlDoc.CreateElement("Column");
                elmCol.SetAttribute("name", this.dataGridView.Columns[i].HeaderText);
                elmCols.AppendChild(elmCol);
            }
            resultNode.AppendChild(elmCols);
            //Result node is the parent of result element.
            XmlElement elmResult = xmlDoc.CreateElement("Results");
            for (int i = 0; i < this.dataGridView.RowCount; ++i)
            {
                XmlElement elmRow = xmlDoc.CreateElement("Result");
                elmRow.SetAttribute("name", this.dataGridView.Rows[i].Cells[1].Value.ToString());
                elmRow.SetAttribute("expected", this.dataGridView.Rows[i].Cells[2].Value.ToString());
                // EditedFormattedValue also picks up a verdict still open in its editor.
                elmRow.SetAttribute("error", this.dataGridView.Rows[i].Cells[3].EditedFormattedValue.ToString());
                //This for in the result node's child node "Result".
                elmResult.AppendChild(elmRow);
            }
            resultNode.AppendChild(elmResult);
            xmlRoot.AppendChild(node);
            return true;
        }

        /// <summary>
        /// Reads the layout written by SaveTestResult with xmlRoot being the controller node. A
        /// missing or unparsable MeasureTime keeps the current value. Rows are rebuilt in document
        /// order.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode node;
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"MeasureTime\"]");
            if (node != null)
            {
                try
                {
                    this.numMeasureTime.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception)
                {
                }
            }

            XmlNodeList nodes = xmlRoot.SelectNodes("./TestResult/Results/Result");
            if (nodes == null)
            {
                return true;
            }
            this.dataGridView.CurrentCell = null;
            this.dataGridView.Rows.Clear();
            for (int i = 0; i < nodes.Count; ++i)
            {
                XmlElement element = nodes[i] as XmlElement;
                // If adding the row with its verdict throws, it is added again with the verdict
                // left empty.
                try
                {
                    this.dataGridView.Rows.Add(new object[]
                        {
                            "",
                            element.GetAttribute("name"),
                            element.GetAttribute("expected"),
                            element.GetAttribute("error"),
                        });
                }
                catch (Exception)
                {
                    this.dataGridView.Rows.Add(new object[]
                        {
                            "",
                            element.GetAttribute("name"),
                            element.GetAttribute("expected"),

                        });
                }
            }
            UpdateResultColor();
            // Assumes at least two Result elements were loaded; the indicator and name cells of
            // both rows become read-only.
            this.dataGridView.Rows[0].Cells[0].ReadOnly = true;
            this.dataGridView.Rows[0].Cells[1].ReadOnly = true;
            this.dataGridView.Rows[1].Cells[0].ReadOnly = true;
            this.dataGridView.Rows[1].Cells[1].ReadOnly = true;
            return true;
        }
        #endregion SaveLoad

        /// <summary>
        /// Sorting is disabled so row order keeps matching testPressures and IsAdult. Then the two
        /// target rows are added and the abort timer is wired up.
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_101_2()
        {
            this.InitializeComponent();

            this.staticPressureExCb = new PelbeNor.StaticPressureExCallback(this.StaticPressureHandler);

            foreach (DataGridViewColumn col in this.dataGridView.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            this.dataGridView.Rows.Add("", "Neonatal", 180);
            this.dataGridView.Rows.Add("", "Other", 360);

            this.timer.Resolution = 100;
            // Period also sets how much each low-pressure tick adds to abortCounter.
            this.timer.Period = 10;
            this.timer.Tick += new System.EventHandler(this.onAbortDetermination);
        }
        private PelbeNor.StaticPressureExCallback staticPressureExCb;
        private PelbeNor.BPAStatus status;
        private int currentRow = 0;
        private double measured = .0;

        /// <summary>
        /// The checks are independent: Wait forwards the wait time, truncated to int, to the
        /// assistant device. Each Stable overwrites measured, so the last one before Finish is
        /// graded. Finish triggers CalculateError.
        /// </summary>
        private void StaticPressureHandler(PelbeNor.BPAStatus status, double waitTime, int index)
        {
            this.status = status;
            if (status == PelbeNor.BPAStatus.Wait)
            {
                ((AssistantDeviceBPA700)IAssistantDevice.Instance).SetTestWait((int)waitTime);
            }

            if (status == PelbeNor.BPAStatus.Stable)
            {
                this.measured = PrivoTo.MainForm.Instance.Pressure;
            }


            if (status == PelbeNor.BPAStatus.Finish)
            {
                CalculateError();
            }
        }

        /// <summary>
        /// The tolerance is max(3, 2% of measured), so it is based on the reading, not the target.
        /// Example: target 360, measured 352 gives tolerance 7.04 and difference 8, so the row
        /// fails. Target 180, measured 183 gives tolerance 3.66 and difference 3, so it passes.
        /// </summary>
        private void CalculateError()
        {
            double expected = this.testPressures[this.currentRow];
            double error = System.Math.Max(3, this.measured * 0.02);
            if (System.Math.Abs(this.measured - expected) > error)
            {
                this.dataGridView.Rows[this.currentRow].Cells["colError"].Value = "Fail";
                this.dataGridView.Rows[this.currentRow].Cells["colError"].Style.ForeColor = Color.Red;
            }
            else
            {
                this.dataGridView.Rows[this.currentRow].Cells["colError"].Value = "Pass";
                this.dataGridView.Rows[this.currentRow].Cells["colError"].Style.ForeColor = Color.Black;
            }

            if (this.TestCompleted != null)
            {
                this.TestCompleted(this, null);
            }
        }
        #region Result Colors
        /// <summary>
        /// Red only for the exact text "Fail". Convert.ToString turns a null cell into an empty
        /// string, so empty or "Pass" cells are black.
        /// </summary>
        private void UpdateResultColor()
        {
            for (int i = 0; i < this.dataGridView.RowCount; i++)
            {
                if (Convert.ToString(this.dataGridView.Rows[i].Cells[this.colError.Name].Value) == "Fail")
                {
                    this.dataGridView.Rows[i].Cells[this.colError.Name].Style.ForeColor = Color.Red;
                }
                else
                {
                    this.dataGridView.Rows[i].Cells[this.colError.Name].Style.ForeColor = Color.Black;
                }
            }
            this.dataGridView.Invalidate();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Leaves no row highlighted when the control first appears.
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {
            this.dataGridView.ClearSelection();
        }

        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            switch (e.ColumnIndex)
            {
                default:
                    break;
            }
        }

        private void onCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
        }

        private void onCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Column 3 is the verdict column.
            if (e.ColumnIndex == 3)
                UpdateResultColor();
        }

        private void onEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var cell = this.dataGridView.CurrentCell;
            var comboCell = cell as DataGridViewComboBoxCell;
            // Only the verdict column uses combo cells. When its list opens, the text turns black
            // if the cell holds one of the listed items.
            if (comboCell != null)
            {
                var cb = e.Control as ComboBox;
                cb.DropDown += (s, args) =>
                {
                    if (comboCell.Value != null && cb.Items.Contains(comboCell.Value.ToString()))
                    {
                        cb.ForeColor = Color.Black;
                    }
                };
            }
        }

        private void onComboBoxDropDown(object sender, EventArgs e)
        {
            this.dataGridView.Rows[this.dataGridView.CurrentCell.RowIndex].Cells["colError"].Style.ForeColor = Color.Black;
        }

        private void onAbortDetermination(object sender, EventArgs e)
        {
            // Example: target 360 counts readings below 357 as low. Any reading at or above that
            // resets the count, so only an unbroken low stretch can end the test.
            if (PrivoTo.MainForm.Instance.Pressure < this.testPressures[currentRow] - 3)
            {
                this.abortCounter += this.timer.Period / 1000d;
                if (this.abortCounter > abortTime)
                {
                    this.TestCompleted(this, null);
                }
            }
            else
            {
                this.abortCounter = 0;
            }
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container when disposing.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column order is indicator, name, inflation pressure, verdict. Index-based code in
        /// saving, loading and onCellEndEdit relies on it. The verdict combo offers Pass and Fail;
        /// measure time ranges from 1 to 999 and starts at 30.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelTimeUnit = new System.Windows.Forms.Label();
            this.labelMeasureTime = new System.Windows.Forms.Label();
            this.numMeasureTime = new PrivoTo.SelectableNumericUpDown();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).BeginInit();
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
            this.colError});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 30);
            this.dataGridView.MinimumSize = new System.Drawing.Size(498, 123);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(498, 123);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellEndEdit);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            this.dataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.onEditingControlShowing);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.labelTimeUnit);
            this.panel1.Controls.Add(this.labelMeasureTime);
            this.panel1.Controls.Add(this.numMeasureTime);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(498, 30);
            this.panel1.TabIndex = 3;
            // 
            // labelTimeUnit
            // 
            this.labelTimeUnit.Location = new System.Drawing.Point(132, -4);
            this.labelTimeUnit.Margin = new System.Windows.Forms.Padding(0);
            this.labelTimeUnit.Name = "labelTimeUnit";
            this.labelTimeUnit.Size = new System.Drawing.Size(59, 23);
            this.labelTimeUnit.TabIndex = 6;
            this.labelTimeUnit.Text = "second(s)";
            this.labelTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMeasureTime
            // 
            this.labelMeasureTime.Location = new System.Drawing.Point(3, -4);
            this.labelMeasureTime.Margin = new System.Windows.Forms.Padding(0);
            this.labelMeasureTime.Name = "labelMeasureTime";
            this.labelMeasureTime.Size = new System.Drawing.Size(81, 23);
            this.labelMeasureTime.TabIndex = 5;
            this.labelMeasureTime.Text = "Measure Time";
            this.labelMeasureTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numMeasureTime
            // 
            this.numMeasureTime.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.numMeasureTime.Location = new System.Drawing.Point(84, 0);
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
            // colIndicate
            // 
            this.colIndicate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colIndicate.FillWeight = 4F;
            this.colIndicate.HeaderText = "";
            this.colIndicate.MinimumWidth = 8;
            this.colIndicate.Name = "colIndicate";
            this.colIndicate.Width = 20;
            // 
            // colResultName
            // 
            this.colResultName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colResultName.FillWeight = 33.33F;
            this.colResultName.HeaderText = "";
            this.colResultName.Name = "colResultName";
            // 
            // colActual
            // 
            this.colActual.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colActual.FillWeight = 33.33F;
            this.colActual.HeaderText = "Inflation pressure";
            this.colActual.Name = "colActual";
            this.colActual.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.DisplayStyleForCurrentCellOnly = true;
            this.colError.FillWeight = 33.33F;
            this.colError.HeaderText = "Verdict";
            this.colError.Items.AddRange(new object[] {
            "Pass",
            "Fail"});
            this.colError.MinimumWidth = 8;
            this.colError.Name = "colError";
            // 
            // TestSettingViewer_IEC_80601_2_30_201_101_2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(498, 153);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_101_2";
            this.Size = new System.Drawing.Size(498, 153);
            this.Load += new System.EventHandler(this.onLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelTimeUnit;
        private System.Windows.Forms.Label labelMeasureTime;
        /// <summary>
        /// Saved as the MeasureTime setting and disabled together with its labels by
        /// EnableEditCell(false).
        /// </summary>
        private PrivoTo.SelectableNumericUpDown numMeasureTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResultName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActual;
        private System.Windows.Forms.DataGridViewComboBoxColumn colError;
    }
}
