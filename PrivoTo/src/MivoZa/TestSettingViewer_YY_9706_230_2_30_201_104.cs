/*
 * Drives a WinForms inflation-time test with two modes, normal and single (selected by radio
 * buttons), each with four result rows and, per result row, an editable play-zone list of test
 * points with systolic, diastolic and shift values. Selecting a mode or result row swaps in-memory
 * lists into and out of the two grids: tableData keeps one list per mode, and playZoneData keeps
 * eight lists indexed by GetPlayZoneTableIndex. StartTest starts a timer whose two tick handlers
 * time how long pressure stays above a threshold and decide when the run ends; CalculateResult
 * then writes Pass or Fail. StopTest saves the graph, results and play zone. SaveTestResult and
 * LoadTestResult write and read these lists as XML, and selection handlers save and show a graph
 * curve per play-zone row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PelbeNor;
using PrivoTo;

namespace MivoZa
{
    public partial class TestSettingViewer_YY_9706_230_2_30_201_104 : UserControl, ITestSettingViewer
    {
        #region TestResult
        /// <summary>
        /// One list per mode (index 0 normal, 1 single). Each entry holds one result row's grid
        /// columns 1-4 as colValue[0..3].
        /// </summary>
        private List<List<TableData>> tableData = new List<List<TableData>>();
        #endregion
        #region TestPoint
        /// <summary>
        /// Raised by LoadGraph with the stored curve of the selected play-zone row; both arrays may
        /// be null if no curve was saved for it.
        /// </summary>
        public delegate void TableSelectedHandler(double[] x, double[] y);
        /// <summary>
        /// Raised from the timer tick handlers when a run ends by time limit, over-pressure or
        /// pressure loss, just before CalculateResult writes the verdict.
        /// </summary>
        public EventHandler TestCompleted;
        public TableSelectedHandler TableSelected;
        private BPTestCallback bloodPressureCb;
        /// <summary>
        /// Eight lists, one per mode and result row: index = result row for normal mode, 4 + result
        /// row for single mode. Each entry is one play-zone grid row plus its curve and check flag.
        /// </summary>
        private List<List<TableData>> playZoneData = new List<List<TableData>>();
        private Multimedia.Timer timer = new Multimedia.Timer();
        /// <summary>
        /// Set by StartTest. While it is true, inflation timing waits for the pressure to first
        /// reach threshold.
        /// </summary>
        private bool firstStart = true;
        //Max Pressure
        private static int[] maxPressureLimit = { 150, 300 };
        //Sytolic(Neonatal, Adult)
        private static int[] sys = { 70, 120 };
        //Dyastolic(Neonatal, Adult)
        private static int[] dia = { 40, 80 };
        //Shift
        private static int shiftDefault = 0;
        //HeartRate(Neonatal, Adult)
        private static int[] hr = { 140, 60 };
        //PulseVolume(Neonatal, Adult)
        private static double[] pulseVol = { 0.6, 1.1 };

        /// <summary>
        /// Number of stored values per result row: grid columns 1 to 4 (name, inflation limit,
        /// measured time, verdict).
        /// </summary>
        private const int RESULT_VERDIC = 4;

        /// <summary>
        /// Two modes times four result rows gives the eight play-zone lists.
        /// </summary>
        private const int TABLE_COUNT = 2;
        private const int ROW_COUNT = 4;
        /// <summary>
        /// DATA_BEGIN and DATA_END bound the copied result-grid columns as [1, 5), which skips the
        /// indicator column 0.
        /// </summary>
        private const int DATA_BEGIN = 1;
        private const int DATA_END = 5;
        /// <summary>
        /// onEndEditCell uses this as its person index. Because it is not 0, the range check runs
        /// for every edit in columns 1 to 5.
        /// </summary>
        private const int NEONATAL_INDEX_MAX = 1;
        /// <summary>
        /// These values are stored in the radio buttons' Tag and become currentTableIndex, the
        /// index into tableData.
        /// </summary>
        private const int NORMAL_MODE = 0;
        private const int SINGAL_MODE = 1;
        /// <summary>
        /// These column positions index the play-zone grid and colValue. They are also reused as
        /// indexes 0 to 3 into result-row colValue: name, limit, measured and verdict.
        /// </summary>
        private const int TEST_NAME = 0;
        private const int CONDITION = 1;
        private const int SYSTOLIC_POSITION = 2;
        private const int DIASTOLIC_POSITION = 3;
        private const int SYSTOLIC_SHIFT_POSITION = 4;
        private const int DIASTOLIC_SHIFT_POSITION = 5;
        private const int OBSERVED_RESULT = 6;
        /// <summary>
        /// Matches the seven play-zone grid columns, so each stored row has one value per column.
        /// </summary>
        private const int PLAY_ZONE_COL_LEN = 7;

        /// <summary>
        /// Seconds counted since pressure first reached threshold, gaining Period/1000 per tick
        /// (0.01 with Period 10).
        /// </summary>
        private double outputInflateCounter;
        /// <summary>
        /// Seconds spent below threshold after inflation started. It is reset to 0 whenever the
        /// pressure rises above threshold again, and subtracted from outputInflateCounter for the
        /// result.
        /// </summary>
        private double abortCounter;
        /// <summary>
        /// Set when pressure exceeds maxPressureLimit. CalculateResult then gives Fail regardless
        /// of time.
        /// </summary>
        private bool overMaxPressure;
        /// <summary>
        /// Both this and threshold are assigned only as a side effect of reading IsAdult: 90 s and
        /// 5 for rows 0-1, 180 s and 15 for rows 2-3.
        /// </summary>
        private int inflateTimeLimit;
        private int threshold;
        /// <summary>
        /// Mode now shown in the grids. previousTableIndex is the mode the grids were last
        /// synchronised to. EndEdit compares the two to tell a mode switch from an ordinary edit.
        /// </summary>
        private int currentTableIndex;
        private int previousTableIndex;
        /// <summary>
        /// Result row and play-zone row whose curve is saved when the selection moves away from
        /// them.
        /// </summary>
        private int preResultRowIndex;
        private int prePlayZoneRowIndex;
        /// <summary>
        /// Result row the running test writes into. It is set by StartTest and also by each read of
        /// IsAdult.
        /// </summary>
        private int runningRowIndex;
        /// <summary>
        /// While true, selection changes do not reload the play zone or its graph, so the live
        /// curve is not replaced mid-run.
        /// </summary>
        private bool running;
        #endregion

        #region Property
        /// <summary>
        /// Exposes the delegate built in the constructor, which forwards to BPTestHandler.
        /// </summary>
        public BPTestCallback BloodPressureCallback
        {
            get { return bloodPressureCb; }
        }
        /// <summary>
        /// Besides answering the question, this getter updates runningRowIndex, threshold and
        /// inflateTimeLimit from the selected result row. Every caller (Systolic, HeartRate, the
        /// abort tick handler) therefore also changes the test limits.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                // With no selected row, returns false and leaves threshold and inflateTimeLimit
                // unchanged.
                if (dataGridView.SelectedRows.Count == 0)
                {
                    return false;
                }
                runningRowIndex = dataGridView.SelectedRows[0].Index;
                // Rows 0-1 are the neonatal rows (limit text ≤ 90) and rows 2-3 the other modes (≤
                // 180). For example, row 3 gives threshold 15 and limit 180 and returns true.
                if (dataGridView.Rows[runningRowIndex].Index > 1)
                {
                    threshold = 15;
                    inflateTimeLimit = 180;
                    return true;
                }
                threshold = 5;
                inflateTimeLimit = 90;
                return false;
            }
        }
        /// <summary>
        /// Reads the systolic value of the selected play-zone row from the stored list rather than
        /// the grid. Blank gives -1. Without a current cell in both grids, it falls back to the
        /// neonatal or adult default chosen through IsAdult and the UtilConfig index.
        /// </summary>
        public int Systolic
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    // Picks the list for the current mode and result row. For example, single mode
                    // and result row 2 give list 6.
                    int tableIndex = GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell.RowIndex);
                    List<TableData> currentPlayZone = this.playZoneData[tableIndex];
                    if(currentPlayZone.Count != 0)
                    {
                        // The loop only matches i to the grid's current row. If that row is past
                        // the end of the list, no value is found and the default is used.
                        for (int i = 0; i < currentPlayZone.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (currentPlayZone[i].colValue[SYSTOLIC_POSITION] == null ||
                                    (currentPlayZone[i].colValue[SYSTOLIC_POSITION]).ToString() == "")
                                {
                                    return -1;
                                }
                                // Int32.Parse throws if the stored text is not an integer.
                                // onCellValidating only lets integers or blanks into columns 2-5.
                                return Int32.Parse((currentPlayZone[i].colValue[SYSTOLIC_POSITION].ToString()));
                            }
                        }
                    }
                }
                if(!IsAdult)
                {
                    return sys[UtilConfig.AssistantNenotal];
                }
                return sys[UtilConfig.AssistantAdult];
            }
        }
        /// <summary>
        /// Same lookup as Systolic, for the diastolic column.
        /// </summary>
        public int Diastolic
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    int tableIndex = GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell.RowIndex);
                    List<TableData> currentPlayZone = this.playZoneData[tableIndex];
                    if (currentPlayZone.Count != 0)
                    {
                        for (int i = 0; i < currentPlayZone.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (currentPlayZone[i].colValue[DIASTOLIC_POSITION] == null ||
                                    (currentPlayZone[i].colValue[DIASTOLIC_POSITION]).ToString() == "")
                                {
                                    return -1;
                                }
                                return Int32.Parse((currentPlayZone[i].colValue[DIASTOLIC_POSITION]).ToString());
                            }
                        }
                    }
                }
                if (!IsAdult)
                {
                    return dia[UtilConfig.AssistantNenotal];
                }
                return dia[UtilConfig.AssistantAdult];
            }
        }
        /// <summary>
        /// Heart rate and pulse volume come only from the per-person defaults, picked through
        /// IsAdult with its side effects.
        /// </summary>
        public int HeartRate
        {
            get
            {
                if(!IsAdult)
                {
                    return hr[UtilConfig.AssistantNenotal];
                }
                return hr[UtilConfig.AssistantAdult];
            }
        }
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
        /// <summary>
        /// Same lookup for the systolic shift column, but with no cell selected it falls back to
        /// shiftDefault (0) rather than a per-person value.
        /// </summary>
        public int SystolicShift
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    int tableIndex = GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell.RowIndex);
                    List<TableData> currentPlayZone = this.playZoneData[tableIndex];
                    if (currentPlayZone.Count != 0)
                    {
                        for (int i = 0; i < currentPlayZone.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (currentPlayZone[i].colValue[SYSTOLIC_SHIFT_POSITION] == null ||
                                    (currentPlayZone[i].colValue[SYSTOLIC_SHIFT_POSITION]).ToString() == "")
                                {
                                    return -1;
                                }
                                return Int32.Parse((currentPlayZone[i].colValue[SYSTOLIC_SHIFT_POSITION]).ToString());
                            }
                        }
                    }
                }
                return shiftDefault;
            }
        }

        /// <summary>
        /// Diastolic shift counterpart of SystolicShift.
        /// </summary>
        public int DiastolicShift
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    int tableIndex = GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell.RowIndex);
                    List<TableData> currentPlayZone = this.playZoneData[tableIndex];
                    if (currentPlayZone.Count != 0)
                    {
                        for (int i = 0; i < currentPlayZone.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (currentPlayZone[i].colValue[DIASTOLIC_SHIFT_POSITION] == null ||
                                    (currentPlayZone[i].colValue[DIASTOLIC_SHIFT_POSITION]).ToString() == "")
                                {
                                    return -1;
                                }
                                return Int32.Parse((currentPlayZone[i].colValue[DIASTOLIC_SHIFT_POSITION]).ToString());
                            }
                        }
                    }
                }
                return shiftDefault;
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Builds the grids and seeds both storage sets. Then it sets up the timer.
        /// </summary>
        public TestSettingViewer_YY_9706_230_2_30_201_104()
        {
            InitializeComponent();
            this.bloodPressureCb = new BPTestCallback(BPTestHandler);
            //Initial TestResult table
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // Fixed four result rows in the order the rest of the code depends on. Rows 0-1 use
            // the 90 s limit and rows 2-3 the 180 s limit; even rows (≤5) use the 5 s abort limit
            // and odd rows (≤30) use 30 s.
            dataGridView.Rows.Add("", "新生儿模式（自测模式 (≤5))", "≤ 90");
            dataGridView.Rows.Add("", "新生儿模式（长期自动模式 (≤30))", "≤ 90");
            dataGridView.Rows.Add("", "其他任意模式（自测模式 (≤5))", "≤ 180");
            dataGridView.Rows.Add("", "其他任意模式（长期自动模式 (≤30))", "≤ 180");
            // Makes row 0 current so the first play-zone lookups and IsAdult have a row to use.
            dataGridView.CurrentCell = dataGridView[1, 0];
            // onRadioBtnCheckedChange reads these tags to set currentTableIndex.
            btnNormalMode.Tag = NORMAL_MODE;
            btnSingleMode.Tag = SINGAL_MODE;
            // Both mode lists are filled from the same initial grid, so the modes start with
            // identical result rows.
            if(tableData.Count == 0)
            {
                for (int j = 0; j < TABLE_COUNT; j++)
                {
                    this.tableData.Add(new List<TableData>());
                }
                SaveValuesTable(NORMAL_MODE);
                SaveValuesTable(SINGAL_MODE);
            }
            //Initial PlayZone table
            dataGridViewPlayZone[SYSTOLIC_POSITION, 0].Value = sys[0];
            // Row 0 of the play-zone grid (the new-entry row when the grid is empty) gets the
            // neonatal defaults 70/40 and zero shifts.
            dataGridViewPlayZone[DIASTOLIC_POSITION, 0].Value = dia[0];
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            dataGridViewPlayZone.AllowUserToResizeRows = true;
            dataGridViewPlayZone.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            // Creates the eight play-zone lists. InitPlayZoneTable then gives each one a default
            // row.
            if(this.playZoneData.Count == 0)
            {
                for (int i = 0; i < TABLE_COUNT * ROW_COUNT; i++)
                {
                    this.playZoneData.Add(new List<TableData>());
                }
                InitPlayZoneTable();
            }
            //Initial timer
            this.timer.Resolution = 100;
            // Each tick adds Period/1000 to the counters, so Period 10 advances them by 0.01 per
            // tick.
            this.timer.Period = 10;
            // Handlers run in subscription order: the inflation counter first, then the abort
            // check.
            this.timer.Tick += new EventHandler(onOutputInflateTimer);
            this.timer.Tick += new EventHandler(onAbortDetermination);
            // Names the free-text columns (test name, condition, observed result) for
            // SetEditTextBox. The numeric columns keep the normal grid editing and validation.
            var columnEditIndexs = new int[] { TEST_NAME, CONDITION, OBSERVED_RESULT };
            dataGridViewPlayZone.SetEditTextBox(columnEditIndexs, columnEditIndexs.Length);
            this.MouseWheel += new MouseEventHandler(onMouseWheel);
        }

        /// <summary>
        /// Marks the running result row with "*". Passing false clears the marker from every row,
        /// not just the running one.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if (running == false)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells["colIndicate"].Value = "";
                }
                return;
            }           
            dataGridView.Rows[runningRowIndex].Cells["colIndicate"].Value = "*";
        }

        /// <summary>
        /// May be called from the timer's thread. In that case it re-posts itself to the UI thread
        /// with BeginInvoke and returns before that call runs.
        /// </summary>
        public void EnableButton(bool enable)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableButton), new object[] { enable });
                return;
            }
            btnNormalMode.Enabled = enable;
            btnSingleMode.Enabled = enable;
            dataGridView.Enabled = enable;
            dataGridViewPlayZone.Enabled = enable;
        }

        /// <summary>
        /// Blanks only the running row's measured time and verdict. The stored tableData is
        /// unchanged until the next SaveValuesTable.
        /// </summary>
        public void ClearResult()
        {
            dataGridView.Rows[runningRowIndex].Cells["colMeasured"].Value = "";
            dataGridView.Rows[runningRowIndex].Cells["colError"].Value = "";
        }

        /// <summary>
        /// Shows the stored curve for the current result row and play-zone row.
        /// </summary>
        public void ItemBeSelected()
        {
            if (dataGridView.CurrentCell != null)
            {
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
        }

        /// <summary>
        /// Resets the run state before starting the timer, so the first tick sees zero counters and
        /// waits for the pressure threshold. Requires a selected result row and a current play-zone
        /// cell.
        /// </summary>
        public void StartTest()
        {
            this.overMaxPressure = false;
            this.firstStart = true;
            this.outputInflateCounter = 0;
            this.abortCounter = 0;
            this.runningRowIndex = dataGridView.SelectedRows[0].Index;
            this.running = true;
            this.timer.Start();
            int playZoneIndex = GetPlayZoneTableIndex(currentTableIndex, runningRowIndex);
            // Clears the check flag on every row of this play-zone list and sets it on the row
            // being run. LoadPlayZoneTable uses that flag to reselect the row later.
            ResetPlayZoneChoosen(playZoneIndex);
            this.playZoneData[playZoneIndex][dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }

        /// <summary>
        /// Stops timing first, then saves the run's curve into the current play-zone row and copies
        /// both grids back into the lists for the current mode.
        /// </summary>
        public void StopTest()
        {
            this.running = false;
            this.timer.Stop();
            SaveGraphResult(currentTableIndex, dataGridView.CurrentCell.RowIndex, dataGridViewPlayZone.CurrentCell.RowIndex);
            SaveValuesTable(currentTableIndex);
            SavePlayZoneTable(currentTableIndex);
        }

        /// <summary>
        /// Writes the column headers (without the indicator column), the mode settings and both
        /// result tables. When playZoneSave is true it also writes all eight play-zone lists. It
        /// always returns true.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement testResult = controller.CreateTestResultNode(xmlDoc);
            XmlElement testResultName = xmlDoc.CreateElement("TestResult");
            testResult.AppendChild(testResultName);

            //Columns
            XmlElement columns = xmlDoc.CreateElement("Columns");
            // Starts at 1 to skip the unnamed indicator column.
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement column = xmlDoc.CreateElement("Column");
                column.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                columns.AppendChild(column);
            }
            testResultName.AppendChild(columns);

            //Settings
            Dictionary<string, string> settings = new Dictionary<string, string> {
                    {
                        "NormalMode", btnNormalMode.Checked.ToString()
                    },
                    {
                        "SingleMode", btnSingleMode.Checked.ToString()
                    }
                };
            testResultName.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            //Results
            string[] modeNames = { "Normal Mode", "Single Mode" };
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                XmlElement nodeList = xmlDoc.CreateElement("Results");
                nodeList.SetAttribute("name", modeNames[i]);
                for (int j = 0; j < ROW_COUNT; j++)
                {
                    XmlElement nodeItem = xmlDoc.CreateElement("Result");
                    // Result colValue holds grid columns 1-4, so index 1 is the limit text, 2 the
                    // measured time and 3 the verdict. The attribute names follow that content,
                    // not the constant names.
                    nodeItem.SetAttribute("name", this.tableData[i][j].colValue[TEST_NAME].ToString());
                    nodeItem.SetAttribute("inflatedTime", this.tableData[i][j].colValue[CONDITION] == null ? "" : this.tableData[i][j].colValue[CONDITION].ToString());
                    nodeItem.SetAttribute("measured", this.tableData[i][j].colValue[SYSTOLIC_POSITION] == null ? "" : this.tableData[i][j].colValue[SYSTOLIC_POSITION].ToString());
                    nodeItem.SetAttribute("verdict", this.tableData[i][j].colValue[DIASTOLIC_POSITION] == null ? "" : this.tableData[i][j].colValue[DIASTOLIC_POSITION].ToString());
                    nodeList.AppendChild(nodeItem);
                }
                testResultName.AppendChild(nodeList);
            }

            //PlayZone test point result
            if (playZoneSave)
            {
                string nodeName = "Play Zone ";
                // List names join the mode with the list index. For example, list 5 becomes "Play
                // Zone Single Mode5", since 5/4 = 1. LoadTestResult rebuilds the same names.
                for (int tablesIndex = 0; tablesIndex < 8; tablesIndex++)
                {
                    XmlElement nodeList = xmlDoc.CreateElement("Results");
                    nodeList.SetAttribute("name", nodeName + modeNames[tablesIndex / 4] + tablesIndex.ToString());
                    for (int rowIndex = 0; rowIndex < this.playZoneData[tablesIndex].Count; rowIndex++)
                    {
                        TableData rowData = this.playZoneData[tablesIndex][rowIndex];
                        XmlElement nodeItem = xmlDoc.CreateElement("Result");
                        nodeItem.SetAttribute("check", rowData.check.ToString());
                        nodeItem.SetAttribute("testName", rowData.colValue[TEST_NAME] == null ? "" : rowData.colValue[TEST_NAME].ToString());
                        nodeItem.SetAttribute("condition", rowData.colValue[CONDITION] == null ? "" : rowData.colValue[CONDITION].ToString());
                        nodeItem.SetAttribute("systolic", rowData.colValue[SYSTOLIC_POSITION] == null ? "" : rowData.colValue[SYSTOLIC_POSITION].ToString());
                        nodeItem.SetAttribute("diastolic", rowData.colValue[DIASTOLIC_POSITION] == null ? "" : rowData.colValue[DIASTOLIC_POSITION].ToString());
                        nodeItem.SetAttribute("systolicShift", rowData.colValue[SYSTOLIC_SHIFT_POSITION] == null ? "" : rowData.colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                        nodeItem.SetAttribute("diastolicShift", rowData.colValue[DIASTOLIC_SHIFT_POSITION] == null ? "" : rowData.colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                        nodeItem.SetAttribute("observedResult", rowData.colValue[OBSERVED_RESULT] == null ? "" : rowData.colValue[OBSERVED_RESULT].ToString());
                        nodeList.AppendChild(nodeItem);
                    }
                    testResultName.AppendChild(nodeList);
                }
            }

            xmlRoot.AppendChild(testResult);

            return true;
        }

        /// <summary>
        /// Restores the radio buttons first, then both result tables and all play-zone lists, and
        /// shows the tables of the checked mode. Unparsable setting text is ignored. A missing or
        /// unparsable check attribute makes bool.Parse throw.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            //Settings Loading
            XmlNode node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"NormalMode\"]");
            if (node != null)
            {
                try { this.btnNormalMode.Checked = bool.Parse(node.InnerText); } catch (Exception) { }
            }
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"SingleMode\"]");
            if (node != null)
            {
                try { this.btnSingleMode.Checked = bool.Parse(node.InnerText); } catch (Exception) { }
            }
            // Entry order matters: ElementAt(0) is normal mode and ElementAt(1) is single mode,
            // matching the tableData indexes.
            Dictionary<string, string> modeInfos = new Dictionary<string, string>(){
                { "Normal Mode", btnNormalMode.Checked.ToString() },
                { "Single Mode", btnSingleMode.Checked.ToString() }
            };

            //TestResult Table Loading
            XmlNodeList xmlNodeList;
            // Clearing with events unhooked keeps the selection handlers from saving curves or
            // reloading the play zone for rows that are being removed.
            EnableEvents(false);
            dataGridView.Rows.Clear();
            EnableEvents(true);
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                string xpath = "./TestResult/Results[@name=\"{0}\"]/Result";
                KeyValuePair<string, string> keyValuePair = modeInfos.ElementAt(i);
                xpath = string.Format(xpath, keyValuePair.Key);
                xmlNodeList = xmlRoot.SelectNodes(xpath);
                if (xmlNodeList == null)
                {
                    return true;
                }
                var index = 0;
                foreach (XmlElement item in xmlNodeList)
                {
                    // Grows the stored list when the file has more rows than memory. Rows beyond
                    // those in the file keep their old values.
                    if (this.tableData[i].Count <= index)
                    {
                        this.tableData[i].Add(new TableData(RESULT_VERDIC));
                    }
                    this.tableData[i][index].colValue[TEST_NAME] = item.GetAttribute("name");
                    this.tableData[i][index].colValue[CONDITION] = item.GetAttribute("inflatedTime");
                    this.tableData[i][index].colValue[SYSTOLIC_POSITION] = item.GetAttribute("measured");
                    this.tableData[i][index].colValue[DIASTOLIC_POSITION] = item.GetAttribute("verdict");
                    index++;
                }
                keyValuePair = modeInfos.ElementAt(i);
                // The values come from bool.ToString, so they always parse. Only the checked mode
                // is drawn into the grid and becomes previousTableIndex.
                if (bool.Parse(keyValuePair.Value))
                {
                    LoadValuesTable(i);
                    previousTableIndex = i;
                }
            }

            //PlayZone Test point Loading
            string nodeName = "Play Zone ";
            // The keys match SaveTestResult's names: lists 0-3 under normal mode and lists 4-7
            // under single mode. Only the first two values are read below, as the normal and
            // single checked states.
            Dictionary<string, string> names = new Dictionary<string, string> {
                { nodeName + modeInfos.ElementAt(0).Key + "0", btnNormalMode.Checked.ToString() },
                { nodeName + modeInfos.ElementAt(0).Key + "1", btnSingleMode.Checked.ToString() },
                { nodeName + modeInfos.ElementAt(0).Key + "2", btnSingleMode.Checked.ToString() },
                { nodeName + modeInfos.ElementAt(0).Key + "3", btnSingleMode.Checked.ToString() },
                { nodeName + modeInfos.ElementAt(1).Key + "4", btnSingleMode.Checked.ToString() },
                { nodeName + modeInfos.ElementAt(1).Key + "5", btnSingleMode.Checked.ToString() },
                { nodeName + modeInfos.ElementAt(1).Key + "6", btnSingleMode.Checked.ToString() },
                { nodeName + modeInfos.ElementAt(1).Key + "7", btnSingleMode.Checked.ToString() },
            };
            int showTableIndex = 0;
            for (int tablesIndex = 0; tablesIndex < 8; tablesIndex++)
            {
                string xpath = "./TestResult/Results[@name=\"{0}\"]/Result";
                KeyValuePair<string, string> keyValuePair = names.ElementAt(tablesIndex);
                xpath = string.Format(xpath, keyValuePair.Key);
                xmlNodeList = xmlRoot.SelectNodes(xpath);
                if (xmlNodeList == null)
                {
                    return true;
                }

                int rowIndex = 0;
                foreach (XmlElement item in xmlNodeList)
                {
                    List<TableData> currentTableData = this.playZoneData[tablesIndex];
                    if (currentTableData.Count <= rowIndex)
                    {
                        currentTableData.Add(new TableData(PLAY_ZONE_COL_LEN));
                    }
                    TableData rowData = currentTableData[rowIndex];
                    rowData.check = bool.Parse(item.GetAttribute("check"));
                    rowData.colValue[TEST_NAME] = item.GetAttribute("testName");
                    rowData.colValue[CONDITION] = item.GetAttribute("condition");
                    rowData.colValue[SYSTOLIC_POSITION] = item.GetAttribute("systolic");
                    rowData.colValue[DIASTOLIC_POSITION] = item.GetAttribute("diastolic");
                    rowData.colValue[SYSTOLIC_SHIFT_POSITION] = item.GetAttribute("systolicShift");
                    rowData.colValue[DIASTOLIC_SHIFT_POSITION] = item.GetAttribute("diastolicShift");
                    rowData.colValue[OBSERVED_RESULT] = item.GetAttribute("observedResult");
                    rowIndex++;
                }
                // tablesIndex/4 is 0 or 1, so this reads the normal-mode or single-mode checked
                // state. The result is that showTableIndex ends as 1 when single mode is checked
                // and 0 otherwise.
                keyValuePair = names.ElementAt(tablesIndex / 4);
                if (bool.Parse(keyValuePair.Value))
                {
                    showTableIndex = tablesIndex / 4;
                }
            }
            LoadPlayZoneTable(showTableIndex);

            return true;
        }

        /// <summary>
        /// Blanks measured times and verdicts, then saves the shown grid into both mode lists, so
        /// both modes end with the same cleared rows. It then resets the play-zone grid and lists
        /// to a single default row.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }

            for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
            {
                SaveValuesTable(tableIndex);
            }

            // After Rows.Clear the grid still has its new-entry row at index 0, because
            // AllowUserToAddRows stays at its default. The next lines fill that row.
            dataGridViewPlayZone.Rows.Clear();
            dataGridViewPlayZone[SYSTOLIC_POSITION, 0].Value = Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, 0].Value = Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            ClearAllPlayZoneTableData();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Maps mode and result row to a playZoneData index: normal row r gives r, single row r
        /// gives 4 + r. Any other mode value gives 0.
        /// </summary>
        private int GetPlayZoneTableIndex(int resultIndex, int resultCol)
        {
            if (resultIndex == NORMAL_MODE)
            {
                return resultCol;
            }
            else if (resultIndex == SINGAL_MODE)
            {
                return ROW_COUNT + resultCol;
            }
            return 0;
        }

        /// <summary>
        /// Returns the first row whose check flag is set, or 0 when none is.
        /// </summary>
        private int GetPlayZoneTableChoosenIndex(int tableIndex)
        {
            var playZone = this.playZoneData[tableIndex];
            for (int rowIndex = 0; rowIndex < playZone.Count; rowIndex++)
            {
                if (playZone[rowIndex].check)
                {
                    return rowIndex;
                }
            }
            return 0;
        }

        private void ResetPlayZoneChoosen(int tableIndex)
        {
            var playZone = this.playZoneData[tableIndex];
            foreach (var row in playZone)
            {
                row.check = false;
            }
        }

        /// <summary>
        /// Resets the curves shown in the graph form, if it exists. Then it replaces every
        /// play-zone list with one row of neonatal defaults (70/40, shifts 0), dropping all stored
        /// curves.
        /// </summary>
        private void ClearAllPlayZoneTableData()
        {
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ResetAllCurve();
            }
            for (int rowIndex = 0; rowIndex < playZoneData.Count; rowIndex++)
            {
                playZoneData[rowIndex].Clear();
                playZoneData[rowIndex].Add(new TableData(PLAY_ZONE_COL_LEN));
                playZoneData[rowIndex].Last().colValue[SYSTOLIC_POSITION] = sys[0];
                playZoneData[rowIndex].Last().colValue[DIASTOLIC_POSITION] = dia[0];
                playZoneData[rowIndex].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                playZoneData[rowIndex].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
            }
            GC.Collect();
        }

        /// <summary>
        /// Net time = counter minus time below threshold, rounded to 0.1 s. For example, 95.33 -
        /// 5.01 = 90.32 gives 90.3, which is above the 90 s neonatal limit and so a Fail. Exceeding
        /// the pressure limit also forces Fail.
        /// </summary>
        private void CalculateResult()
        {
            double actualInflationTime = Math.Round((outputInflateCounter - abortCounter) * 10) / 10;
            dataGridView.Rows[runningRowIndex].Cells["colMeasured"].Value = String.Format("{0:0.0}", actualInflationTime);
            if (actualInflationTime > inflateTimeLimit || overMaxPressure)
            {
                dataGridView.Rows[runningRowIndex].Cells["colError"].Style.ForeColor = System.Drawing.Color.Red;
                dataGridView.Rows[runningRowIndex].Cells["colError"].Value = "Fail";
            }
            else
            {
                dataGridView.Rows[runningRowIndex].Cells["colError"].Style.ForeColor = System.Drawing.Color.Black;
                dataGridView.Rows[runningRowIndex].Cells["colError"].Value = "Pass";
            }
            // Copies the verdict into the current mode's list so a mode switch or SaveTestResult
            // keeps it.
            SaveValuesTable(currentTableIndex);
        }
        #endregion

        #region BF Event
        private void BPTestHandler(BPAStatus status, double peakPressure,
            double inflataionTime, double deflationTime, double totalTime)
        {

        }

        #endregion

        #region TestParameter
        /// <summary>
        /// Resizes the mode's list to the grid row count, adding blank rows or removing them from
        /// the end. It then copies grid columns 1-4 into colValue[0..3], storing null cells as "".
        /// </summary>
        private void SaveValuesTable(int index)
        {
            var currentTableData = this.tableData[index];
            while (currentTableData.Count != dataGridView.RowCount)
            {
                if (currentTableData.Count < dataGridView.RowCount)
                {
                    currentTableData.Add(new TableData(RESULT_VERDIC));
                }
                else
                {
                    currentTableData.RemoveAt(currentTableData.Count - 1);
                }
            }
            int colValueIndex = 0;
            for (var row = 0; row < dataGridView.RowCount; row++)
            {
                colValueIndex = 0;
                for (var col = DATA_BEGIN; col < DATA_END; col++)
                {
                    var newValue = dataGridView.Rows[row].Cells[col].Value;
                    if (newValue == null)
                    {
                        currentTableData[row].colValue[colValueIndex] = "";
                    }
                    else
                    {
                        currentTableData[row].colValue[colValueIndex] = newValue;
                    }
                    colValueIndex++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the result grid from a mode's list with events unhooked, so the
        /// SelectionChanged raised by clearing and adding rows does not save curves or reload the
        /// play zone.
        /// </summary>
        private void LoadValuesTable(int index)
        {
            EnableEvents(false);
            dataGridView.Rows.Clear();
            var currentTableData = this.tableData[index];
            while (dataGridView.RowCount != currentTableData.Count)
            {
                dataGridView.Rows.Add();
            }

            int colValueIndex = 0;
            for (var row = 0; row < currentTableData.Count; row++)
            {
                colValueIndex = 0;
                for (var col = DATA_BEGIN; col < DATA_END; col++)
                {
                    dataGridView.Rows[row].Cells[col].Value = currentTableData[row].colValue[colValueIndex];
                    // Column 3 in the loop is the measured time, but the check reads colValue[3],
                    // the verdict. Text containing "Pass" is shown black; anything else, including
                    // blank, is shown red.
                    if (col == 3 && currentTableData[row].colValue[DIASTOLIC_POSITION] != null) //Verdict
                    {
                        if (currentTableData[row].colValue[DIASTOLIC_POSITION].ToString().Contains("Pass"))
                        {
                            dataGridView.Rows[row].Cells["colError"].Style.ForeColor = System.Drawing.Color.Black;
                        }
                        else
                        {
                            dataGridView.Rows[row].Cells["colError"].Style.ForeColor = System.Drawing.Color.Red;
                        }
                    }
                    colValueIndex++;
                }
                // Loaded result rows cannot be edited in the grid.
                dataGridView.Rows[row].ReadOnly = true;
            }
            EnableEvents(true);
        }

        /// <summary>
        /// Copies the play-zone grid into the list for the given mode and the currently selected
        /// result row. RowCount includes the new-entry row, so the list keeps one entry for it as
        /// well. Rows added here start with neonatal defaults before being overwritten from the
        /// grid.
        /// </summary>
        private void SavePlayZoneTable(int tableIndex)
        {
            int currentRowIndex = 0;
            if (dataGridView.CurrentCell != null)
            {
                currentRowIndex = dataGridView.CurrentCell.RowIndex;
            }
            List<TableData> currentPlayZone = this.playZoneData[GetPlayZoneTableIndex(tableIndex, currentRowIndex)];
            while (currentPlayZone.Count != dataGridViewPlayZone.RowCount)
            {
                if (currentPlayZone.Count < dataGridViewPlayZone.RowCount)
                {
                    currentPlayZone.Add(new TableData(PLAY_ZONE_COL_LEN));
                    currentPlayZone.Last().colValue[SYSTOLIC_POSITION] = sys[0];
                    currentPlayZone.Last().colValue[DIASTOLIC_POSITION] = dia[0];
                    currentPlayZone.Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    currentPlayZone.Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
                else
                {
                    currentPlayZone.RemoveAt(currentPlayZone.Count - 1);
                }
            }
            int columnDataIndex = 0;
            for (int row = 0; row < dataGridViewPlayZone.RowCount; row++)
            {
                columnDataIndex = 0;
                // Copies all seven cells by position, storing null as "", so colValue lines up
                // with the grid columns.
                for (int colValueIndex = 0; colValueIndex < currentPlayZone[row].colValue.Count(); colValueIndex++)
                {
                    var newValue = dataGridViewPlayZone.Rows[row].Cells[colValueIndex].Value;
                    if (newValue == null)
                    {
                        currentPlayZone[row].colValue[columnDataIndex] = "";
                    }
                    else
                    {
                        currentPlayZone[row].colValue[columnDataIndex] = newValue;
                    }
                    columnDataIndex++;
                }
            }
        }

        /// <summary>
        /// Redraws the play-zone grid from the list for this mode and the current result row, with
        /// events unhooked. Blank pressure and shift values are filled from the Systolic and
        /// Diastolic properties, or from shiftDefault, and written back into the list. The last
        /// checked row becomes the current cell.
        /// </summary>
        private void LoadPlayZoneTable(int tableIndex)
        {
            EnableEvents(false);
            dataGridViewPlayZone.Rows.Clear();
            int currentRowIndex = 0;
            if (dataGridView.CurrentCell != null)
            {
                currentRowIndex = dataGridView.CurrentCell.RowIndex;
            }
            List<TableData> currentPlayZone = this.playZoneData[GetPlayZoneTableIndex(tableIndex, currentRowIndex)];
            // An empty list leaves the grid with only its new-entry row. The loop below then does
            // nothing.
            if(currentPlayZone.Count != 0)
            {
                while (dataGridViewPlayZone.RowCount != currentPlayZone.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }
            
            int checkRowIndex = 0;
            for (int row = 0; row < currentPlayZone.Count; row++)
            {
                var rowData = currentPlayZone[row];
                if (rowData.check)
                {
                    checkRowIndex = row;
                }
                for (int colValueIndex = 0; colValueIndex < rowData.colValue.Count(); colValueIndex++)
                {
                    if (rowData.colValue[colValueIndex].ToString() == "")
                    {
                        if (colValueIndex == SYSTOLIC_POSITION)
                        {
                            rowData.colValue[colValueIndex] = this.Systolic;
                        }
                        else if (colValueIndex == DIASTOLIC_POSITION)
                        {
                            rowData.colValue[colValueIndex] = this.Diastolic;
                        }
                        else if (colValueIndex == SYSTOLIC_SHIFT_POSITION || colValueIndex == DIASTOLIC_SHIFT_POSITION)
                        {
                            rowData.colValue[colValueIndex] = shiftDefault;
                        }
                    }
                    dataGridViewPlayZone.Rows[row].Cells[colValueIndex].Value = rowData.colValue[colValueIndex];
                }
            }
            // Reselects the row last run (its check flag) and records it as the row whose curve is
            // saved on the next selection change.
            dataGridViewPlayZone.SetCurrentCell(checkRowIndex, 0);
            this.prePlayZoneRowIndex = checkRowIndex;
            // During a run the live curve stays on screen, so no stored curve is loaded.
            if (running == false && dataGridView.CurrentCell != null)
            {
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
            EnableEvents(true);
        }

        /// <summary>
        /// Seeds each empty list with one default row. Lists whose index modulo 4 is 2 or 3 (result
        /// rows 2-3, the non-neonatal rows) get 120/80; the others get 70/40.
        /// </summary>
        private void InitPlayZoneTable()
        {
            for (int rowIndex = 0; rowIndex < playZoneData.Count; rowIndex++)
            {
                if (playZoneData[rowIndex].Count == 0)
                {
                    playZoneData[rowIndex].Add(new TableData(PLAY_ZONE_COL_LEN));
                    int systolicDiastolicIndex = 0;
                    if (rowIndex % 4 == 2 || rowIndex % 4 == 3)
                    {
                        systolicDiastolicIndex = 1;
                    }
                    playZoneData[rowIndex].Last().colValue[SYSTOLIC_POSITION] = sys[systolicDiastolicIndex];
                    playZoneData[rowIndex].Last().colValue[DIASTOLIC_POSITION] = dia[systolicDiastolicIndex];
                    playZoneData[rowIndex].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    playZoneData[rowIndex].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                    LoadPlayZoneTable(rowIndex);
                }
            }
        }

        /// <summary>
        /// Outside a run, commits any pending play-zone edit with its text trimmed, then redraws
        /// the play zone for the newly selected result row.
        /// </summary>
        private void UpadatePlayZoneTable()
        {
            if (running == false)
            {
                if (dataGridViewPlayZone.IsCurrentCellDirty)
                {
                    if (dataGridViewPlayZone.CurrentCell.Value == null)
                    {
                        dataGridViewPlayZone.CurrentCell.Value = null;
                    }
                    else
                    {
                        dataGridViewPlayZone.CurrentCell.Value = dataGridViewPlayZone.CurrentCell.Value.ToString().Trim();
                    }
                    dataGridViewPlayZone.EndEdit();
                }
                LoadPlayZoneTable(currentTableIndex);
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Returns false and a value of 0 for null or non-numeric input.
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

        /// <summary>
        /// On a mode switch, commits pending edits in both grids with trimmed text and marks the
        /// grids as synchronised to the new mode. Otherwise it saves the play-zone grid into its
        /// list, so ordinary edits are stored at once.
        /// </summary>
        private void EndEdit()
        {
            if (previousTableIndex != currentTableIndex)
            {
                if (dataGridView.IsCurrentCellDirty)
                {
                    if (dataGridView.CurrentCell.Value == null)
                    {
                        dataGridView.CurrentCell.Value = null;
                    }
                    else
                    {
                        dataGridView.CurrentCell.Value = dataGridView.CurrentCell.Value.ToString().Trim();
                    }
                    dataGridView.EndEdit();
                }
                if (dataGridViewPlayZone.IsCurrentCellDirty)
                {
                    if (dataGridViewPlayZone.CurrentCell.Value == null)
                    {
                        dataGridViewPlayZone.CurrentCell.Value = null;
                    }
                    else
                    {
                        dataGridViewPlayZone.CurrentCell.Value = dataGridViewPlayZone.CurrentCell.Value.ToString().Trim();
                    }
                    dataGridViewPlayZone.EndEdit();
                }
                previousTableIndex = currentTableIndex;
            }
            else
            {
                SavePlayZoneTable(currentTableIndex);
            }
        }

        /// <summary>
        /// Raises TableSelected with the curve of the current play-zone row. Curves are reset
        /// instead when the list is empty or no play-zone cell is current. Nothing happens when the
        /// current row is beyond the list.
        /// </summary>
        private void LoadGraph(int rowIndex)
        {
            List<TableData> currentPlayZone = this.playZoneData[GetPlayZoneTableIndex(currentTableIndex, rowIndex)];
            if (currentPlayZone.Count <= 0)
            {
                if (AssistantGraphForm.Instance != null)
                {
                    AssistantGraphForm.Instance.ResetAllCurve();
                }
                return;
            }

            if (dataGridViewPlayZone.CurrentCell == null)
            {
                if (AssistantGraphForm.Instance != null)
                {
                    AssistantGraphForm.Instance.ResetAllCurve();
                }
                return;
            }
            if(currentPlayZone.Count <= dataGridViewPlayZone.CurrentCell.RowIndex)
            {
                return;
            }
            var rowData = currentPlayZone[dataGridViewPlayZone.CurrentCell.RowIndex];
            if (this.TableSelected != null)
            {
                this.TableSelected(rowData.graphX, rowData.graphY);
            }
        }

        /// <summary>
        /// Copies curve 0 from the graph form into the stored play-zone row, reusing the arrays
        /// when they are already long enough. Returns false when there is no graph form, the point
        /// count is negative, or the mapped list index is out of range.
        /// </summary>
        private bool SaveGraphResult(int resultTableIndex, int resultRowIndex, int playZoneRowIndex)
        {
            if (AssistantGraphForm.Instance == null)
            {
                return false;
            }
            int count = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if (count < 0)
            {
                return false;
            }
            int plavZoneIndex = GetPlayZoneTableIndex(resultTableIndex, resultRowIndex);
            if (plavZoneIndex >= this.playZoneData.Count)
            {
                return false;
            }
            var rowData = this.playZoneData[plavZoneIndex][playZoneRowIndex];
            if (rowData.graphX == null || rowData.graphX.Length < count)
            {
                rowData.graphX = new double[count];
            }
            if (rowData.graphY == null || rowData.graphY.Length < count)
            {
                rowData.graphY = new double[count];
            }
            AssistantGraphForm.Instance.GetCurvePoints(0, ref rowData.graphX, ref rowData.graphY);
            return true;
        }

        /// <summary>
        /// Each true call adds one more subscription. Callers pair false then true around grid
        /// rebuilds, so the count stays at one per handler. Removing a handler that is not
        /// subscribed does nothing.
        /// </summary>
        private void EnableEvents(bool enable)
        {
            if (enable)
            {
                dataGridView.CellEndEdit += new DataGridViewCellEventHandler(onEndEditCell);                   // EndEdit Normal Mode TableOne data
                this.dataGridView.SelectionChanged += new EventHandler(onDataGridViewSelectionChanged);
                this.dataGridViewPlayZone.RemoveCell += new EventHandler(onRemoveCell);
                this.dataGridViewPlayZone.UserDeletingRow += new DataGridViewRowCancelEventHandler(onPlayZoneUserDeletingRow);
                this.dataGridViewPlayZone.RowsAdded += new DataGridViewRowsAddedEventHandler(onRowsAdded);
                this.dataGridViewPlayZone.EndEditCell += new EventHandler(onEndEditCell);                      // EndEdit PlayZone tableTwo data
                this.dataGridViewPlayZone.CellValidating += new DataGridViewCellValidatingEventHandler(onCellValidating);
                this.dataGridViewPlayZone.SelectionChanged += new EventHandler(onPlayZoneDataGridSelectionChanged);
            }
            else
            {
                dataGridView.CellEndEdit -= new DataGridViewCellEventHandler(onEndEditCell);                   // EndEdit Normal Mode TableOne data
                this.dataGridView.SelectionChanged -= new EventHandler(onDataGridViewSelectionChanged);
                this.dataGridViewPlayZone.RemoveCell -= new EventHandler(onRemoveCell);
                this.dataGridViewPlayZone.UserDeletingRow -= new DataGridViewRowCancelEventHandler(onPlayZoneUserDeletingRow);
                this.dataGridViewPlayZone.RowsAdded -= new DataGridViewRowsAddedEventHandler(onRowsAdded);
                this.dataGridViewPlayZone.EndEditCell -= new EventHandler(onEndEditCell);                      // EndEdit PlayZone tableTwo data
                this.dataGridViewPlayZone.CellValidating -= new DataGridViewCellValidatingEventHandler(onCellValidating);
                this.dataGridViewPlayZone.SelectionChanged -= new EventHandler(onPlayZoneDataGridSelectionChanged);
            }
        }

        private void onMouseWheel(object sender, MouseEventArgs e)
        {
            this.dataGridViewPlayZone.CloseTextBox();
        }

        /// <summary>
        /// Does nothing until the pressure first reaches threshold, then counts every tick,
        /// including ticks below threshold. Those ticks are tracked in abortCounter and subtracted,
        /// so the end-of-run tail is not counted.
        /// </summary>
        private void onOutputInflateTimer(object sender, EventArgs e)
        {
            if (this.firstStart && MainForm.Instance.Pressure < this.threshold)
            {
                return;
            }
            else if (this.firstStart)
            {
                this.firstStart = false;
            }
            outputInflateCounter += (double)this.timer.Period / 1000;
            dataGridView.Rows[runningRowIndex].Cells["colMeasured"].Value = String.Format("{0:0.0}", outputInflateCounter);
            // Ends the run once the net time, rounded as in CalculateResult, passes
            // inflateTimeLimit. For example, 180.06 s net rounds to 180.1, which is above 180 and
            // so a Fail.
            if (Math.Round((outputInflateCounter - abortCounter) * 10) / 10 > inflateTimeLimit)
            {
                this.TestCompleted(this, null);
                CalculateResult();
                return;
            }
        }

        private void onAbortDetermination(object sender, EventArgs e)
        {
            // Even rows (the ≤5 modes) allow 5 s below threshold before ending the run; odd rows
            // (≤30) allow 30 s.
            int abortCountLimit = (dataGridView.Rows[runningRowIndex].Index % 2 == 0) ? 5 : 30;
            // Reading IsAdult here also refreshes threshold and inflateTimeLimit every tick. The
            // max pressure is 150 for neonatal rows and 300 for the others.
            int personIndex = this.IsAdult ? 1 : 0;
            if (MainForm.Instance.Pressure > this.threshold) // 大于指定值时，次数重置为0
            {
                this.abortCounter = 0;
                if (MainForm.Instance.Pressure > maxPressureLimit[personIndex])
                {
                    this.TestCompleted(this, null);
                    this.overMaxPressure = true;
                    CalculateResult();
                }
                return;
            }
            // Before inflation has started, low pressure is the waiting state, not a drop, so it
            // is not counted.
            if (outputInflateCounter == 0)
            {
                return;
            }
            // For example, with a limit of 5 the run ends on the first tick after abortCounter
            // reaches about 5.01, having gained 0.01 per tick.
            if (abortCounter > abortCountLimit)
            {
                this.TestCompleted(this, null);
                CalculateResult();
            }
            else
            {
                abortCounter += (double)this.timer.Period / 1000;
            }
        }

        private delegate void UpdateUIEnable(bool enable);

        /// <summary>
        /// Range-checks edits in play-zone columns 1 to 5 against the row's pressures, shifts and
        /// PulseVolume, then saves or synchronises through EndEdit. Values that fail to parse count
        /// as 0, and zero systolic or diastolic values are passed as -1.
        /// </summary>
        private void onEndEditCell(object sender, EventArgs e)
        {
            double value = 0;
            int columnIndex = dataGridViewPlayZone.GetCurrentColumnIndex();
            int rowIndex = dataGridViewPlayZone.GetCurrentRowIndex();
            if (columnIndex >= 1 && columnIndex <= 5)     // data validation
            {
                int personIndex = NEONATAL_INDEX_MAX;
                double systolic = 0;
                double diastolic = 0;
                double systolicShift = 0;
                double diastolicShift = 0;
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[2].Value, out systolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[3].Value, out diastolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[4].Value, out systolicShift);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[5].Value, out diastolicShift);
                if (personIndex != 0 || dataGridViewPlayZone.GetCurrentColumnIndex() == 3) // Neonatal or Modify Diastolic
                {
                    if (Double.TryParse(dataGridViewPlayZone.CurrentCell.Value.ToString(), out value)) {
                        // Columns 2 and 3 map to pressure indexes 1 and 2 and column 1 to 0;
                        // columns 4 and 5 are passed unchanged.
                        int pressureIndex = dataGridViewPlayZone.GetCurrentColumnIndex();
                        if(pressureIndex < 4) {
                            pressureIndex -= 1;
                        }
                        systolic = systolic == 0 ? -1 : systolic;
                        diastolic = diastolic == 0 ? -1 : diastolic;
                        if (!Utils.CheckAssistantBloodPressure(pressureIndex, 0, systolic, diastolic, PulseVolume, systolicShift, diastolicShift))
                        {
                            // If out of limit
                            this.dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                            dataGridViewPlayZone.CurrentCell.Value = "";
                            this.dataGridViewPlayZone.EndEditCell += onEndEditCell;
                            MessageBox.Show("Out of range");
                        }
                    }
                }
            }
            EndEdit();
        }

        /// <summary>
        /// Fires for both radio buttons. Only the checked one sets the mode. The previous/current
        /// comparison makes the second call do nothing after the first has switched the tables.
        /// </summary>
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked == true)
            {
                this.currentTableIndex = (int)(sender as RadioButton).Tag;
            }

            if (previousTableIndex != currentTableIndex)
            {
                // The old mode's curve is saved before EndEdit updates previousTableIndex. The
                // grids are then reloaded for the new mode.
                SaveGraphResult(previousTableIndex, preResultRowIndex, prePlayZoneRowIndex);
                EndEdit();
                LoadValuesTable(currentTableIndex);
                LoadPlayZoneTable(currentTableIndex);
            }
        }

        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Blank entries pass. LoadPlayZoneTable later fills blank pressure and shift cells
            // with defaults.
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }
            if (sender == this.dataGridViewPlayZone)
            {
                // Rejects non-integer text in the pressure and shift columns, because the
                // Systolic-style getters parse these values with Int32.Parse.
                if (e.ColumnIndex == 2 || e.ColumnIndex == 3 || e.ColumnIndex == 4 || e.ColumnIndex == 5) // should be int
                {
                    int value;
                    if (!int.TryParse(e.FormattedValue.ToString(), out value))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the curve of the row being left before recording the new result row. The play zone
        /// is then redrawn for the new row (skipped during a run).
        /// </summary>
        private void onDataGridViewSelectionChanged(object sender, EventArgs e)
        {
            SaveGraphResult(currentTableIndex, preResultRowIndex, prePlayZoneRowIndex);
            preResultRowIndex = dataGridView.CurrentCell.RowIndex;
            UpadatePlayZoneTable();
        }

        /// <summary>
        /// Outside a run, saves the curve of the play-zone row being left, records the new row, and
        /// shows that row's stored curve.
        /// </summary>
        private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {
            if (running == false && dataGridView.CurrentCell != null)
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    SaveGraphResult(currentTableIndex, preResultRowIndex, prePlayZoneRowIndex);
                    prePlayZoneRowIndex = dataGridViewPlayZone.CurrentCell.RowIndex;
                }
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
        }

        /// <summary>
        /// The stored row leaves with the grid row the user deletes, so the rows after it keep
        /// their curves and marks. onRemoveCell then saves the remaining cells.
        /// </summary>
        private void onPlayZoneUserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            List<TableData> table = playZoneData[GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell == null ? 0 : dataGridView.CurrentCell.RowIndex)];
            if (e.Row.Index < table.Count)
                table.RemoveAt(e.Row.Index);
        }

        /// <summary>
        /// Saves the grid after a cell removal so the list matches what remains visible.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            this.SavePlayZoneTable(currentTableIndex);
        }

        /// <summary>
        /// New play-zone rows start with the current selection's systolic and diastolic values (or
        /// the per-person defaults) and zero shifts.
        /// </summary>
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridViewPlayZone[SYSTOLIC_POSITION, e.RowIndex].Value = Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, e.RowIndex].Value = Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
        }
        #endregion
    }
}
