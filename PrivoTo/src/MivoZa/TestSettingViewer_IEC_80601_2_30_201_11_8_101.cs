/*
 * A user control that shows a two-row deflate-time check, with rows labelled Neonatal and Other,
 * and two numeric shift inputs. The selected grid row decides IsAdult, and that choice picks the
 * systolic, diastolic and pulse-volume presets from the static arrays. IndicateTest(true) stores
 * the selected row in runningIndex. BPTestHandler, handed out through BloodPressureCallback, later
 * writes the finished deflation time into that row, and CalculateError turns it into a Pass or
 * Fail verdict. SaveTestResult and LoadTestResult move the shift values and every row to and from
 * XML, and loading rebuilds the rows and recomputes the verdicts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PelbeNor;
using PrivoTo;


namespace MivoZa
{
    public partial class TestSettingViewer_IEC_80601_2_30_201_11_8_101 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// A measured deflate time passes only when it is strictly below this value. The same
        /// number is shown in colActual as "&lt;30".
        /// </summary>
        private static int passUpperLimit = 30;
        /// <summary>
        /// These three arrays are indexed with UtilConfig.AssistantAdult or AssistantNenotal, which
        /// are the same indexes used to pick grid rows.
        /// </summary>
        private static double[] pulseVol = new double[] { 0.6, 1.1 };
        private static int[] systolic = new int[] { 70, 120 };
        private static int[] diastolic = new int[] { 40, 80 };

        /// <summary>
        /// Holds the row captured by IndicateTest(true), which is the row that BPTestHandler writes
        /// into. Before any test is flagged it is 0, so row 0.
        /// </summary>
        private int runningIndex;
        private BPTestCallback bloodPressureCb;

        public TestSettingViewer_IEC_80601_2_30_201_11_8_101()
        {
            InitializeComponent();

            // The delegate is created once, so BloodPressureCallback always returns the same
            // instance.
            bloodPressureCb = new BPTestCallback(BPTestHandler);

            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // These lines replace the designer's -20..20 range with the ParametersDefault limits.
            // Both inputs use the first entry of each limit array.
            numEnvelopSystolic.Maximum = (Decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopSystolic.Minimum = (Decimal)ParametersDefault.EnvelopeMin[0];

            numEnvelopDiastolic.Maximum = (Decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopDiastolic.Minimum = (Decimal)ParametersDefault.EnvelopeMin[0];

            // Row 0 becomes Neonatal and row 1 becomes Other. IsAdult and the preset arrays assume
            // these indexes line up with the UtilConfig row constants.
            dataGridView.Rows.Add();
            dataGridView.Rows.Add();

            this.dataGridView.Rows[0].Cells["colResultName"].Value = "Neonatal";
            this.dataGridView.Rows[0].Cells["colActual"].Value = "<" + passUpperLimit.ToString();
            this.dataGridView.Rows[1].Cells["colResultName"].Value = "Other";
            this.dataGridView.Rows[1].Cells["colActual"].Value = "<" + passUpperLimit.ToString();
        }

        public BPTestCallback BloodPressureCallback
        {
            get { return bloodPressureCb; }
        }

        public void ClearResult()
        {
            // Only the grid's current row is cleared, so a current row must exist. ClearAll clears
            // every row instead.
            this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colMeasured"].Value = "";
            this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colError"].Value = "";
        }


        public bool IsAdult
        {
            get
            {
                // The value is not stored anywhere. It is read from whichever row is current, so
                // clicking another row changes IsAdult.
                if (dataGridView.CurrentRow.Index == UtilConfig.AssistantAdult)
                {
                    return true;
                }
                return false;
            }

            set
            {
                // Moving CurrentCell to column 0 of the chosen row changes CurrentRow, which makes
                // the getter read back the value just set.
                if (value)
                {
                    dataGridView.CurrentCell = dataGridView.Rows[UtilConfig.AssistantAdult].Cells[0];
                }
                else
                {
                    dataGridView.CurrentCell = dataGridView.Rows[UtilConfig.AssistantNenotal].Cells[0];
                }
            }
        }

        public int Systolic
        {
            get
            {
                // Suppose row 1 is current and equals AssistantAdult. Then Systolic gives
                // systolic[1] = 120, Diastolic gives 80 and PulseVolume gives 1.1.
                if (IsAdult)
                {
                    return systolic[UtilConfig.AssistantAdult];
                }
                else
                {
                    return systolic[UtilConfig.AssistantNenotal];
                }
            }
        }

        public int Diastolic
        {
            get
            {
                if (IsAdult)
                {
                    return diastolic[UtilConfig.AssistantAdult];
                }
                else
                {
                    return diastolic[UtilConfig.AssistantNenotal];
                }
            }
        }

        public int EnvelopeSys
        {
            get
            {
                // The NumericUpDown stores a decimal, so it is converted here. In the setter, a
                // value outside Minimum..Maximum makes the control throw.
                return Convert.ToInt32(this.numEnvelopSystolic.Value);
            }

            set
            {
                this.numEnvelopSystolic.Value = Convert.ToInt32(value);
            }
        }

        public int EnvelopeDia
        {
            get
            {
                return Convert.ToInt32(this.numEnvelopDiastolic.Value);
            }

            set
            {
                this.numEnvelopDiastolic.Value = Convert.ToInt32(value);
            }
        }

        public double PulseVolume
        {
            get
            {
                if (IsAdult)
                {
                    return pulseVol[UtilConfig.AssistantAdult];
                }
                else
                {
                    return pulseVol[UtilConfig.AssistantNenotal];
                }
            }
        }

        /// <summary>
        /// Used by EnableModify to re-post itself onto the UI thread.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);

        public void IndicateTest(bool running)
        {
            // Stopping clears the marker on both fixed rows 0 and 1, whichever row was running.
            if (!running)
            {
                this.dataGridView.Rows[0].Cells["colIndicate"].Value = "";
                this.dataGridView.Rows[1].Cells["colIndicate"].Value = "";
                return;
            }

            // The row is captured at start. The asynchronous finish callback then writes to this
            // row even if the selection changes while the test runs.
            int row = IsAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
            runningIndex = row;
            this.dataGridView.Rows[row].Cells["colIndicate"].Value = "*";
        }

        public void EnableModify(bool enable)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so the controls change later on
                // the UI thread.
                this.BeginInvoke(new UpdateUIEnable(EnableModify), new object[] { enable });
            }
            else
            {
                this.numEnvelopSystolic.Enabled = enable;
                this.numEnvelopDiastolic.Enabled = enable;
                label1.Enabled = enable;
                label2.Enabled = enable;
            }
        }

        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            // Builds a Result node holding TestResult, which contains Columns, Settings and
            // Results. That node is appended to xmlRoot only after it is complete.
            XmlElement xmlResult = controller.CreateTestResultNode(xmlDoc);

            XmlElement xmlTestResult = xmlDoc.CreateElement("TestResult");
            xmlResult.AppendChild(xmlTestResult);

            XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            // Starts at 1 to skip the indicator column, so the saved columns are the blank name
            // header, Deflate time, Measured and Verdict.
            for (int j = 1; j < dataGridView.ColumnCount; ++j)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[j].HeaderText);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlTestResult.AppendChild(xmlColumns);

            // The shift values are saved as decimal text under the names that LoadTestResult looks
            // up.
            var parms = new Dictionary<string, string>
            {
                { "EnvSys", this.numEnvelopSystolic.Value.ToString() },
                { "EnvDias", this.numEnvelopDiastolic.Value.ToString() },
            };
            xmlTestResult.AppendChild(controller.CreateSettingsNode(xmlDoc, parms));

            XmlElement xmlResults = xmlDoc.CreateElement("Results");
            for (int i = 0; i < dataGridView.RowCount; ++i)
            {
                XmlElement xmlOneResult = xmlDoc.CreateElement("Result");
                // Cells 1 and 2 are always filled, by the constructor or by LoadTestResult, so
                // they are converted without a null check.
                xmlOneResult.SetAttribute("name", dataGridView.Rows[i].Cells[1].Value.ToString());
                xmlOneResult.SetAttribute("expected", dataGridView.Rows[i].Cells[2].Value.ToString());
                // Measured and verdict stay null until a test finishes or a value is loaded; in
                // that case they are saved as empty text.
                xmlOneResult.SetAttribute("error", dataGridView.Rows[i].Cells[4].Value == null ? "" : dataGridView.Rows[i].Cells[4].Value.ToString());

                xmlOneResult.InnerText = dataGridView.Rows[i].Cells[3].Value == null ? "" : dataGridView.Rows[i].Cells[3].Value.ToString();

                xmlResults.AppendChild(xmlOneResult);
            }
            xmlTestResult.AppendChild(xmlResults);

            xmlRoot.AppendChild(xmlResult);

            return true;
        }

        /// <summary>
        /// The XPath queries are relative to xmlRoot, so xmlRoot must be the element that directly
        /// holds TestResult.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode node0 = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            if (node0 != null)
            {
                try
                {
                    // If a value fails to parse or lies outside the control's range, it is dropped
                    // silently and the current shift is kept.
                    this.numEnvelopSystolic.Value = Decimal.Parse(node0.InnerText);
                }
                catch (Exception)
                {
                }
            }

            node0 = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (node0 != null)
            {
                try
                {
                    this.numEnvelopDiastolic.Value = Decimal.Parse(node0.InnerText);
                }
                catch (Exception)
                {
                }
            }

            XmlNodeList nodeList0 = xmlRoot.SelectNodes("./TestResult/Results/Result");
            if (nodeList0 != null && nodeList0.Count > 0)
            {
                // This also removes the two rows built in the constructor, so the grid ends up
                // with one row per saved Result. An empty list leaves the grid as it was.
                this.dataGridView.Rows.Clear();
                foreach (XmlElement node1 in nodeList0)
                {
                    try
                    {
                        // The four values fill the indicator (left empty), name, expected and
                        // measured columns. The saved error attribute is not read back.
                        this.dataGridView.Rows.Add(null, node1.GetAttribute("name"), node1.GetAttribute("expected"), node1.InnerText);
                    }
                    catch (Exception)
                    {
                        // The fallback row is added without a measured value, so it gets no
                        // verdict.
                        this.dataGridView.Rows.Add(null, node1.GetAttribute("name"), node1.GetAttribute("expected"));
                    }
                }

                // Verdicts and colours are recomputed from the loaded measured values.
                CalculateError();
            }

            return true;
        }

        public void ClearAll()
        {
            // Clears measured and verdict on every row but keeps the names and expected limits.
            for (int i = 0; i < dataGridView.RowCount; ++i)
            {
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }
        }

        private void CalculateError()
        {
            for (int i = 0; i < dataGridView.Rows.Count; ++i)
            {
                // Rows with no measured value keep whatever verdict and colour they already have.
                if (dataGridView.Rows[i].Cells["colMeasured"].Value != null && dataGridView.Rows[i].Cells["colMeasured"].Value != "")
                {
                    bool result = Convert.ToDouble(dataGridView.Rows[i].Cells["colMeasured"].Value) < passUpperLimit;
                    dataGridView.Rows[i].Cells["colError"].Value = result ? "Pass" : "Fail";
                    if (!result)
                    {
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Red;
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = SystemColors.ControlText;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and sets value to 0 when obj is null or its text is not a number.
        /// </summary>
        private bool DoubleParse(object obj, out double value)
        {
            value = 0;
            if (obj != null && Double.TryParse(obj.ToString(), out value))
            {
                return true;
            }
            return false;
        }

        private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            if (this.InvokeRequired)
            {
                // The arguments are boxed in delegate-signature order. The return keeps the
                // handler from also running on the calling thread.
                this.BeginInvoke(new BPTestCallback(BPTestHandler), new object[] { status, peakPressure, inflatableTime, deflationTime, totalTime });
                return;
            }
            // Every status other than Finish is ignored, so only the final deflation time reaches
            // the grid.
            if (status == BPAStatus.Finish)
            {
                // The value is stored as a double, which CalculateError converts back without any
                // culture parsing.
                dataGridView.Rows[runningIndex].Cells["colMeasured"].Value = deflationTime;
                CalculateError();
            }
        }

        private void onLoad(object sender, EventArgs e)
        {
            // Clears the selection on load so that no row shows as selected at first.
            dataGridView.ClearSelection();
        }

        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Column 2 is the expected limit and is not checked. Column 3, the measured value,
            // accepts empty text or a number; anything else cancels the edit and keeps focus in
            // the cell.
            if (e.ColumnIndex == 2)
            {
                return;
            }
            else if (e.ColumnIndex == 3)
            {
                if (e.FormattedValue.ToString() == "")
                {
                    return;
                }

                double value;
                if (!Double.TryParse(e.FormattedValue.ToString(), out value))
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
