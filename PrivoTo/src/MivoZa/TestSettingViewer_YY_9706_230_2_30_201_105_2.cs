/*
 * Shows a mode grid with one results row per test mode and an editable play-zone table of test
 * rows with pressure and shift values, kept separately per mode. playZoneData holds one list of
 * rows per mode: LoadPlayZoneTable copies a stored list into the lower grid, and SavePlayZoneTable
 * copies the grid back. Graph curves are saved into the selected row and replayed from it through
 * TableSelected. During a test a timer samples MainForm pressure and times the stretches below the
 * mode's threshold. CalculateResult then writes deflation time, maximum duration and a verdict,
 * and raises TestCompleted. SaveTestResult and LoadTestResult carry both grids through XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Multimedia;

using PrivoTo;
using PelbeNor;

namespace MivoZa
{
    /// <summary>
    /// Implements ITestSettingViewer: callers start and stop tests, read pressures and mode through
    /// the properties, and receive TestCompleted when CalculateResult reaches a verdict.
    /// </summary>
    public class TestSettingViewer_YY_9706_230_2_30_201_105_2 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Number of mode rows and so of stored play-zone tables; the constructor, SaveTestResult
        /// and LoadTestResult loop over it and index the two-entry arrays below with the same
        /// range.
        /// </summary>
        const int TABLE_COUNT = 2;

        /// <summary>
        /// Drives the measurement; both tick handlers subscribed in the constructor run on each
        /// tick, onOutputTimer first.
        /// </summary>
        protected Multimedia.Timer timer = new Multimedia.Timer();

        /// <summary>
        /// Seconds with pressure at or above threshold, in steps of Period/1000. While it stays 0,
        /// onAbortDetermination ignores ticks, so timing starts at the first above-threshold
        /// sample.
        /// </summary>
        protected double outputCounter = 0;
        /// <summary>
        /// Seconds since timing started; becomes maxTime and is compared with maxLimited.
        /// </summary>
        protected double outputTotalTime = 0;
        /// <summary>
        /// Seconds spent below threshold since the last reset by InitCounter or UpdateDeflatedTime.
        /// </summary>
        protected double deflatedCounter = 0;
        /// <summary>
        /// Set only as a side effect of the IsAdult getter, so the timer uses whatever level the
        /// last read of that getter left.
        /// </summary>
        protected int threshold = 0;        // 15 : Adult, 5 : non-Adult
        /// <summary>
        /// Cached by the IsAdult getter; IndicateTest and the result writers pick the mode row from
        /// this cache, not from the grid selection.
        /// </summary>
        protected bool isAdult = false;

        /// <summary>
        /// Whether the previous tick's pressure was at or above threshold.
        /// </summary>
        protected bool bHigh = false;
        /// <summary>
        /// Set on a high-to-low transition and cleared when pressure rises again, which triggers
        /// CalculateResult; StopTest evaluates a drop still pending here.
        /// </summary>
        protected bool bLimit = false;

        /// <summary>
        /// deflatedCounter truncated to one decimal, e.g. 2.57 s gives Math.Floor(25.7)/10 = 2.5.
        /// </summary>
        protected double deflatedTime = 0;
        protected double maxTime = 0;
        /// <summary>
        /// Verdict text: "Fail", "Pass" or empty for an accepted intermediate drop;
        /// UpdateVerdictColor shows "Fail" in red.
        /// </summary>
        protected string error = "";

        /// <summary>
        /// Pressure samples and the matching outputCounter values, appended on each counted tick
        /// and recreated by InitCounter.
        /// </summary>
        protected List<double> pressureList = new List<double>();
        protected List<double> timeList = new List<double>();

        /// <summary>
        /// Raw duration of every drop measured in the current run; UpdateResultText shows the
        /// smallest.
        /// </summary>
        protected List<double> deflatedTimes = new List<double>();

        public EventHandler TestCompleted;

        /// <summary>
        /// Per-mode defaults with two entries each, read by mode index in the properties and by
        /// table index when rows are seeded.
        /// </summary>
        protected static double[] pulseVol = { 0.6, 1.1 };
        protected static int[] systolic = { 70, 120 };
        protected static int[] diastolic = { 40, 80 };
        /// <summary>
        /// Shift value for new rows, and the fallback of EnvelopeSys and EnvelopeDia when no row
        /// applies.
        /// </summary>
        protected static int shiftDefault = 0;

        /// <summary>
        /// Drops shorter than this many seconds make CalculateResult return "Fail".
        /// </summary>
        protected static int deflatedRemainTime = 2; // 当充气/放气时间少于 2S 以后，自动停止算出结果
        /// <summary>
        /// A drop longer than this ends the run as "Pass", and these seconds are taken off
        /// outputTotalTime.
        /// </summary>
        protected static int abortDetermination = 30; // 判断泄气结束的时间
        /// <summary>
        /// Once outputTotalTime exceeds this, onOutputTimer forces a "Fail" result.
        /// </summary>
        protected static int maxLimited = 900; // 测试时间最大限定时间
        /// <summary>
        /// Delegate handed out through BloodPressureCallback, created once in the constructor.
        /// </summary>
        protected PelbeNor.BPTestCallback bloodPressureCb;

        public delegate void TableSelectedHandler(double[] x, double[] y);
        /// <summary>
        /// Raised by LoadGraph with the stored curve arrays of the selected play-zone row.
        /// </summary>
        public TableSelectedHandler TableSelected;

        /// <summary>
        /// One row list per mode, indexed like the mode grid's rows. Each TableData carries
        /// PLAY_ZONE_COL_LEN cell values, a check flag marking the row used by the last run, and
        /// graphX/graphY curve points.
        /// </summary>
        private List<List<TableData>> playZoneData = new List<List<TableData>>();
        /// <summary>
        /// Column positions shared by the play-zone grid and TableData.colValue; they follow the
        /// designer's column order, so both must change together.
        /// </summary>
        protected const int TEST_NAME = 0;
        protected const int CONDITION = 1;
        protected const int SYSTOLIC_POSITION = 2;
        protected const int DIASTOLIC_POSITION = 3;
        protected const int SYSTOLIC_SHIFT_POSITION = 4;
        protected const int DIASTOLIC_SHIFT_POSITION = 5;
        protected const int OBSERVED_RESULT = 6;

        /// <summary>
        /// Mode row whose stored table is shown in the play-zone grid.
        /// </summary>
        protected int currentTableIndex = UtilConfig.AssistantNenotal;
        /// <summary>
        /// Table the grid showed before the last mode switch; EndEdit compares it with
        /// currentTableIndex to tell a switch from an edit within one table.
        /// </summary>
        protected int previousTableIndex = 0;
        /// <summary>
        /// Play-zone row whose curve is shown; that curve is saved back into it before another row
        /// or table is shown.
        /// </summary>
        protected int prePlayZoneRowIndex = 0;
        /// <summary>
        /// True between StartTest and StopTest; while set, graph reloads are skipped so the live
        /// curve is not replaced.
        /// </summary>
        protected bool running = false;

        protected const int PLAY_ZONE_COL_LEN = 7;

        public TestSettingViewer_YY_9706_230_2_30_201_105_2()
        {
            InitializeComponent();

            bloodPressureCb = new PelbeNor.BPTestCallback(this.BPTestHandler);

            // Sorting would reorder the mode rows, which are addressed by fixed index everywhere.
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Row order fixes the mode indices used throughout; results go into the deflation,
            // maximum and verdict columns of these rows.
            dataGridView.Rows.Add("", "新生儿模式");
            dataGridView.Rows.Add("", "其他任意模式");

            // The tick handlers write grid cells, so the timer is synchronised with this control.
            timer.SynchronizingObject = this;
            timer.Resolution = 100;
            // Each tick adds Period/1000 seconds to the counters, so with Period 10 every counted
            // tick adds 0.01 s.
            timer.Period = 10;
            timer.Tick += new EventHandler(onOutputTimer);
            timer.Tick += new EventHandler(onAbortDetermination);

            // Seeds one default row per table, shows the current table and records it as previous,
            // so the first selection change is not taken as a switch.
            if (playZoneData.Count == 0)
            {
                for (int i = 0; i < TABLE_COUNT; ++i)
                {
                    this.playZoneData.Add(new List<TableData>());
                }
                this.InitPlayZoneTable();
                this.LoadPlayZoneTable(this.currentTableIndex);
                this.previousTableIndex = this.currentTableIndex;
            }

            // Relies on the seeded row; the three text columns are passed to the grid's edit
            // helper as the editable set.
            dataGridViewPlayZone.CurrentCell = dataGridViewPlayZone.Rows[0].Cells[0];
            int[] editableColIndices = { TEST_NAME, CONDITION, OBSERVED_RESULT };
            dataGridViewPlayZone.SetEditTextBox(editableColIndices, editableColIndices.Length);

            // Scrolling closes the play-zone grid's edit text box.
            this.MouseWheel += new MouseEventHandler(onMouseWheel);
        }

        //
        // Interface(ITestSettingViewer)
        //
        public PelbeNor.BPTestCallback BloodPressureCallback
        {
            get
            {
                return bloodPressureCb;
            }
        }

        /// <summary>
        /// Reading this also refreshes threshold and isAdult; with no mode selected it falls back
        /// to non-adult.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (dataGridView.CurrentCell == null)
                {
                    threshold = 5;
                    isAdult = false;
                    return false;
                }

                // Change threshold by mode
                if (dataGridView.CurrentCell.RowIndex == UtilConfig.AssistantAdult)
                {
                    threshold = 15;
                    isAdult = true;
                    return true;
                }
                else  // Neonatal, Other
                {
                    threshold = 5;
                    isAdult = false;
                    return false;
                }
            }

            set
            {
                // Setting only moves the selection; threshold changes on the next read.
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

        /// <summary>
        /// Returns the systolic value of the selected play-zone row in the current table, -1 if
        /// that cell is empty, or the mode default when nothing is selected or the selected row
        /// lies beyond the stored list. The loop acts as a bounds check on the selected row index,
        /// and the value is parsed as int.
        /// </summary>
        public int Systolic
        {
            get
            {
                if (dataGridView.CurrentCell != null)
                {
                    if (dataGridViewPlayZone.CurrentCell != null)
                    {
                        List<TableData> tableData = playZoneData[this.currentTableIndex];
                        if (tableData.Count != 0)
                        {
                            for (int rowIndex = 0; rowIndex < tableData.Count; ++rowIndex)
                            {
                                if (rowIndex == dataGridViewPlayZone.CurrentCell.RowIndex)
                                {
                                    if (tableData[rowIndex].colValue[SYSTOLIC_POSITION] == null ||
                                        tableData[rowIndex].colValue[SYSTOLIC_POSITION].ToString() == "")
                                    {
                                        return -1;
                                    }
                                    return int.Parse(tableData[rowIndex].colValue[SYSTOLIC_POSITION].ToString());
                                }
                            }
                        }
                    }
                }
                if (this.IsAdult == false)
                {
                    return systolic[UtilConfig.AssistantNenotal];
                }
                return systolic[UtilConfig.AssistantAdult];
            }
        }

        /// <summary>
        /// Same lookup as Systolic, on the diastolic column.
        /// </summary>
        public int Diastolic
        {
            get
            {
                if (dataGridView.CurrentCell != null)
                {
                    if (dataGridViewPlayZone.CurrentCell != null)
                    {
                        List<TableData> tableData = playZoneData[this.currentTableIndex];
                        if (tableData.Count != 0)
                        {
                            for (int rowIndex = 0; rowIndex < tableData.Count; ++rowIndex)
                            {
                                if (rowIndex == dataGridViewPlayZone.CurrentCell.RowIndex)
                                {
                                    if (tableData[rowIndex].colValue[DIASTOLIC_POSITION] == null ||
                                        tableData[rowIndex].colValue[DIASTOLIC_POSITION].ToString() == "")
                                    {
                                        return -1;
                                    }
                                    return int.Parse(tableData[rowIndex].colValue[DIASTOLIC_POSITION].ToString());
                                }
                            }
                        }
                    }
                }
                if (this.IsAdult == false)
                {
                    return diastolic[UtilConfig.AssistantNenotal];
                }
                return diastolic[UtilConfig.AssistantAdult];
            }
        }

        /// <summary>
        /// Same lookup on the systolic shift column; the fallback is shiftDefault instead of a mode
        /// value.
        /// </summary>
        public int EnvelopeSys
        {
            get
            {
                if (dataGridView.CurrentCell != null)
                {
                    if (dataGridViewPlayZone.CurrentCell != null)
                    {
                        List<TableData> tableData = playZoneData[this.currentTableIndex];
                        if (tableData.Count != 0)
                        {
                            for (int rowIndex = 0; rowIndex < tableData.Count; ++rowIndex)
                            {
                                if (rowIndex == dataGridViewPlayZone.CurrentCell.RowIndex)
                                {
                                    if (tableData[rowIndex].colValue[SYSTOLIC_SHIFT_POSITION] == null ||
                                        tableData[rowIndex].colValue[SYSTOLIC_SHIFT_POSITION].ToString() == "")
                                    {
                                        return -1;
                                    }
                                    return int.Parse(tableData[rowIndex].colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                                }
                            }
                        }
                    }
                }
                return shiftDefault;
            }
        }

        /// <summary>
        /// Same lookup on the diastolic shift column, falling back to shiftDefault.
        /// </summary>
        public int EnvelopeDia
        {
            get
            {
                if (dataGridView.CurrentCell != null)
                {
                    if (dataGridViewPlayZone.CurrentCell != null)
                    {
                        List<TableData> tableData = playZoneData[this.currentTableIndex];
                        if (tableData.Count != 0)
                        {
                            for (int rowIndex = 0; rowIndex < tableData.Count; ++rowIndex)
                            {
                                if (rowIndex == dataGridViewPlayZone.CurrentCell.RowIndex)
                                {
                                    if (tableData[rowIndex].colValue[DIASTOLIC_SHIFT_POSITION] == null ||
                                        tableData[rowIndex].colValue[DIASTOLIC_SHIFT_POSITION].ToString() == "")
                                    {
                                        return -1;
                                    }
                                    return int.Parse(tableData[rowIndex].colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                                }
                            }
                        }
                    }
                }
                return shiftDefault;
            }
        }

        /// <summary>
        /// Always runs the IsAdult getter, so reading it also refreshes threshold.
        /// </summary>
        public double PulseVolume
        {
            get
            {
                if (this.IsAdult == false)
                {
                    return pulseVol[UtilConfig.AssistantNenotal];
                }
                return pulseVol[UtilConfig.AssistantAdult];
            }
        }

        /// <summary>
        /// Blanks the results of the selected mode row only; CurrentRow must be set.
        /// </summary>
        public void ClearResult()
        {

            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colDeflate"].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colMax"].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colError"].Value = "";
        }

        /// <summary>
        /// Replays the stored curve of the selected play-zone row.
        /// </summary>
        public void ItemBeSelected()
        {
            if (dataGridView.CurrentCell != null)
            {
                this.LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
        }

        /// <summary>
        /// Resets the run counters, starts timing and marks the selected play-zone row as the one
        /// this run belongs to; both a mode row and a play-zone row must be selected. threshold is
        /// not refreshed here.
        /// </summary>
        public void StartTest()
        {
            outputCounter = 0;
            outputTotalTime = 0;
            deflatedTimes.Clear();
            this.timer.Start();
            this.InitCounter();
            this.running = true;
            this.currentTableIndex = dataGridView.CurrentCell.RowIndex;
            this.ResetPlayZoneChoosen(this.currentTableIndex);
            // Only this row stays checked, so LoadPlayZoneTable later reselects it.
            this.playZoneData[this.currentTableIndex][dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }

        /// <summary>
        /// A drop that began but never saw pressure rise again is evaluated as a manual stop: Pass,
        /// unless it was under deflatedRemainTime or the total passed maxLimited. The live curve is
        /// then saved into the selected row, and the grid into the stored table.
        /// </summary>
        public void StopTest()
        {
            this.timer.Stop();
            if (this.bLimit == true)
            {
                this.CalculateResult(true);
            }
            this.running = false;
            this.SaveGraphResult(this.currentTableIndex, dataGridViewPlayZone.CurrentCell.RowIndex);
            this.SavePlayZoneTable(this.currentTableIndex);
        }

        /// <summary>
        /// While running, marks the active mode row with an asterisk, chosen from the cached
        /// isAdult; clearing blanks the mark on both rows.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if (running == false)
            {
                dataGridView.Rows[0].Cells["colIndicate"].Value = "";
                dataGridView.Rows[1].Cells["colIndicate"].Value = "";
            }
            else
            {
                int index = isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
                dataGridView.Rows[index].Cells["colIndicate"].Value = "*";
            }
        }

        delegate void UpdateUIEnable(bool enable);
        /// <summary>
        /// Posts itself to the UI thread when called from another thread, then enables or disables
        /// both grids.
        /// </summary>
        public void EnableBtn(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableBtn), enable);
                return;
            }
            dataGridView.Enabled = enable;
            dataGridViewPlayZone.Enabled = enable;
        }

        /// <summary>
        /// Appends a node built by the controller. It holds the mode grid's column headers without
        /// the indicator column, one Result per mode row, and optionally both play-zone tables as
        /// Results sections named by table index. These section names must match the ones
        /// LoadTestResult queries. Returns true.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement xmlTest = controller.CreateTestResultNode(xmlDoc);

            XmlElement xmlTestResult = xmlDoc.CreateElement("TestResult");
            xmlTest.AppendChild(xmlTestResult);

            XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            for (int i = 1; i <= dataGridView.ColumnCount - 1; i++)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlTestResult.AppendChild(xmlColumns);

            XmlElement xmlResults = xmlDoc.CreateElement("Results");
            xmlResults.SetAttribute("name", "result");
            for (int i = 0; i <= dataGridView.RowCount - 1; i++)
            {
                XmlElement xmlResult = xmlDoc.CreateElement("Result");
                xmlResult.SetAttribute("name", dataGridView.Rows[i].Cells[1].Value.ToString());
                xmlResult.SetAttribute("deflate", dataGridView.Rows[i].Cells[2].Value == null ? "" : dataGridView.Rows[i].Cells[2].Value.ToString());
                xmlResult.SetAttribute("max", dataGridView.Rows[i].Cells[3].Value == null ? "" : dataGridView.Rows[i].Cells[3].Value.ToString());
                xmlResult.SetAttribute("error", dataGridView.Rows[i].Cells[4].Value == null ? "" : dataGridView.Rows[i].Cells[4].Value.ToString());
                xmlResults.AppendChild(xmlResult);
            }
            xmlTestResult.AppendChild(xmlResults);

            // Play-zone rows come from playZoneData, not the grid, so grid edits appear only after
            // SavePlayZoneTable has run.
            if (playZoneSave)
            {
                string[] playZoneNames = { "Play Zone Neonatal", "Play Zone Other" };
                for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
                {
                    XmlElement xmlPlayZoneTableNode = xmlDoc.CreateElement("Results");
                    xmlPlayZoneTableNode.SetAttribute("name", playZoneNames[tableIndex]);

                    for (int rowIndex = 0; rowIndex < playZoneData[tableIndex].Count; ++rowIndex)
                    {
                        TableData rowData = playZoneData[tableIndex][rowIndex];
                        XmlElement xmlTableRowNode = xmlDoc.CreateElement("Result");
                        xmlTableRowNode.SetAttribute("check", rowData.check.ToString());
                        xmlTableRowNode.SetAttribute("testName", rowData.colValue[TEST_NAME] == null ? "" : rowData.colValue[TEST_NAME].ToString());
                        xmlTableRowNode.SetAttribute("condition", rowData.colValue[CONDITION] == null ? "" : rowData.colValue[CONDITION].ToString());
                        xmlTableRowNode.SetAttribute("systolic", rowData.colValue[SYSTOLIC_POSITION] == null ? "" : rowData.colValue[SYSTOLIC_POSITION].ToString());
                        xmlTableRowNode.SetAttribute("diastolic", rowData.colValue[DIASTOLIC_POSITION] == null ? "" : rowData.colValue[DIASTOLIC_POSITION].ToString());
                        xmlTableRowNode.SetAttribute("systolicShift", rowData.colValue[SYSTOLIC_SHIFT_POSITION] == null ? "" : rowData.colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                        xmlTableRowNode.SetAttribute("diastolicShift", rowData.colValue[DIASTOLIC_SHIFT_POSITION] == null ? "" : rowData.colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                        xmlTableRowNode.SetAttribute("observedResult", rowData.colValue[OBSERVED_RESULT] == null ? "" : rowData.colValue[OBSERVED_RESULT].ToString());
                        xmlPlayZoneTableNode.AppendChild(xmlTableRowNode);
                    }
                    xmlTestResult.AppendChild(xmlPlayZoneTableNode);
                }
            }
            xmlRoot.AppendChild(xmlTest);
            return true;
        }

        /// <summary>
        /// Rebuilds the mode grid from the "result" section, then overwrites each stored play-zone
        /// table row by row and shows the first table.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            string strXPath = String.Format("./TestResult/Results[@name=\"{0}\"]/Result", "result");
            XmlNodeList nodes = xmlRoot.SelectNodes(strXPath);

            if (nodes == null)
            {
                return true;
            }

            dataGridView.Rows.Clear();
            foreach (XmlElement node in nodes)
            {
                // A row that cannot take all five values is kept with its name only.
                try
                {
                    dataGridView.Rows.Add("", node.GetAttribute("name"), node.GetAttribute("deflate"), node.GetAttribute("max"), node.GetAttribute("error"));
                }
                catch (Exception)
                {
                    dataGridView.Rows.Add("", node.GetAttribute("name"));
                }
            }
            this.UpdateVerdictColor();

            string[] playZoneNames = { "Play Zone Neonatal", "Play Zone Other" };
            for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
            {
                string playZoneStrXPath = String.Format("./TestResult/Results[@name=\"{0}\"]/Result", playZoneNames[tableIndex]);
                XmlNodeList playZoneNodes = xmlRoot.SelectNodes(playZoneStrXPath);

                if (playZoneNodes == null)
                {
                    return true;
                }

                int rowIndex = 0;
                foreach (XmlElement node in playZoneNodes)
                {
                    List<TableData> tableData = playZoneData[tableIndex];
                    // Stored rows are reused in place and extended when the file has more; their
                    // curve arrays are kept.
                    if (tableData.Count <= rowIndex)
                    {
                        tableData.Add(new TableData(PLAY_ZONE_COL_LEN));
                    }
                    TableData rowData = tableData[rowIndex];
                    rowData.check = bool.Parse(node.GetAttribute("check"));
                    rowData.colValue[TEST_NAME] = node.GetAttribute("testName");
                    rowData.colValue[CONDITION] = node.GetAttribute("condition");
                    rowData.colValue[SYSTOLIC_POSITION] = node.GetAttribute("systolic");
                    rowData.colValue[DIASTOLIC_POSITION] = node.GetAttribute("diastolic");
                    rowData.colValue[SYSTOLIC_SHIFT_POSITION] = node.GetAttribute("systolicShift");
                    rowData.colValue[DIASTOLIC_SHIFT_POSITION] = node.GetAttribute("diastolicShift");
                    rowData.colValue[OBSERVED_RESULT] = node.GetAttribute("observedResult");
                    ++rowIndex;
                }
                // Extra stored rows are trimmed only if the file had rows for this table, e.g. 3
                // stored and 2 read leaves 2; a table with no rows in the file is left as it was.
                if (rowIndex > 0 && playZoneData[tableIndex].Count > rowIndex)
                {
                    playZoneData[tableIndex].RemoveRange(rowIndex, playZoneData[tableIndex].Count - rowIndex);
                }
            }
            // The grid now shows the first table, whichever mode row is selected.
            this.LoadPlayZoneTable(UtilConfig.AssistantNenotal);
            this.previousTableIndex = UtilConfig.AssistantNenotal;
            return true;
        }

        /// <summary>
        /// Blanks every mode row's results, writes defaults into the play-zone grid's first row,
        /// then resets both stored tables and the graph curves.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colDeflate"].Value = "";
                dataGridView.Rows[i].Cells["colMax"].Value = "";
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }
            dataGridViewPlayZone.Rows.Clear();
            dataGridViewPlayZone[SYSTOLIC_POSITION, 0].Value = this.Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, 0].Value = this.Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            this.ClearAllPlayZoneTableData();
        }

        //
        // Private Methods
        //
        private void EnableEvents(bool enable)
        {
            // Subscribes or unsubscribes all grid handlers together. LoadPlayZoneTable wraps its
            // grid rebuild in false/true, so RowsAdded and the selection handlers do not fire on
            // programmatic changes. Removing a handler that is not attached has no effect, while
            // two calls with true attach each handler twice.
            if (enable == true)
            {
                dataGridView.SelectionChanged += new EventHandler(this.onDataGridViewSelectionChanged);
                dataGridViewPlayZone.RemoveCell += new EventHandler(this.onRemoveCell);
                dataGridViewPlayZone.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.onPlayZoneUserDeletingRow);
                dataGridViewPlayZone.RowsAdded += new DataGridViewRowsAddedEventHandler(this.onRowsAdded);
                dataGridViewPlayZone.EndEditCell += new EventHandler(this.onEndEditCell);
                dataGridViewPlayZone.CellValidating += new DataGridViewCellValidatingEventHandler(this.onCellValidating);
                dataGridViewPlayZone.SelectionChanged += new EventHandler(this.onPlayZoneDataGridSelectionChanged);
            }
            else
            {
                dataGridView.SelectionChanged -= new EventHandler(this.onDataGridViewSelectionChanged);
                dataGridViewPlayZone.RemoveCell -= new EventHandler(this.onRemoveCell);
                dataGridViewPlayZone.UserDeletingRow -= new DataGridViewRowCancelEventHandler(this.onPlayZoneUserDeletingRow);
                dataGridViewPlayZone.RowsAdded -= new DataGridViewRowsAddedEventHandler(this.onRowsAdded);
                dataGridViewPlayZone.EndEditCell -= new EventHandler(this.onEndEditCell);
                dataGridViewPlayZone.CellValidating -= new DataGridViewCellValidatingEventHandler(this.onCellValidating);
                dataGridViewPlayZone.SelectionChanged -= new EventHandler(this.onPlayZoneDataGridSelectionChanged);
            }
        }

        /// <summary>
        /// Gives each empty table one default row, seeded from the per-mode arrays by table index,
        /// then shows it.
        /// </summary>
        private void InitPlayZoneTable()
        {
            for (int i = 0; i < playZoneData.Count; ++i)
            {
                if (playZoneData[i].Count == 0)
                {
                    playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));
                    playZoneData[i].Last().colValue[SYSTOLIC_POSITION] = systolic[i];
                    playZoneData[i].Last().colValue[DIASTOLIC_POSITION] = diastolic[i];
                    playZoneData[i].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    playZoneData[i].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                    LoadPlayZoneTable(i);
                }
            }
        }

        /// <summary>
        /// Clears every check flag of one table before a run marks its row.
        /// </summary>
        private void ResetPlayZoneChoosen(int tableIndex)
        {
            foreach (TableData rowData in playZoneData[tableIndex])
            {
                rowData.check = false;
            }
        }

        /// <summary>
        /// Drops all stored rows and curves, leaving one default row per table, and resets the
        /// graph form's curves when one exists.
        /// </summary>
        private void ClearAllPlayZoneTableData()
        {
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ResetAllCurve();
            }
            for (int tableIndex = 0; tableIndex < this.playZoneData.Count; tableIndex++)
            {
                playZoneData[tableIndex].Clear();
                playZoneData[tableIndex].Add(new TableData(PLAY_ZONE_COL_LEN));
                playZoneData[tableIndex].Last().colValue[SYSTOLIC_POSITION] = systolic[tableIndex];
                playZoneData[tableIndex].Last().colValue[DIASTOLIC_POSITION] = diastolic[tableIndex];
                playZoneData[tableIndex].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                playZoneData[tableIndex].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
            }
            GC.Collect();
        }

        /// <summary>
        /// Resizes the stored list to the grid's row count, appending default rows from the first
        /// array entries or removing rows from the end. It then copies every cell value, storing
        /// null as "". Example: 1 stored row and 3 grid rows append 2 rows before the copy. Curves
        /// of kept rows stay as they were.
        /// </summary>
        private void SavePlayZoneTable(int tableIndex)
        {
            List<TableData> tableData = playZoneData[tableIndex];
            while (tableData.Count != dataGridViewPlayZone.RowCount)
            {
                if (tableData.Count < dataGridViewPlayZone.RowCount)
                {
                    tableData.Add(new TableData(PLAY_ZONE_COL_LEN));
                    tableData.Last().colValue[SYSTOLIC_POSITION] = systolic[0];
                    tableData.Last().colValue[DIASTOLIC_POSITION] = diastolic[0];
                    tableData.Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    tableData.Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
                else
                {
                    tableData.RemoveAt(tableData.Count - 1);
                }
            }
            int colIndex = 0;
            for (int rowIndex = 0; rowIndex < dataGridViewPlayZone.RowCount; ++rowIndex)
            {
                colIndex = 0;
                for (int i = 0; i < (tableData[rowIndex].colValue.Count()); ++i)
                {
                    var freshValue = dataGridViewPlayZone.Rows[rowIndex].Cells[i].Value;
                    if (freshValue == null)
                    {
                        tableData[rowIndex].colValue[colIndex] = "";
                    }
                    else
                    {
                        tableData[rowIndex].colValue[colIndex] = freshValue;
                    }
                    ++colIndex;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from one stored table with events detached. Empty pressure cells are
        /// filled from Systolic or Diastolic, which read the grid's current selection or the mode
        /// default, and empty shift cells from shiftDefault. The selection then moves to the chosen
        /// row, whose curve is shown unless a test is running.
        /// </summary>
        private void LoadPlayZoneTable(int tableIndex)
        {
            EnableEvents(false);
            dataGridViewPlayZone.Rows.Clear();

            List<TableData> tableData = playZoneData[tableIndex];
            if (tableData.Count != 0)
            {
                while (dataGridViewPlayZone.RowCount != tableData.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }
            // The last checked row wins; with none, row 0 is selected.
            int prePlayZoneRowIndex = 0;
            for (int rowIndex = 0; rowIndex < tableData.Count; ++rowIndex)
            {
                TableData rowData = playZoneData[tableIndex][rowIndex];
                if (rowData.check)
                {
                    prePlayZoneRowIndex = rowIndex;
                }
                for (int colIndex = 0; colIndex < rowData.colValue.Count(); ++colIndex)
                {
                    if (rowData.colValue[colIndex].ToString() == "")
                    {
                        if (colIndex == SYSTOLIC_POSITION) rowData.colValue[colIndex] = this.Systolic;
                        else if (colIndex == DIASTOLIC_POSITION) rowData.colValue[colIndex] = this.Diastolic;
                        else if (colIndex == SYSTOLIC_SHIFT_POSITION || colIndex == DIASTOLIC_SHIFT_POSITION) rowData.colValue[colIndex] = shiftDefault;
                    }
                    dataGridViewPlayZone.Rows[rowIndex].Cells[colIndex].Value = rowData.colValue[colIndex];
                }
            }
            dataGridViewPlayZone.SetCurrentCell(prePlayZoneRowIndex, TEST_NAME);
            this.prePlayZoneRowIndex = prePlayZoneRowIndex;
            if (this.running == false)
            {
                if (dataGridView.CurrentCell != null)
                {
                    this.LoadGraph(dataGridView.CurrentCell.RowIndex);
                }
            }
            EnableEvents(true);
        }

        /// <summary>
        /// 该函数应该在setting图表被切换之前调用
        /// </summary>
        private bool SaveGraphResult(int resultTableIndex, int playZoneRowIndex)
        {
            // Copies curve 0 of the graph form into the given row. Arrays are reallocated only
            // when too short, so a row's arrays can be longer than its current curve. Returns
            // false when no graph form exists or it reports a negative point count.
            if (AssistantGraphForm.Instance == null)
            {
                return false;
            }
            int pointsCount = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if (pointsCount < 0)
            {
                return false;
            } 
            TableData rowData = playZoneData[resultTableIndex][playZoneRowIndex];
            if (rowData.graphX == null || rowData.graphX.Length < pointsCount)
            {
                rowData.graphX = new double[pointsCount];
            }
            if (rowData.graphY == null || rowData.graphY.Length < pointsCount)
            {
                rowData.graphY = new double[pointsCount];
            }
            AssistantGraphForm.Instance.GetCurvePoints(0, ref rowData.graphX, ref rowData.graphY);
            return true;
        }

        /// <summary>
        /// Takes the row from the play-zone grid's selection in the current table. It clears the
        /// curves when the table is empty or nothing is selected, and does nothing when the
        /// selection lies beyond the stored rows.
        /// </summary>
        private void LoadGraph(int rowIndex)
        {
            List<TableData> dataList = playZoneData[this.currentTableIndex];
            if (dataList.Count <= 0)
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
            if (dataList.Count <= dataGridViewPlayZone.CurrentCell.RowIndex)
            {
                return;
            }
            TableData rowData = dataList[dataGridViewPlayZone.CurrentCell.RowIndex];
            if (TableSelected != null)
            {
                this.TableSelected(rowData.graphX, rowData.graphY);
            }
        }

        /// <summary>
        /// On a table switch, commits the grid's pending edit with trimmed text and records the new
        /// table as previous; otherwise it saves the grid into the current table.
        /// onDataGridViewSelectionChanged calls it after saving the old row's curve and before
        /// loading the new table.
        /// </summary>
        private void EndEdit()
        {
            if (this.previousTableIndex != this.currentTableIndex)
            {
                if (dataGridViewPlayZone.IsCurrentCellDirty == true)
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
                this.previousTableIndex = this.currentTableIndex;
            }
            else
            {
                SavePlayZoneTable(this.currentTableIndex);
            }
        }

        /// <summary>
        /// Yields 0 and false for null or unparseable input.
        /// </summary>
        private bool DoubleParse(Object obj, out double value)
        {
            value = 0;
            if (obj != null && Double.TryParse(obj.ToString(), out value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records the drop and decides. Under deflatedRemainTime or past maxLimited is Fail; over
        /// abortDetermination or a manual stop is Pass; each of these writes results and raises
        /// TestCompleted. Otherwise the drop counts as acceptable: its time is shown and the run
        /// goes on. Example: a 2.5 s drop shows 2.5 and resets deflatedCounter, while a 1.5 s drop
        /// fails.
        /// </summary>
        private void CalculateResult(bool isManual = false)
        {
            maxTime = outputTotalTime;
            deflatedTime = Math.Floor(deflatedCounter * 10) / 10;
            deflatedTimes.Add(deflatedCounter);

            if (deflatedCounter < deflatedRemainTime || outputTotalTime > maxLimited)
            {
                error = "Fail";
                UpdateResultText();

                TestCompleted(this, null);
                return;
            }

            if (deflatedCounter > abortDetermination)
            {
                error = "Pass";
                UpdateResultText();

                TestCompleted(this, null);
                return;
            }

            if (isManual == true)
            {
                error = "Pass";
                UpdateResultText();

                TestCompleted(this, null);
                return;
            }

            error = "";
            this.UpdateDeflatedTime();
        }

        private void BPTestHandler(BPAStatus status, double peakPressure, double inflataionTime, double deflationTime, double totalTime)
        {
        }

        /// <summary>
        /// Returns the outputCounter value recorded with the first pressure sample below 1, or 0 if
        /// there is none.
        /// </summary>
        private double CalcEnds()
        {
            for (int i = 0; i < pressureList.Count; i++)
            {
                if (pressureList[i] < 1)
                {
                    return timeList[i];
                }
            }
            return 0;
        }

        /// <summary>
        /// Writes the shortest recorded drop, maxTime and the verdict to the active mode row,
        /// recolours verdicts, then resets the drop state.
        /// </summary>
        private void UpdateResultText()
        {
            int index = isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
            dataGridView.Rows[index].Cells["colDeflate"].Value = String.Format("{0:0.0}", deflatedTimes.Min());
            dataGridView.Rows[index].Cells["colMax"].Value = String.Format("{0:0.0}", maxTime);
            dataGridView.Rows[index].Cells["colError"].Value = error;

            this.UpdateVerdictColor();
            InitCounter();
        }

        /// <summary>
        /// Shows the drop just measured and restarts drop timing, keeping the total time and the
        /// drop list.
        /// </summary>
        private void UpdateDeflatedTime()
        {
            int index = isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
            dataGridView.Rows[index].Cells["colDeflate"].Value = String.Format("{0:0.0}", deflatedTime);
            deflatedCounter = 0;
        }

        /// <summary>
        /// Resets drop state and sample lists but not outputCounter, outputTotalTime or
        /// deflatedTimes, which StartTest resets.
        /// </summary>
        private void InitCounter()
        {
            bHigh = false;
            bLimit = false;
            deflatedCounter = 0;
            pressureList = new List<double>();
            timeList = new List<double>();
        }

        /// <summary>
        /// Checks only the two mode rows; empty verdicts keep their colour, and anything other than
        /// "Fail" gets the normal text colour.
        /// </summary>
        private void UpdateVerdictColor()
        {
            for (int i = 0; i < 2; i++)
            {
                if (dataGridView.Rows[i].Cells["colError"].Value == null)
                {
                    continue;
                }
                if (String.IsNullOrEmpty(dataGridView.Rows[i].Cells["colError"].Value.ToString()))
                {
                    continue;
                }
                if (dataGridView.Rows[i].Cells["colError"].Value.ToString() == "Fail")
                {
                    dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Red;
                    continue;
                }
                dataGridView.Rows[i].Cells["colError"].Style.ForeColor = System.Drawing.SystemColors.ControlText;
            }
        }

        private void onMouseWheel(object sender, MouseEventArgs e)
        {
            this.dataGridViewPlayZone.CloseTextBox();
        }

        /// <summary>
        /// Runs first on each tick: forces a result once outputTotalTime passes maxLimited, then
        /// counts Period/1000 seconds only while pressure is at or above threshold.
        /// </summary>
        private void onOutputTimer(object sender, EventArgs e)
        {
            if (outputTotalTime > maxLimited)
            {
                this.CalculateResult(false);
            }
            if (MainForm.Instance.Pressure < threshold)
            {
                return;
            }
            outputCounter += timer.Period / 1000.0;
        }

        /// <summary>
        /// Does nothing until outputCounter first rises. Each later tick adds to the total, adds to
        /// the drop time when the previous sample was low, and tracks transitions: high-to-low sets
        /// bLimit, and low-to-high with bLimit set evaluates the drop. Example with threshold 5:
        /// samples 8, 3, 3, 9 set bLimit at the first 3 and call CalculateResult at 9.
        /// </summary>
        private void onAbortDetermination(object sender, EventArgs e)
        {
            double peekPressure = MainForm.Instance.Pressure;
            Console.WriteLine(string.Format("output: {0,4:0.0}, total: {1,4:0.0}", outputCounter, outputTotalTime));
            if (outputCounter == 0)
            {
                return;
            }

            outputTotalTime += timer.Period / 1000.0;

            // Corresonding with case; Cuff pressure was increased twice in a row.
            if (bHigh == false)
            {
                deflatedCounter += timer.Period / 1000.0;
            }

            // A drop longer than abortDetermination ends the run, and that trailing drop is
            // removed from the total so maxTime excludes it.
            if (deflatedCounter > abortDetermination)
            {
                outputTotalTime -= abortDetermination;
                CalculateResult(false);
            }

            if (bLimit == false && bHigh == true && peekPressure < threshold)
            {
                bLimit = true;
            }

            // Updated after the bLimit test so that test sees the previous sample.
            bHigh = peekPressure >= threshold;

            if (bLimit == true && bHigh == true)
            {
                bLimit = false;
                CalculateResult();
            }

            pressureList.Add(peekPressure);
            timeList.Add(outputCounter);
        }

        /// <summary>
        /// When the mode row changes, saves the shown curve into the old table's row, settles the
        /// grid edit, then shows the new table; this order matters because LoadPlayZoneTable
        /// replaces the grid and its selection.
        /// </summary>
        private void onDataGridViewSelectionChanged(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell != null)
            {
                this.currentTableIndex = dataGridView.CurrentCell.RowIndex;
            }
            if (this.previousTableIndex != this.currentTableIndex)
            {
                this.SaveGraphResult(this.previousTableIndex, this.prePlayZoneRowIndex);
                this.EndEdit();
                this.LoadPlayZoneTable(this.currentTableIndex);
            }
        }

        /// <summary>
        /// For the condition through diastolic-shift columns, checks the row with
        /// Utils.CheckAssistantBloodPressure, passing the column index minus one, zero pressures as
        /// -1 and the mode's pulse volume. A numeric entry that is rejected is blanked and "Out of
        /// range" is shown; this handler is detached during the blanking so it does not run the
        /// check again. Every edit then ends in EndEdit.
        /// </summary>
        private void onEndEditCell(object sender, EventArgs e)
        {
            double targetValue = 0;
            int currentColumnIndex = dataGridViewPlayZone.GetCurrentColumnIndex();
            int currentRowIndex = dataGridViewPlayZone.GetCurrentRowIndex();
            if (currentColumnIndex >= CONDITION && currentColumnIndex <= DIASTOLIC_SHIFT_POSITION)
            {
                int flag = 1;
                double systolic = 0;
                double diastolic = 0;
                double shiftSys = 0;
                double shiftDia = 0;
                this.DoubleParse(dataGridViewPlayZone.Rows[currentRowIndex].Cells[SYSTOLIC_POSITION].Value, out systolic);
                this.DoubleParse(dataGridViewPlayZone.Rows[currentRowIndex].Cells[DIASTOLIC_POSITION].Value, out diastolic);
                this.DoubleParse(dataGridViewPlayZone.Rows[currentRowIndex].Cells[SYSTOLIC_SHIFT_POSITION].Value, out shiftSys);
                this.DoubleParse(dataGridViewPlayZone.Rows[currentRowIndex].Cells[DIASTOLIC_SHIFT_POSITION].Value, out shiftDia);
                systolic = systolic == 0 ? -1 : systolic;
                diastolic = diastolic == 0 ? -1 : diastolic;
                if (flag != 0 ||
                    dataGridViewPlayZone.GetCurrentColumnIndex() == DIASTOLIC_POSITION)
                {
                    if (Double.TryParse(dataGridViewPlayZone.CurrentCell.Value.ToString(), out targetValue))
                    {
                        if (!Utils.CheckAssistantBloodPressure(
                            dataGridViewPlayZone.GetCurrentColumnIndex() - 1, 0, systolic, diastolic, this.PulseVolume, shiftSys, shiftDia))
                        {
                            dataGridViewPlayZone.EndEditCell -= new EventHandler(this.onEndEditCell);
                            dataGridViewPlayZone.CurrentCell.Value = "";
                            dataGridViewPlayZone.EndEditCell += new EventHandler(this.onEndEditCell);
                            MessageBox.Show("Out of range");
                        }
                    }
                }
            }
            this.EndEdit();
        }

        /// <summary>
        /// Empty text is accepted. In the four pressure and shift columns, anything that is not an
        /// Int32 cancels validation, e.g. "12.5" is refused and "-3" kept, so the int.Parse calls
        /// in the getters see only integers from edited cells.
        /// </summary>
        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }
            if (sender == dataGridViewPlayZone)
            {
                if (e.ColumnIndex == SYSTOLIC_POSITION ||
                    e.ColumnIndex == DIASTOLIC_POSITION ||
                    e.ColumnIndex == SYSTOLIC_SHIFT_POSITION ||
                    e.ColumnIndex == DIASTOLIC_SHIFT_POSITION)
                {
                    int parseValue = 0;
                    if (!Int32.TryParse(e.FormattedValue.ToString(), out parseValue))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// When idle, saves the shown curve into the row being left before recording the new row,
        /// then shows the new row's curve.
        /// </summary>
        private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {
            if (this.running == false)
            {
                if (dataGridView.CurrentCell != null)
                {
                    if (dataGridViewPlayZone.CurrentCell != null)
                    {
                        this.SaveGraphResult(this.currentTableIndex, this.prePlayZoneRowIndex);
                        this.prePlayZoneRowIndex = dataGridViewPlayZone.CurrentCell.RowIndex;
                    }
                    this.LoadGraph(dataGridView.CurrentCell.RowIndex);
                }
            }
        }

        /// <summary>
        /// The stored row leaves with the grid row the user deletes, so the rows after it keep
        /// their curves and marks. onRemoveCell then saves the remaining cells.
        /// </summary>
        private void onPlayZoneUserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The index guard covers a grid row that has no stored counterpart.
            List<TableData> table = playZoneData[currentTableIndex];
            if (e.Row.Index < table.Count)
                table.RemoveAt(e.Row.Index);
        }

        /// <summary>
        /// Saves the grid into the current table after cells are removed.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            SavePlayZoneTable(this.currentTableIndex);
        }

        /// <summary>
        /// New grid rows start with the mode's pressures and zero shifts; only the first row of an
        /// added batch is filled.
        /// </summary>
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            this.dataGridViewPlayZone[SYSTOLIC_POSITION, e.RowIndex].Value = this.Systolic;
            this.dataGridViewPlayZone[DIASTOLIC_POSITION, e.RowIndex].Value = this.Diastolic;
            this.dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
            this.dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Designer container, disposed together with this control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewPlayZone = new MivoZa.DynamicDataGridView();
            this.panelPlayZoneTitle = new System.Windows.Forms.Panel();
            this.labelPlayZone = new System.Windows.Forms.Label();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDeflate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTestName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCondition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSystolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiastolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObservedResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlayZone)).BeginInit();
            this.panelPlayZoneTitle.SuspendLayout();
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
            this.colDeflate,
            this.colMax,
            this.colError});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(546, 84);
            this.dataGridView.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridViewPlayZone);
            this.splitContainer1.Panel2.Controls.Add(this.panelPlayZoneTitle);
            this.splitContainer1.Size = new System.Drawing.Size(546, 427);
            this.splitContainer1.SplitterDistance = 84;
            this.splitContainer1.TabIndex = 4;
            // 
            // dataGridViewPlayZone
            // 
            this.dataGridViewPlayZone.AllowDrop = true;
            this.dataGridViewPlayZone.AllowUserToOrderColumns = true;
            this.dataGridViewPlayZone.AllowUserToResizeRows = false;
            this.dataGridViewPlayZone.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewPlayZone.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewPlayZone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewPlayZone.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridViewPlayZone.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPlayZone.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTestName,
            this.colCondition,
            this.colSystolic,
            this.colDiastolic,
            this.colSystolicShift,
            this.colDiastolicShift,
            this.colObservedResult});
            this.dataGridViewPlayZone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewPlayZone.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewPlayZone.Location = new System.Drawing.Point(0, 15);
            this.dataGridViewPlayZone.MultiSelect = false;
            this.dataGridViewPlayZone.Name = "dataGridViewPlayZone";
            this.dataGridViewPlayZone.RowHeadersVisible = false;
            this.dataGridViewPlayZone.RowHeadersWidth = 62;
            this.dataGridViewPlayZone.RowTemplate.Height = 24;
            this.dataGridViewPlayZone.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPlayZone.Size = new System.Drawing.Size(546, 324);
            this.dataGridViewPlayZone.TabIndex = 1;
            // 
            // panelPlayZoneTitle
            // 
            this.panelPlayZoneTitle.Controls.Add(this.labelPlayZone);
            this.panelPlayZoneTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPlayZoneTitle.Location = new System.Drawing.Point(0, 0);
            this.panelPlayZoneTitle.Name = "panelPlayZoneTitle";
            this.panelPlayZoneTitle.Size = new System.Drawing.Size(546, 15);
            this.panelPlayZoneTitle.TabIndex = 2;
            // 
            // labelPlayZone
            // 
            this.labelPlayZone.AutoSize = true;
            this.labelPlayZone.Location = new System.Drawing.Point(0, 0);
            this.labelPlayZone.Name = "labelPlayZone";
            this.labelPlayZone.Size = new System.Drawing.Size(85, 15);
            this.labelPlayZone.TabIndex = 0;
            this.labelPlayZone.Text = "测试环境表格";
            // 
            // colIndicate
            // 
            this.colIndicate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colIndicate.FillWeight = 4F;
            this.colIndicate.HeaderText = "";
            this.colIndicate.MinimumWidth = 8;
            this.colIndicate.Name = "colIndicate";
            this.colIndicate.ReadOnly = true;
            this.colIndicate.Width = 20;
            // 
            // colResultName
            // 
            this.colResultName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colResultName.FillWeight = 25F;
            this.colResultName.HeaderText = "";
            this.colResultName.MinimumWidth = 8;
            this.colResultName.Name = "colResultName";
            // 
            // colDeflate
            // 
            this.colDeflate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDeflate.FillWeight = 25F;
            this.colDeflate.HeaderText = "放气时间";
            this.colDeflate.MinimumWidth = 8;
            this.colDeflate.Name = "colDeflate";
            this.colDeflate.ReadOnly = true;
            // 
            // colMax
            // 
            this.colMax.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMax.FillWeight = 25F;
            this.colMax.HeaderText = "最长持续时间";
            this.colMax.MinimumWidth = 8;
            this.colMax.Name = "colMax";
            this.colMax.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.FillWeight = 25F;
            this.colError.HeaderText = "判断";
            this.colError.MinimumWidth = 8;
            this.colError.Name = "colError";
            this.colError.ReadOnly = true;
            // 
            // colTestName
            // 
            this.colTestName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colTestName.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTestName.FillWeight = 20F;
            this.colTestName.HeaderText = "测试名称";
            this.colTestName.MinimumWidth = 8;
            this.colTestName.Name = "colTestName";
            this.colTestName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colCondition
            // 
            this.colCondition.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colCondition.DefaultCellStyle = dataGridViewCellStyle2;
            this.colCondition.FillWeight = 20F;
            this.colCondition.HeaderText = "条件";
            this.colCondition.MinimumWidth = 8;
            this.colCondition.Name = "colCondition";
            this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSystolic
            // 
            this.colSystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSystolic.FillWeight = 10F;
            this.colSystolic.HeaderText = "收缩压";
            this.colSystolic.MinimumWidth = 8;
            this.colSystolic.Name = "colSystolic";
            this.colSystolic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDiastolic
            // 
            this.colDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDiastolic.FillWeight = 10F;
            this.colDiastolic.HeaderText = "舒张压";
            this.colDiastolic.MinimumWidth = 8;
            this.colDiastolic.Name = "colDiastolic";
            this.colDiastolic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSystolicShift
            // 
            this.colSystolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSystolicShift.FillWeight = 10F;
            this.colSystolicShift.HeaderText = "收缩压偏移";
            this.colSystolicShift.MinimumWidth = 8;
            this.colSystolicShift.Name = "colSystolicShift";
            this.colSystolicShift.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDiastolicShift
            // 
            this.colDiastolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDiastolicShift.FillWeight = 10F;
            this.colDiastolicShift.HeaderText = "舒张压偏移";
            this.colDiastolicShift.MinimumWidth = 8;
            this.colDiastolicShift.Name = "colDiastolicShift";
            this.colDiastolicShift.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colObservedResult
            // 
            this.colObservedResult.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colObservedResult.DefaultCellStyle = dataGridViewCellStyle3;
            this.colObservedResult.FillWeight = 20F;
            this.colObservedResult.HeaderText = "观察结果";
            this.colObservedResult.MinimumWidth = 8;
            this.colObservedResult.Name = "colObservedResult";
            this.colObservedResult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // TestSettingViewer_YY_9706_230_2_30_201_105_2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(546, 150);
            this.Name = "TestSettingViewer_YY_9706_230_2_30_201_105_2";
            this.Size = new System.Drawing.Size(546, 427);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlayZone)).EndInit();
            this.panelPlayZoneTitle.ResumeLayout(false);
            this.panelPlayZoneTitle.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Mode grid with indicator, name, deflation time, maximum duration and verdict columns;
        /// SaveTestResult reads the last four by position.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Play-zone grid, whose column order must match the position constants.
        /// </summary>
        private DynamicDataGridView dataGridViewPlayZone;
        private System.Windows.Forms.Panel panelPlayZoneTitle;
        private System.Windows.Forms.Label labelPlayZone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResultName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeflate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMax;
        private System.Windows.Forms.DataGridViewTextBoxColumn colError;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTestName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSystolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiastolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSystolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiastolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObservedResult;

        #endregion
    }
}
