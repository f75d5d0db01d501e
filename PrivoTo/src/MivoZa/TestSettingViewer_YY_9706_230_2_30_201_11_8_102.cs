/*
 * Shows a two-row grid for a deflation-time test, one row for each mode, and judges each measured
 * time against a fixed limit. The host selects a row through IsAdult, which also picks the
 * systolic, diastolic and pulse-volume values returned from the static tables. IndicateTest(true)
 * records the selected row in runningIndex, and BPTestHandler later writes the finished deflation
 * time into that row and calls CalculateError. SaveTestResult and LoadTestResult write and rebuild
 * the envelope offsets and grid rows as XML under a node created by the controller.
 */
using System;
using PrivoTo;
using System.Drawing;
using PelbeNor;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace MivoZa
{
    public partial class TestSettingViewer_YY_9706_230_2_30_201_11_8_102 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Pass threshold in seconds: a measured time passes only when strictly below it, so 29.9
        /// gives Pass and 30 gives Fail; the same number is shown in the expected column as
        /// "&lt;30".
        /// </summary>
        private static int        passUpperLimit   = 30;
        /// <summary>
        /// Each of these two-entry tables is indexed by UtilConfig.AssistantNenotal or
        /// UtilConfig.AssistantAdult, so those constants must be 0 or 1 and must match the grid row
        /// order.
        /// </summary>
        private static double[]   pulseVol         = { 0.6, 1.1 };
        private static int[]      systolic         = { 70, 120 };
        private static int[]      diastolic        = { 40, 80 };

        /// <summary>
        /// Row chosen by the last IndicateTest(true); BPTestHandler writes its result here even if
        /// the selection has changed since.
        /// </summary>
        private int               runningIndex;
        private BPTestCallback    bloodPressureCb;

        public TestSettingViewer_YY_9706_230_2_30_201_11_8_102()
        {
            InitializeComponent();

            // Kept in a field so BloodPressureCallback hands out the same delegate instance on
            // each call.
            bloodPressureCb = new BPTestCallback(BPTestHandler);

            foreach (DataGridViewColumn colum in this.dataGridView.Columns)
            {
                // Sorting is disabled so row positions stay fixed, because IsAdult, runningIndex
                // and the static tables all address rows by index.
                colum.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // These limits replace the designer's -20..20 range, and both spinners take entry 0 of
            // the envelope tables.
            numEnvelopSystolic.Maximum   = (decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopSystolic.Minimum   = (decimal)ParametersDefault.EnvelopeMin[0];
            numEnvelopDiastolic.Maximum  = (decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopDiastolic.Minimum  = (decimal)ParametersDefault.EnvelopeMin[0];

            // Exactly two rows are created; every index-based access elsewhere assumes this
            // layout.
            this.dataGridView.Rows.Add();
            this.dataGridView.Rows.Add();
            this.dataGridView.Rows[0].Cells["colResultName"].Value  = "新生儿模式";
            this.dataGridView.Rows[0].Cells["colActual"].Value      = "<" + passUpperLimit.ToString();
            this.dataGridView.Rows[1].Cells["colResultName"].Value  = "其他任意模式";
            this.dataGridView.Rows[1].Cells["colActual"].Value      = "<" + passUpperLimit.ToString();
        }

        public BPTestCallback    BloodPressureCallback
        {
            get
            {
                return bloodPressureCb;
            }
        }

        public void ClearResult()
        {
            // Clears only the selected row and relies on CurrentRow being set.
            this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colMeasured"].Value = "";
            this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colError"].Value    = "";
        }

        public bool     IsAdult
        {
            get 
            {
                // Adult means the current row index equals UtilConfig.AssistantAdult; any other
                // row, including the neonatal one, reads as false.
                if (dataGridView.CurrentRow.Index == UtilConfig.AssistantAdult)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    // Setting CurrentCell moves the selection, which is what the getter and the
                    // Systolic, Diastolic and PulseVolume getters read back.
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
                if (IsAdult == false)      // Nenotal
                {
                    return systolic[UtilConfig.AssistantNenotal];
                }
                // Adult
                return systolic[UtilConfig.AssistantAdult];
            }
        }

        public int Diastolic
        {
            get
            {
                if (IsAdult == false)      // Nenotal
                {
                    return diastolic[UtilConfig.AssistantNenotal];
                }
                // Adult
                return diastolic[UtilConfig.AssistantAdult];
            }
        }

        public int      EnvelopeSys
        {
            get
            {
                return Convert.ToInt32(numEnvelopSystolic.Value);
            }
            set
            {
                // NumericUpDown throws ArgumentOutOfRangeException if the value falls outside the
                // Minimum/Maximum set in the constructor.
                numEnvelopSystolic.Value = Convert.ToInt32(value);
            }
        }

        public int      EnvelopeDia
        {
            get
            {
                return Convert.ToInt32(numEnvelopDiastolic.Value);
            }
            set
            {
                numEnvelopDiastolic.Value = Convert.ToInt32(value);
            }
        }

        public double PulseVolume
        {
            get
            {
                if (IsAdult == false)      // Nenotal
                {
                    return pulseVol[UtilConfig.AssistantNenotal];
                }
                // Adult
                return pulseVol[UtilConfig.AssistantAdult];
            }
        }

        public void IndicateTest(bool running)
        {
            if (running == false)
            {
                // Both rows are cleared when stopping because the running row is not looked up
                // here.
                dataGridView.Rows[0].Cells["colIndicate"].Value    = "";
                dataGridView.Rows[1].Cells["colIndicate"].Value    = "";

                return;
            }

            int rowIndex = IsAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;

            runningIndex                                    = rowIndex;
            dataGridView.Rows[rowIndex].Cells["colIndicate"].Value   = "*";
        }

        private delegate void UpdateUIEnable(bool enable);
        public void EnableModify(bool enable)
        {
            if (this.InvokeRequired)
            {
                // Re-posts the call to the UI thread and returns right away, so a call from
                // another thread takes effect later and asynchronously.
                this.BeginInvoke(new UpdateUIEnable(EnableModify), new object[] { enable });
                return;
            }

            numEnvelopSystolic.Enabled    = enable;
            numEnvelopDiastolic.Enabled   = enable;
            label1.Enabled   = enable;
            label2.Enabled   = enable;
        }

        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement resultRootNode    = controller.CreateTestResultNode(xmlDoc);

            XmlElement testResultNode    = xmlDoc.CreateElement("TestResult");

            resultRootNode.AppendChild(testResultNode);

            Dictionary<string, string> settings = new Dictionary<string, string>() 
            {
                {"EnvSys", numEnvelopSystolic.Value.ToString() }, 
                {"EnvDias", numEnvelopDiastolic.Value.ToString()}
            };

            testResultNode.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            XmlElement columnsNode       = xmlDoc.CreateElement("Columns");
            // Starts at 1 to skip the indicator column, so four Column elements are written, one
            // per remaining header.
            for (int cnt = 1; cnt < dataGridView.ColumnCount; ++cnt)
            {
                XmlElement  columnNode   = xmlDoc.CreateElement("Column");
                columnNode.SetAttribute("name", dataGridView.Columns[cnt].HeaderText);
                columnsNode.AppendChild(columnNode);
            }
            testResultNode.AppendChild(columnsNode);

            XmlElement resultsNode      = xmlDoc.CreateElement("Results");
            for (int row=0;row<dataGridView.RowCount;++row)
            {
                XmlElement resultNode   = xmlDoc.CreateElement("Result");
                // Cells 1 to 4 are name, expected, measured and judgement; the measured value
                // becomes the element text, and empty cells are written as "".
                resultNode.SetAttribute("name", dataGridView.Rows[row].Cells[1].Value.ToString());
                resultNode.SetAttribute("expected", dataGridView.Rows[row].Cells[2].Value.ToString());
                resultNode.SetAttribute("error", dataGridView.Rows[row].Cells[4].Value == null ? "" : dataGridView.Rows[row].Cells[4].Value.ToString());
                resultNode.InnerText    = dataGridView.Rows[row].Cells[3].Value == null? "" : dataGridView.Rows[row].Cells[3].Value.ToString();
                resultsNode.AppendChild(resultNode);
            }
            testResultNode.AppendChild(resultsNode);

            xmlRoot.AppendChild(resultRootNode);

            return true;
        }

        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            if (settingNode != null)
            {
                try
                {
                    // A parse failure or an out-of-range value throws and is swallowed, so the
                    // spinner keeps its previous value.
                    numEnvelopSystolic.Value     = decimal.Parse(settingNode.InnerText);
                }
                catch (Exception)
                {

                }
            }
            settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (settingNode != null)
            {
                try
                {
                    numEnvelopDiastolic.Value    = decimal.Parse(settingNode.InnerText);
                }
                catch (Exception)
                {

                }
            }
            XmlNodeList nodes = xmlRoot.SelectNodes("./TestResult/Results/Result");
            // With no saved results the grid keeps the rows built by the constructor.
            if (nodes == null || nodes.Count == 0)
            {
                return true;
            }

            // Rows are rebuilt in file order, so the saved file must list the rows in the order
            // the UtilConfig indices expect.
            dataGridView.Rows.Clear();
            foreach (XmlElement node in nodes)
            {
                try
                {
                    dataGridView.Rows.Add(null, node.GetAttribute("name"), node.GetAttribute("expected"), node.InnerText);
                }
                catch (Exception)
                {
                    // If the three-value add throws, the row is added again without the measured
                    // time.
                    dataGridView.Rows.Add(null, node.GetAttribute("name"), node.GetAttribute("expected"));
                }
            }

            // Judgements are recomputed from the measured times; the saved error attribute is not
            // read back.
            CalculateError();

            return true;
        }

        public void ClearAll()
        {
            for (int row = 0; row < dataGridView.RowCount; ++row)
            {
                dataGridView.Rows[row].Cells["colMeasured"].Value    = "";
                dataGridView.Rows[row].Cells["colError"].Value       = "";
            }
        }

        private void CalculateError()
        {
            for(int row = 0;row<dataGridView.Rows.Count;++row)
            {
                // Rows with no measured value are skipped, leaving their judgement cell unchanged.
                if (dataGridView.Rows[row].Cells["colMeasured"].Value != null && dataGridView.Rows[row].Cells["colMeasured"].Value != "")
                {
                    bool pass = Convert.ToDouble(dataGridView.Rows[row].Cells["colMeasured"].Value) < passUpperLimit;

                    dataGridView.Rows[row].Cells["colError"].Value  = (pass == true) ? "Pass" : "Fail";
                    if (pass == false)
                    {
                        // The colour is reset on Pass as well, so a row that failed earlier does
                        // not stay red after a later pass.
                        dataGridView.Rows[row].Cells["colError"].Style.ForeColor    = Color.Red;
                    }
                    else
                    {
                        dataGridView.Rows[row].Cells["colError"].Style.ForeColor    = SystemColors.ControlText;
                    }
                }
            }
        }

        private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            // The callback can arrive off the UI thread; BeginInvoke queues the same arguments for
            // the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new BPTestCallback(BPTestHandler), new object[] { status, peakPressure, inflatableTime, deflationTime, totalTime });
                return;
            }
            // Only the Finish status changes the grid; all other statuses and the pressure and
            // timing arguments besides deflationTime are ignored.
            if (status == BPAStatus.Finish)
            {
                dataGridView.Rows[runningIndex].Cells["colMeasured"].Value = deflationTime;
                CalculateError();
            }
        }
        
        private void onLoad(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
        }

        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Column 2 is read-only, so no check is needed there.
            if (e.ColumnIndex == 2)       // Expected 不支持修改
            {
                return;
            }
            else if (e.ColumnIndex == 3)      // Result
            {
                if (e.FormattedValue.ToString() == "")
                {
                    return;
                }

                double result;
                if (double.TryParse(e.FormattedValue.ToString(), out result) == false)
                {
                    e.Cancel = true;
                }
            }
        }

        private void onNumEvelopValueChange(object sender, EventArgs e)
        {
            int systolic    = (int)numEnvelopSystolic.Value;
            int diastolic   = (int)numEnvelopDiastolic.Value;
            int systolicBase  = 120;
            int diastolicBase = 80;

            if (sender == numEnvelopSystolic)
            {
                // A positive offset is capped so that 120 plus the offset does not exceed
                // SystolicMax[0], and a negative one is floored against SystolicMin[0] the same
                // way; for instance, were SystolicMax[0] 140, an entry of 25 would become 20.
                // Assigning the clamped value can raise ValueChanged again, which passes unchanged
                // the second time.
                numEnvelopSystolic.Value = (decimal)(systolic > 0 ? Math.Min(systolic, ParametersDefault.SystolicMax[0] - systolicBase) : Math.Max(systolic, ParametersDefault.SystolicMin[0] - systolicBase));
            }
            else
            {
                // The diastolic offset is clamped the same way against the 80 base held in
                // diastolicBase.
                numEnvelopDiastolic.Value = (decimal)(diastolic > 0 ? Math.Min(diastolic, ParametersDefault.DiastolicMax[0] - diastolicBase) : Math.Max(diastolic, ParametersDefault.DiastolicMin[0] - diastolicBase));
            }
        }
    }
}
