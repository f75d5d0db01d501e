/*
 * A two-row test panel (row 0 "Neonatal", row 1 "Other") that records a measured pressure per row
 * and marks it Pass or Fail against a limit of 150 or 300. In blood-pressure mode the device
 * reports through BPTestHandler, which writes the peak pressure into the running row. In
 * static-pressure mode, StartTest arms a timer that raises TestCompleted once pressure has risen
 * above and then fallen below a threshold, and StopTest takes the maximum of the captured curve as
 * the measurement. IndicateTest(true) must run before StartTest/StopTest because it fixes
 * runningIndex and, through IsAdult, the threshold. SaveTestResult and LoadTestResult write and
 * read the envelope shifts, mode and row values as XML.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using PrivoTo;

namespace MivoZa
{
    /// <summary>
    /// 测试设置空间
    /// </summary>
    public partial class TestSettingViewer_IEC_80601_2_30_201_12_1_104 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Lets EnableModify re-post itself to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);
        /// <summary>
        /// Receives the x and y points of a stored curve.
        /// </summary>
        public delegate void TableSelectedHandler(double[] x, double[] y);
        /// <summary>
        /// BP is 0 and SP is 1; TableNumber returns this number.
        /// </summary>
        public enum TestMode { BP, SP };
        /// <summary>
        /// 脉冲波形射入容量默认值
        /// </summary>
        private static double[] pulseVol = { 0.6, 1.1 };
        /// <summary>
        /// 收缩压最大值
        /// </summary>
        private static int[] systolic = { 150, 300 }; //Neonatal =150, other = 300
        /// <summary>
        /// 舒张压最大值
        /// </summary>
        private static int[] diastolic = { 40, 100 }; //Neonatal =40, other = 100
        /// <summary>
        /// 测试模式
        /// </summary>
        private TestMode testMode;
        
        /// <summary>
        /// Grid row of the current test, set only by IndicateTest(true); BPTestHandler,
        /// SaveGraphResult and CalculateError all write to this row, so it must be valid before a
        /// test starts.
        /// </summary>
        private int runningIndex;                       // the running index
        private bool running;
        /// <summary>
        /// Pressure level the SP timer compares against; the IsAdult getter resets it to 15 for the
        /// adult row and 5 otherwise, so the value in force is whatever the last read of IsAdult
        /// left.
        /// </summary>
        private int threshold = 15;            // decrese threshold;
        /// <summary>
        /// True from StartTest until the pressure first exceeds the threshold; it keeps the timer
        /// from reporting completion before pressure has built up.
        /// </summary>
        private bool justStart;
        private PelbeNor.BPTestCallback bloodPressureCb;
        /// <summary>
        /// 血压及静压测试结果
        /// </summary>
        private List<TableData> tableData = new List<TableData>();

        /// <summary>
        /// 离血压测试完成还有1s钟时，做减数判断用的定时器
        /// </summary>
        private Multimedia.Timer timer = new Multimedia.Timer();

        /// <summary>
        /// Raised from the timer tick in SP mode only; BP mode relies on the device callback
        /// instead.
        /// </summary>
        public event EventHandler TestCompleted;
        public event TableSelectedHandler TableSelected;


        /// <summary>
        /// constructor
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_12_1_104()
        {
            InitializeComponent();

            // The delegate is created once, so the same instance returned by BloodPressureCallback
            // can be both registered and unregistered.
            bloodPressureCb = new PelbeNor.BPTestCallback(BPTestHandler);
            foreach (DataGridViewColumn c in this.dataGridView.Columns)
            {
                c.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Replaces the designer's ±20 range; both spin boxes use the first entry of the
            // default envelope limits.
            numEnvelopSystolic.Maximum = (decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopSystolic.Minimum = (decimal)ParametersDefault.EnvelopeMin[0];
            numEnvelopDiastolic.Maximum = (decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopDiastolic.Minimum = (decimal)ParametersDefault.EnvelopeMin[0];

            // Row order matters: CalculateError applies 150 to row 0 and 300 to row 1, matching
            // these texts.
            this.dataGridView.Rows.Add();
            this.dataGridView.Rows[0].Cells["colResultName"].Value = "Neonatal";
            this.dataGridView.Rows[0].Cells["colActual"].Value = "≤150";// Neonatal

            this.dataGridView.Rows.Add();
            this.dataGridView.Rows[1].Cells["colResultName"].Value = "Other";
            this.dataGridView.Rows[1].Cells["colActual"].Value = "≤300"; // other

            // The list starts empty here, so this gives one curve holder per grid row, indexed the
            // same way as the rows.
            if (tableData.Count == 0)
            {
                tableData.Add(new TableData(0));
                tableData.Add(new TableData(0));
            }

            // Each tick calls onAbortDetermination until StopTest stops the timer.
            timer.Resolution = 100;
            timer.Period =   10;
            timer.Tick += new EventHandler(onAbortDetermination);
        }

        public PelbeNor.BPTestCallback BloodPressureCallback
        {
            get { return this.bloodPressureCb; }
        }

        public bool IsAdult
        {
            get
            {
                // Reading this property has a side effect: it sets threshold, which the SP timer
                // uses.
                if (this.dataGridView.CurrentRow.Index == UtilConfig.AssistantAdult) // adult
                {
                    threshold = 15;
                    return true;
                }
                else
                {
                    threshold = 5;
                    return false; // neonatal
                }
            }
            set
            {
                if (value)
                {
                    // Moving the current cell changes CurrentRow, which the getter and the
                    // Systolic, Diastolic and PulseVolume properties all read.
                    this.dataGridView.CurrentCell = this.dataGridView.Rows[UtilConfig.AssistantAdult].Cells[0];
                }
                else
                {
                    this.dataGridView.CurrentCell = this.dataGridView.Rows[UtilConfig.AssistantNenotal].Cells[0];
                }
            }
        }

        public int TableNumber
        {
            get { return (int)this.testMode; }
        }
        /// <summary>
        /// 收缩压
        /// </summary>
        public int Systolic
        {
            // Goes through IsAdult, so reading this also resets threshold; the adult row gives
            // systolic[UtilConfig.AssistantAdult].
            get 
            {
                if (!IsAdult)
                {
                    return systolic[UtilConfig.AssistantNenotal];
                }
                return systolic[UtilConfig.AssistantAdult];; 
            }
        }

        public int Diastolic
        {
            get 
            {
                if (!IsAdult)
                {
                    return diastolic[UtilConfig.AssistantNenotal];
                }
                return diastolic[UtilConfig.AssistantAdult];
            }
        }

        public int EnvelopeSys
        {
            get { return Convert.ToInt32(this.numEnvelopSystolic.Value); }
            // NumericUpDown rejects values outside the Minimum/Maximum set in the constructor by
            // throwing.
            set { this.numEnvelopSystolic.Value = Convert.ToInt32(value); }
        }

        public int EnvelopeDia
        {
            get { return Convert.ToInt32(this.numEnvelopDiastolic.Value); }
            set { this.numEnvelopDiastolic.Value = Convert.ToInt32(value); }
        }

        /// <summary>
        /// 脉冲波形注入容量
        /// </summary>
        public double PulseVolume
        {
            get
            {
                if (!IsAdult)
                {
                    return pulseVol[UtilConfig.AssistantNenotal];
                }
                return pulseVol[UtilConfig.AssistantAdult];
            }
        }

        public void IndicateTest(bool running)
        {
            this.running = running;

            // Stopping clears the marker in both rows but keeps runningIndex, so StopTest and late
            // callbacks still reach the row that ran.
            if (!running)
            {
                dataGridView.Rows[0].Cells["colIndicate"].Value = "";
                dataGridView.Rows[1].Cells["colIndicate"].Value = "";
                return;
            }

            // Example: with the adult row selected, that row gets "*" and threshold becomes 15 as
            // a side effect of IsAdult.
            int runningRowIndex = this.IsAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
            this.runningIndex = runningRowIndex;
            dataGridView.Rows[runningRowIndex].Cells["colIndicate"].Value = "*";
        }

        public void ClearResult()
        {
            // Only the current row is cleared; ClearAll clears every row.
            this.dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells["colMeasured"].Value = "";
            this.dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells["colError"].Value = "";
        }

        public void EnableModify(bool enable)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke posts the call and returns at once, so the controls change after
                // this method returns.
                this.BeginInvoke(new UpdateUIEnable(this.EnableModify), new object[] { enable });
            }
            else
            {
                // Passing true also re-enables the envelope boxes even in SP mode, where
                // onTestModeCheckedChange had disabled them.
                this.radioBtnBP.Enabled = enable;
                this.numEnvelopSystolic.Enabled = enable;
                this.numEnvelopDiastolic.Enabled = enable;

                label1.Enabled = enable;
                label2.Enabled = enable;
                radioBtnSP.Enabled = enable;
            }
        }

        /// <summary>
        /// 保存测试结果
        /// </summary>
        /// <param name="controller"></param>
        /// <returns></returns>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            // call base function, must be called first
            XmlElement xmlBaseElem = controller.CreateTestResultNode(xmlDoc);
            // create current test result node
            XmlElement xmlResult = xmlDoc.CreateElement("TestResult");
            // The result node sits under the controller's base node, which is only appended to
            // xmlRoot at the end.
            xmlBaseElem.AppendChild(xmlResult);
            // create settings node
            Dictionary<string, string> settings = new Dictionary<string, string>();
            // Keys written here are the setting names LoadTestResult looks up.
            settings.Add("EnvSys", this.numEnvelopSystolic.Value.ToString());
            settings.Add("EnvDias", this.numEnvelopDiastolic.Value.ToString());
            xmlResult.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));
          
            // create columns node
            XmlElement xmlColumnsNode = xmlDoc.CreateElement("Columns");
            // Starts at 1 to leave out the blank-headed indicator column.
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                xmlColumnsNode.AppendChild(xmlColumn);
            }
            xmlResult.AppendChild(xmlColumnsNode);

            settings = new Dictionary<string, string>();
            // Mode is saved as a second settings node, holding the "True"/"False" text of each
            // radio button.
            settings.Add("BP", this.radioBtnBP.Checked.ToString());
            settings.Add("SP", this.radioBtnSP.Checked.ToString());
            xmlResult.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));
            // create result node
            XmlElement xmlResultsNode = xmlDoc.CreateElement("Results");
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                XmlElement xmlResultNode = xmlDoc.CreateElement("Result");
                // Cells are read by position: 1 name, 2 expected limit, 3 measured (the element
                // text), 4 verdict; empty measured or verdict cells become "".
                xmlResultNode.SetAttribute("name", dataGridView.Rows[i].Cells[1].Value.ToString());
                xmlResultNode.SetAttribute("expected", dataGridView.Rows[i].Cells[2].Value.ToString());
                xmlResultNode.SetAttribute("error", dataGridView.Rows[i].Cells[4].Value == null ? "" : dataGridView.Rows[i].Cells[4].Value.ToString());
                xmlResultNode.InnerText = dataGridView.Rows[i].Cells[3].Value == null ? "" : dataGridView.Rows[i].Cells[3].Value.ToString();
                xmlResultsNode.AppendChild(xmlResultNode);
            }
            xmlResult.AppendChild(xmlResultsNode);
            // append result to document
            xmlRoot.AppendChild(xmlBaseElem);
            
            
            return true;
        }

        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            // Each value is read back by the setting name SaveTestResult wrote; a missing node
            // leaves the control as it is.
            XmlNode settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            if (settingNode != null)
            {
                try
                {
                    // A value that does not parse or falls outside the spin box range throws and
                    // is swallowed, leaving the old value.
                    this.numEnvelopSystolic.Value = decimal.Parse(settingNode.InnerText);
                }
                catch (Exception e) { }
            }
            settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (settingNode != null)
            {
                try
                {
                    this.numEnvelopDiastolic.Value = decimal.Parse(settingNode.InnerText);
                }
                catch (Exception e) { }
            }

            settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"BP\"]");
            if (settingNode != null)
            {
                try
                {
                    // Setting Checked raises CheckedChanged, so testMode and the envelope box
                    // state follow the loaded mode.
                    this.radioBtnBP.Checked = Boolean.Parse(settingNode.InnerText);
                }
                catch (Exception e) { }
            }

            settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"SP\"]");
            if (settingNode != null)
            {
                try
                {
                    this.radioBtnSP.Checked = Boolean.Parse(settingNode.InnerText);
                }
                catch (Exception e) { }
            }


            // With no saved results the grid keeps its current rows.
            XmlNodeList xmlResultssNodes = xmlRoot.SelectNodes("./TestResult/Results/Result");
            if (xmlResultssNodes == null || xmlResultssNodes.Count == 0)
            {
                return true;
            }

            // Rows are rebuilt with an empty indicator; the verdict is not loaded but recomputed
            // from the measured text.
            this.dataGridView.Rows.Clear();
            foreach (XmlElement xmlResultNode in xmlResultssNodes)
            {
                dataGridView.Rows.Add("", xmlResultNode.GetAttribute("name"), xmlResultNode.GetAttribute("expected"), xmlResultNode.InnerText);
            }

            // CalculateError reads rows 0 and 1, so the saved results need at least two entries;
            // in SP mode with a graph form open it also replaces the measured value of
            // runningIndex from the live curve.
            CalculateError();

            return true;
        }

        public void ClearAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }
        }

        public void StartTest()
        {
            // Only SP mode uses the timer; BP completion comes from the device callback.
            if (testMode == TestMode.SP)  // in static pressure mode
            {
                timer.Start();
                justStart = true;
            }
        }

        public void StopTest()
        {
            // Runs in both modes so the curve of the finished run is kept for its row.
            SaveGraphResult();

            if (testMode == TestMode.SP)   // in static pressure mode
            {
                timer.Stop();
              
                // Must follow SaveGraphResult, which sizes the arrays that CalculateError fills
                // and reads.
                this.CalculateError();
            }
        }
        
        private void CalculateError()
        {
             bool bFlag = false; 
            
            // read the graph result and calculator the static pressure
            if (testMode == TestMode.SP && AssistantGraphForm.Instance != null)
            {
                // Copies curve 0 into this row's holder and takes its highest point, rounded to
                // one decimal, as the static-pressure result.
                TableData data = tableData[runningIndex];
                AssistantGraphForm.Instance.GetCurvePoints(0, ref data.graphX, ref data.graphY);
                dataGridView.Rows[runningIndex].Cells["colMeasured"].Value = Math.Round(data.graphY.Max(), 1);
            }


            // Blank measured cells get a blank verdict instead of Fail.
            for (int i = 0; i < 2; i++)
            {
                if (dataGridView.Rows[i].Cells["colMeasured"].Value == null)
                {
                    dataGridView.Rows[i].Cells["colError"].Value = "";
                    continue;
                }

                if (String.IsNullOrEmpty(dataGridView.Rows[i].Cells["colMeasured"].Value.ToString()))
                {
                    dataGridView.Rows[i].Cells["colError"].Value = "";
                    continue;
                }

                double numberChar = Convert.ToDouble(dataGridView.Rows[i].Cells["colMeasured"].Value);
                int thresholdPressure = 0;
                if (i == 1)
                {
                    thresholdPressure = 300;
                }
                else
                {
                    thresholdPressure = 150;
                }
                // Pass when measured does not exceed the limit: row 0 with 150.0 passes, row 1
                // with 301.2 fails and is shown in red.
                bFlag = numberChar > thresholdPressure ? false : true;

                dataGridView.Rows[i].Cells["colError"].Value = bFlag ? "Pass" : "Fail";

                if (!bFlag)
                {
                    dataGridView.Rows[i].Cells["colError"].Style.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    dataGridView.Rows[i].Cells["colError"].Style.ForeColor = System.Drawing.SystemColors.ControlText;
                }
            }
        }

        private void LoadGraph()
        {
            TableData data = tableData[dataGridView.CurrentRow.Index];
            if (TableSelected != null)
            {
                TableSelected(data.graphX, data.graphY);
            }
        }

        private bool SaveGraphResult()
        {
            // A negative count means no curve; the row keeps its previous points.
            int iPoints = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if (iPoints < 0)
            {
                return false;
            }

            TableData data = tableData[runningIndex];
            // Arrays are replaced only when missing or shorter than the point count, otherwise
            // reused.
            if (data.graphX == null || data.graphX.Length < iPoints)
            {
                data.graphX = new double[iPoints];
            }

            if (data.graphY == null || data.graphY.Length < iPoints)
            {
                data.graphY = new double[iPoints];
            }

            AssistantGraphForm.Instance.GetCurvePoints(0, ref data.graphX, ref data.graphY);

            return true;
        }

        /// <summary>
        /// 血压仪测试状态回调
        /// </summary>
        /// <param name="status">状态</param>
        /// <param name="peakPressure">收缩压</param>
        /// <param name="inflatableTime">充气时间</param>
        /// <param name="deflationTime">放气时间</param>
        /// <param name="totalTime">耗时</param>
        private void BPTestHandler(PelbeNor.BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            if (this.InvokeRequired)
            {
                // Device callbacks can arrive off the UI thread; the handler re-posts itself so
                // grid cells are only touched on the UI thread.
                this.BeginInvoke(new PelbeNor.BPTestCallback(this.BPTestHandler), new object[] { status, peakPressure, inflatableTime, deflationTime, totalTime });
                return;
            }
            // Other statuses are ignored; only Finish carries the final peak pressure.
            if (status == PelbeNor.BPAStatus.Finish)
            {
                this.dataGridView.Rows[runningIndex].Cells["colMeasured"].Value = Math.Round(peakPressure, 1);
                CalculateError();
            }
        }

        private void onLoad(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
        }

        private void onDisplayCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // if we edit the measured result, we should recalculate the error
            if (e.ColumnIndex == 3)
            {
                CalculateError();
            }
        }

        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 3)   // the measured result column
            {
                // An empty entry is allowed, and CalculateError treats it as "no result".
                if (e.FormattedValue.ToString() == "")
                {
                    return;
                }

                double temp;
                if (!Double.TryParse(e.FormattedValue.ToString(), out temp))
                {
                    // Cancelling keeps the edit open until the text parses as a number.
                    e.Cancel = true;
                }
            }

        }

        private void onTestModeCheckedChange(object sender, EventArgs e)
        {
            // adjust the test mode
            if (radioBtnBP.Checked)
            {
                // Both buttons share this handler, so it fires for the button being unchecked and
                // the one being checked; both calls settle on the checked one.
                testMode = TestMode.BP;
            }
            else if (radioBtnSP.Checked)
            {
                testMode = TestMode.SP;
            }

            // enable or disable the envelope setting
            numEnvelopSystolic.Enabled = radioBtnBP.Checked;
            // Envelope shifts are editable only in BP mode.
            numEnvelopDiastolic.Enabled = radioBtnBP.Checked;
        }

        private void onDataGridViewSelectionChanged(object sender, EventArgs e)
        {
            if (running)   // the tests is running
            {
                return;
            }
        }

        private void onAbortDetermination(object sender, EventArgs e)
        {
            // Example with threshold 5: pressure 0 keeps waiting, 80 clears justStart, a later
            // reading of 4 raises TestCompleted.
            if (justStart && (MainForm.Instance.Pressure > threshold))
            {
                justStart = false;
            }

            // Once armed, the event is raised on each tick while pressure stays below threshold,
            // until StopTest stops the timer.
            if (!justStart && (MainForm.Instance.Pressure < threshold))
            {
                this.TestCompleted(this, null);
            }
        }

    }
}
