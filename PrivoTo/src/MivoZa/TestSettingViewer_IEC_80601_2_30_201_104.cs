/*
 * Runs a timed inflation test for four blood-pressure measurement cases, each under a normal or a
 * single-fault mode, and keeps a table of simulated pressure settings for each case. The upper
 * grid lists the four cases with time limit, measured time and verdict; the lower grid holds
 * editable rows of systolic, diastolic and shift values for the selected case. Both grids are
 * mirrored in memory, tableData per mode and playZoneData per mode and case. Each mode switch or
 * row change saves the grid being left and reloads the one shown, with EnableEvents detaching
 * handlers during refills. StartTest starts a timer whose two tick handlers count inflation time
 * and time below threshold, end the test and write a Pass or Fail verdict; results round-trip
 * through XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Multimedia;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
    public partial class TestSettingViewer_IEC_80601_2_30_201_104 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Pressure ceiling per patient class, indexed by the 0 or 1 that onAbortDetermination
        /// derives from IsAdult: 150 for neonatal rows, 300 for the other rows. Going above it ends
        /// the run and forces a Fail verdict in CalculateResult.
        /// </summary>
        private static int[] maxPressureLimit = new int[]
        {
            150,
            300
        };

        /// <summary>
        /// Default systolic values. InitPlayZoneTable indexes this with 0 or 1 by case,
        /// ClearAllPlayZoneTableData and SavePlayZoneTable always use index 0, and the Systolic
        /// fallback uses the UtilConfig index for the patient class.
        /// </summary>
        private static int[] sys = new int[] { 70, 120 };

        /// <summary>
        /// Default diastolic values, indexed the same way as sys so a row's pair stays matched:
        /// index 0 gives 70/40, index 1 gives 120/80.
        /// </summary>
        private static int[] dia = new int[] { 40, 80 };

        /// <summary>
        /// Starting value for both shift columns in every new or reset play-zone row, and the
        /// fallback of SystolicShift and DiastolicShift.
        /// </summary>
        private static int shiftDefault = 0;

        /// <summary>
        /// Heart rates returned by HeartRate, chosen only through the UtilConfig index for the
        /// patient class reported by IsAdult.
        /// </summary>
        private static int[] hr = new int[] { 140, 60 };

        /// <summary>
        /// Pulse volumes returned by PulseVolume, selected like hr; onEndEditCell passes the chosen
        /// one to the range check.
        /// </summary>
        private static double[] pulseVol = new double[] { 0.6, 1.1 };

        //**************************Constants**************************
        //取得Result Verdict列index
        private const int RESULT_VERDIC = 4;
        //tableData/playZoneData Count
        private const int TABLE_COUNT = 2;
        //tableData/playZoneData.ColumnCount
        private const int ROW_COUNT = 4;
        //Data區開始(已+1)
        private const int DATA_BEGIN = 1;
        //Data區結束(已+1)
        private const int DATA_END = 5;
        //取得TestRow Is Adult最大值
        private const int NEONATAL_INDEX_MAX = 1;
        //Normal Mode時為0
        private const int NORMAL_MODE = 0;
        //Single Mode時為1
        private const int SINGAL_MODE = 1;
        //取得左列Test Name辨識
        private const int TEST_NAME = 0;
        //取得Condition
        private const int CONDITION = 1;
        //取得Systolic
        private const int SYSTOLIC_POSITION = 2;
        //取得Diastolic
        private const int DIASTOLIC_POSITION = 3;
        //取得Systolic shift
        private const int SYSTOLIC_SHIFT_POSITION = 4;
        //取得Diastolic shift
        private const int DIASTOLIC_SHIFT_POSITION = 5;
        //取得過程Alert/Alarm
        private const int OBSERVED_RESULT = 6;
        //共享PlayZone Col數量
        private const int PLAY_ZONE_COL_LEN = 7;
        //**************************Constants End**********************

        public EventHandler TestCompleted;

        /// <summary>
        /// Created once in the constructor and handed out through BloodPressureCallback, so every
        /// caller receives the same delegate instance.
        /// </summary>
        private PelbeNor.BPTestCallback bloodPressureCb;

        /// <summary>
        /// Drives both tick handlers, onOutputInflateTimer and onAbortDetermination, which the
        /// constructor attaches in that order.
        /// </summary>
        private Multimedia.Timer timer = new Multimedia.Timer();

        /// <summary>
        /// Set by StartTest and cleared by the first tick that sees pressure at or above threshold;
        /// until then onOutputInflateTimer does not count time.
        /// </summary>
        private bool firstStart = true;

        /// <summary>
        /// Pressure level that starts counting and separates pressurised from dropped readings.
        /// Only IsAdult writes it: 5 for neonatal rows, 15 for the others.
        /// </summary>
        private int threshold;

        /// <summary>
        /// Longest allowed net inflation time in seconds, also written only by IsAdult: 90 for
        /// neonatal rows, 180 for the others, matching the limits shown in the grid.
        /// </summary>
        private int inflateTimeLimit;

        /// <summary>
        /// Holds NORMAL_MODE or SINGAL_MODE, taken from the Tag of the checked radio button; it
        /// picks the tableData list and half of playZoneData.
        /// </summary>
        private int currentTableIndex;//目前TestSeeting Table頁面
        /// <summary>
        /// Compared with currentTableIndex to tell whether a mode switch still has to be handled;
        /// EndEdit and LoadTestResult update it.
        /// </summary>
        private int previousTableIndex;//前一個TestSeeting Table頁面
        /// <summary>
        /// Result row whose graph is saved when the selection moves; onDataGridViewSelectionChanged
        /// updates it after saving.
        /// </summary>
        private int preResultRowIndex;//undo用rowIndex
        private int prePlayZoneRowIndex;//undo用rowIndex
        /// <summary>
        /// Set by IsAdult and StartTest, and used by the timer handlers, ClearResult and
        /// IndicateTest to address the row under test.
        /// </summary>
        private int runningRowIndex;//目前執行rowIndex
        /// <summary>
        /// While true, UpadatePlayZoneTable does nothing, and neither play-zone selection changes
        /// nor LoadPlayZoneTable reload the graph.
        /// </summary>
        private bool running;//目前是否执行中
        /// <summary>
        /// Seconds since pressure first reached threshold, grown by Period/1000.0 each tick (0.01
        /// with a period of 10).
        /// </summary>
        private double outputInflateCounter;//目前整體執行時間
        /// <summary>
        /// Seconds spent continuously at or below threshold. It resets to 0 each time pressure goes
        /// back above threshold and is subtracted from outputInflateCounter for the measured time.
        /// </summary>
        private double abortCounter;//alert/aborted時暫停時間
        private bool overMaxPressure;//是否超過maxPressure

        /// <summary>
        /// Two lists, one per mode, each a row-by-row copy of grid columns 1 to 4: result name,
        /// time limit, measured time and verdict.
        /// </summary>
        private List<List<TableData>> tableData = new List<List<TableData>>();//Test Setting Table內容
        /// <summary>
        /// Eight lists, one per mode and result row, laid out as GetPlayZoneTableIndex maps them;
        /// each entry stores seven cell values, a checked flag and saved graph points.
        /// </summary>
        private List<List<TableData>> playZoneData = new List<List<TableData>>();//PlayZone Table內容


        //SubVIew Source
        public delegate void TableSelectedHandler(double[] x, double[] y);
        /// <summary>
        /// Raised by LoadGraph with the stored graph arrays of the selected play-zone row. Those
        /// arrays stay null until SaveGraphResult fills them.
        /// </summary>
        public TableSelectedHandler TableSelected;

        /// <summary>
        /// Builds the four case rows, snapshots them into both mode lists, seeds every play-zone
        /// list with a default row, and configures the timer. tableData has to be filled before the
        /// first snapshot and playZoneData before InitPlayZoneTable, since both write into lists by
        /// index.
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_104()
        {

            // Creates the designer controls; the code below depends on the grids and columns it
            // builds.
            InitializeComponent();

            // Wraps BPTestHandler once so BloodPressureCallback always returns the same delegate.
            bloodPressureCb = new PelbeNor.BPTestCallback(BPTestHandler);


            // 列表排序為false
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {//設定DataGrid欄位排序可不可以
                // Turns off sorting so row positions keep their meaning: row index parity and the
                // cutoff NEONATAL_INDEX_MAX both depend on the fixed order.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Row order is fixed: 0 and 1 are neonatal and 2 and 3 are the other class; even rows
            // are self-measurement and odd rows are long-term. IsAdult and onAbortDetermination
            // rely on these positions.
            dataGridView.Rows.Add("", "Neonatal (Self-measurement (≤5))", "≤ 90");
            dataGridView.Rows.Add("", "Neonatal (Long-term (≤30))", "≤ 90");
            dataGridView.Rows.Add("", "Other (Self-measurement (≤5))", "≤ 180");
            dataGridView.Rows.Add("", "Other (Long-term (≤30))", "≤ 180");

            // Selects the first case so that the property getters, which read CurrentCell, have a
            // row to work from.
            dataGridView.CurrentCell = dataGridView[1, 0];

            //RadioButton table value
            btnNormalMode.Tag = NORMAL_MODE;
            // The Tag values are read back as int by onRadioBtnCheckedChange and become
            // currentTableIndex.
            btnSingleMode.Tag = SINGAL_MODE;

            // Both mode snapshots start as copies of the four rows just added, with empty measured
            // and verdict cells.
            if (tableData.Count == 0)
            {
                for (int i = 0; i < TABLE_COUNT; i++)
                {
                    tableData.Add(new List<TableData>());
                }
                SaveValuesTable(NORMAL_MODE);
                SaveValuesTable(SINGAL_MODE);
            }

            // Gives the first play-zone row the index-0 defaults, 70/40 with zero shifts.
            dataGridViewPlayZone[colSystolic.Index, 0].Value = sys[0];
            dataGridViewPlayZone[colDiastolic.Index, 0].Value = dia[0];
            dataGridViewPlayZone[colSystolicShift.Index, 0].Value = shiftDefault;
            dataGridViewPlayZone[colDiastolicShift.Index, 0].Value = shiftDefault;

            // Re-applies these row settings at run time; the designer had row resizing turned off.
            dataGridViewPlayZone.AllowUserToResizeRows = true;
            dataGridViewPlayZone.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            if (playZoneData.Count == 0)
            {
                // One list for each of the eight mode and row pairs: 2 modes × 4 rows.
                for (int i = 0; i < (TABLE_COUNT * ROW_COUNT); i++)
                {
                    playZoneData.Add(new List<TableData>());
                }
                // Each list gets its default row here, and the LoadPlayZoneTable calls inside also
                // attach the grid event handlers.
                InitPlayZoneTable();
            }

            // Period is read as milliseconds: the tick handlers add Period/1000.0 seconds per
            // tick.
            timer.Resolution = 100;
            timer.Period = 10;
            timer.Tick += new EventHandler(onOutputInflateTimer);
            // Both handlers share one tick; the inflate counter runs before the drop check, so the
            // check sees that tick's time.
            timer.Tick += new EventHandler(onAbortDetermination);

            //Edit
            int[] editColIndex = {colTestName.Index,
                                  colCondition.Index,
                                  colObservedResult.Index};

            // Registers test name, condition and observed result as the free-text columns of the
            // custom grid.
            dataGridViewPlayZone.SetEditTextBox(editColIndex, editColIndex.Length);
            //編輯状態下，滚动鼠标，单元格编辑会消失
            MouseWheel += new MouseEventHandler(onMouseWheel);
            
        }

        /// <summary>
        /// Exposes the delegate built in the constructor around BPTestHandler.
        /// </summary>
        public PelbeNor.BPTestCallback BloodPressureCallback
        {
            get { return bloodPressureCb; }
        }

        /// <summary>
        /// Reports whether the selected case is in the non-neonatal group. Reading it has side
        /// effects: it sets runningRowIndex to the selected row and loads threshold and
        /// inflateTimeLimit for that group. With no selected row it returns false and changes
        /// nothing.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (dataGridView.SelectedRows.Count == 0)
                {
                    return false;
                }

                // Even a plain property read moves runningRowIndex to the current selection.
                runningRowIndex = dataGridView.SelectedRows[0].Index;

                // Rows 2 and 3 exceed NEONATAL_INDEX_MAX (1) and count as adult; rows 0 and 1 are
                // neonatal.
                if (dataGridView.Rows[runningRowIndex].Index > NEONATAL_INDEX_MAX)
                {
                    this.threshold = 15;
                    this.inflateTimeLimit = 180;
                    return true;
                }
                else
                {
                    this.threshold = 5;
                    this.inflateTimeLimit = 90;
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the systolic value in the stored copy of the current play-zone row for the
        /// selected case and mode. An empty value gives -1, and with no matching stored row or no
        /// current cell it falls back to the class default. It reads the stored list, not the grid,
        /// so an unsaved edit is not visible yet.
        /// </summary>
        public int Systolic
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    // For example, in single-fault mode with result row 2 selected this gives list
                    // 4 + 2 = 6.
                    int index = GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell.RowIndex);
                    List < TableData > tables = playZoneData[index];

                    if (tables.Count != 0)
                    {
                        for (int i = 0; i < tables.Count; i++)
                        {
                            // This only matches when the play-zone row index is below
                            // tables.Count, so a grid row with no stored entry falls through to
                            // the default.
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if(tables[i].colValue[SYSTOLIC_POSITION] == null || tables[i].colValue[SYSTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                else
                                {
                                    // int.Parse throws when the stored text is not an integer; in
                                    // the grid, onCellValidating allows only integers into this
                                    // column.
                                    return int.Parse(tables[i].colValue[SYSTOLIC_POSITION].ToString());
                                }
                                
                            }
                        }
                    }
                }

                // Reading IsAdult here also sets threshold, inflateTimeLimit and runningRowIndex.
                if (IsAdult)
                    return sys[UtilConfig.AssistantAdult];
                else
                    return sys[UtilConfig.AssistantNenotal];
            }
        }
        /// <summary>
        /// Same lookup as Systolic, for the diastolic column: -1 for an empty stored value,
        /// otherwise the class default when there is no stored row.
        /// </summary>
        public int Diastolic
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    int index = GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell.RowIndex);
                    List<TableData> tables = playZoneData[index];

                    if (tables.Count != 0)
                    {
                        for (int i = 0; i < tables.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (tables[i].colValue[DIASTOLIC_POSITION] == null || tables[i].colValue[DIASTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                else
                                {
                                    return int.Parse(tables[i].colValue[DIASTOLIC_POSITION].ToString());
                                }

                            }
                        }
                    }
                }
                if (IsAdult)
                    return dia[UtilConfig.AssistantAdult];
                else
                    return dia[UtilConfig.AssistantNenotal];
            }
            
        }
        /// <summary>
        /// Has no stored per-row value; it always comes from hr and the patient class.
        /// </summary>
        public int HeartRate
        {
            get
            {
                if (IsAdult)
                    return hr[UtilConfig.AssistantAdult];
                else
                    return hr[UtilConfig.AssistantNenotal];
            }
        }
        /// <summary>
        /// Used by onEndEditCell as an argument to the range check on edited pressures.
        /// </summary>
        public double PulseVolume
        {
            get
            {
                if (IsAdult)
                    return pulseVol[UtilConfig.AssistantAdult];
                else
                    return pulseVol[UtilConfig.AssistantNenotal];
            }
        }
        /// <summary>
        /// Same lookup as Systolic, for the systolic shift column; without a stored row it returns
        /// shiftDefault instead of a class-based value.
        /// </summary>
        public int SystolicShift
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    int index = GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell.RowIndex);
                    List<TableData> tables = playZoneData[index];

                    if (tables.Count != 0)
                    {
                        for (int i = 0; i < tables.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (tables[i].colValue[SYSTOLIC_SHIFT_POSITION] == null || tables[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                else
                                {
                                    return int.Parse(tables[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                                }

                            }
                        }
                    }
                }
                return shiftDefault;
            }
        }
        /// <summary>
        /// Diastolic shift counterpart of SystolicShift, with the same -1 and shiftDefault results.
        /// </summary>
        public int DiastolicShift {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    int index = GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell.RowIndex);
                    List<TableData> tables = playZoneData[index];

                    if (tables.Count != 0)
                    {
                        for (int i = 0; i < tables.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (tables[i].colValue[DIASTOLIC_SHIFT_POSITION] == null || tables[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                else
                                {
                                    return int.Parse(tables[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                                }

                            }
                        }
                    }
                }
                return shiftDefault;
            }
        
        }

        /// <summary>
        /// Writes "*" into the indicator column of runningRowIndex while a run is active; when it
        /// ends, blanks that column on every row.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if (!running)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells["colIndicate"].Value = "";
                }
            }
            else
            {
                // runningRowIndex has to be current, so StartTest or an IsAdult read must have set
                // it first.
                dataGridView.Rows[runningRowIndex].Cells["colIndicate"].Value = "*";
            }
        }

        /// <summary>
        /// Delegate type that lets EnableButton queue itself onto the control's thread.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);

        /// <summary>
        /// Enables or disables both mode buttons and both grids. A call from another thread is
        /// re-posted with BeginInvoke and returns at once, so the change happens later on the UI
        /// thread.
        /// </summary>
        public void EnableButton(bool enable)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new UpdateUIEnable(EnableButton), new object[] { enable });
                return;
            }

            btnNormalMode.Enabled = enable;
            btnSingleMode.Enabled = enable;
            dataGridView.Enabled = enable;
            dataGridViewPlayZone.Enabled = enable;
        }
        //Clear retults
        public void ClearResult()
        {
            // Clears only the row last set as runningRowIndex, not the row shown as current.
            dataGridView.Rows[runningRowIndex].Cells["colMeasured"].Value = "";
            dataGridView.Rows[runningRowIndex].Cells["colError"].Value = "";

        }
        //選擇Table Row
        public void ItemBeSelected()
        {
            if (dataGridView.CurrentCell != null)
            {
                // Pushes the stored graph of the current play-zone row for the selected case out
                // through TableSelected.
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
        }
        //開始執行
        public void StartTest()
        {
            // All per-run state is reset before the timer starts, because tick handlers may run
            // right after timer.Start.
            overMaxPressure = false;
            firstStart = true;
            outputInflateCounter = 0;
            abortCounter = 0;

            // SelectedRows[0] throws if no row is selected, so a case must be selected before a
            // run.
            runningRowIndex = dataGridView.SelectedRows[0].Index;
            running = true;

            //selected DataGridViewRow.index
            timer.Start();

            int playZoneIndex = GetPlayZoneTableIndex(currentTableIndex, runningRowIndex);
            ResetPlayZoneChoosen(playZoneIndex);
            // Only the play-zone row used for this run stays checked in its list;
            // LoadPlayZoneTable later makes that row current again.
            playZoneData[playZoneIndex][dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }
        //執行結果
        public void StopTest()
        {
            // Clearing running first lets the saves below reload the graph, and lets play-zone
            // edits be handled again.
            running = false;
            timer.Stop();
            // Keeps the captured curve with the play-zone row that was just run, then saves the
            // verdict grid and the play-zone grid for the current mode.
            SaveGraphResult(currentTableIndex, dataGridView.CurrentCell.RowIndex, dataGridViewPlayZone.CurrentCell.RowIndex);
            SaveValuesTable(currentTableIndex);
            SavePlayZoneTable(currentTableIndex);
        }

        /// <summary>
        /// Appends one result node holding the column names, the mode settings, four result rows
        /// per mode, and, when asked, all eight play-zone lists. It expects four rows in each
        /// tableData list and always returns true.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot
            , bool playZoneSave = false)
        {
            //建立基礎Node
            XmlElement testResult = controller.CreateTestResultNode(xmlDoc);

            //Table Node
            XmlElement results = xmlDoc.CreateElement("TestResult");
            testResult.AppendChild(results);

            //Columns Node
            XmlElement columns = xmlDoc.CreateElement("Columns");

            //added "TestResult/Columns"
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement column = xmlDoc.CreateElement("Column");
                column.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                columns.AppendChild(column);
            }

            //added "TestResult/Columns"
            results.AppendChild(columns);

            Dictionary<string, string> settings = new Dictionary<string, string>()
            {
                {"NormalMode",btnNormalMode.Checked.ToString()},
                {"SingleMode",btnSingleMode.Checked.ToString()},
            };

            results.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            //tableData index對應Table名稱
            string[] tableName = new string[]
            {
                    "Normal Mode",
                    "Single Mode"
            };

            // Both modes are written whichever one is shown, so each mode's stored results appear
            // in the file.
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                XmlElement table = xmlDoc.CreateElement("Results");
                table.SetAttribute("name", tableName[i]);

                for (int j = 0; j < ROW_COUNT; j++)
                {
                    XmlElement tableItem = xmlDoc.CreateElement("Result");
                    // colValue holds grid columns 1 to 4 shifted down by one, so index 0 is the
                    // name and DATA_BEGIN to DATA_BEGIN+2 are limit, measured and verdict.
                    tableItem.SetAttribute("name", tableData[i][j].colValue[TEST_NAME].ToString());
                    tableItem.SetAttribute("inflatedTime", tableData[i][j].colValue[DATA_BEGIN] == null ? "" : tableData[i][j].colValue[DATA_BEGIN].ToString());
                    tableItem.SetAttribute("measured", tableData[i][j].colValue[DATA_BEGIN + 1] == null ? "" : tableData[i][j].colValue[DATA_BEGIN + 1].ToString());
                    tableItem.SetAttribute("verdict", tableData[i][j].colValue[DATA_BEGIN + 2] == null ? "" : tableData[i][j].colValue[DATA_BEGIN + 2].ToString());

                    table.AppendChild(tableItem);
                }
                results.AppendChild(table);
            }

            if (playZoneSave)
            {
                string playZone = "Play Zone ";
                // List i is named after its mode, i / 4, plus its number, e.g. list 6 becomes
                // "Play Zone Single Mode6"; LoadTestResult looks for these exact names.
                for (int i = 0; i < (TABLE_COUNT * ROW_COUNT); i++)
                {
                    XmlElement playzoneTable = xmlDoc.CreateElement("Results");
                    playzoneTable.SetAttribute("name", playZone + tableName[i / 4] + i.ToString());

                    for (int j = 0; j < playZoneData[i].Count; j++)
                    {
                        TableData tableRow = playZoneData[i][j];

                        XmlElement playzoneTableRow = xmlDoc.CreateElement("Result");
                        playzoneTableRow.SetAttribute("check", tableRow.check.ToString());
                        playzoneTableRow.SetAttribute("testName", tableRow.colValue[TEST_NAME] == null ? "" : tableRow.colValue[TEST_NAME].ToString());
                        playzoneTableRow.SetAttribute("condition", tableRow.colValue[CONDITION] == null ? "" : tableRow.colValue[CONDITION].ToString());
                        playzoneTableRow.SetAttribute("systolic", tableRow.colValue[SYSTOLIC_POSITION] == null ? "" : tableRow.colValue[SYSTOLIC_POSITION].ToString());
                        playzoneTableRow.SetAttribute("diastolic", tableRow.colValue[DIASTOLIC_POSITION] == null ? "" : tableRow.colValue[DIASTOLIC_POSITION].ToString());
                        playzoneTableRow.SetAttribute("systolicShift", tableRow.colValue[SYSTOLIC_SHIFT_POSITION] == null ? "" : tableRow.colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                        playzoneTableRow.SetAttribute("diastolicShift", tableRow.colValue[DIASTOLIC_SHIFT_POSITION] == null ? "" : tableRow.colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                        playzoneTableRow.SetAttribute("observedResult", tableRow.colValue[OBSERVED_RESULT] == null ? "" : tableRow.colValue[OBSERVED_RESULT].ToString());

                        playzoneTable.AppendChild(playzoneTableRow);
                    }
                    results.AppendChild(playzoneTable);
                }
            }
            
            //上層建立Node
            xmlRoot.AppendChild(testResult);

            return true;
        }

        /// <summary>
        /// Restores the mode buttons, both mode lists and all eight play-zone lists from a node
        /// written by SaveTestResult, then shows the checked mode. A missing setting leaves its
        /// button as it was, and an unparsable setting is ignored.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode node;
            //讀取File存取紀錄,Single/Normal狀態
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"NormalMode\"]");

            if (node != null)
            {
                try
                {
                    // Setting Checked raises onRadioBtnCheckedChange, which may switch the mode
                    // and reload both grids before the tables below are read.
                    btnNormalMode.Checked = bool.Parse(node.InnerText);
                }
                catch (Exception)
                {

                }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"SingleMode\"]");

            if (node != null)
            {
                try
                {
                    btnSingleMode.Checked = bool.Parse(node.InnerText);
                }
                catch (Exception)
                {

                }
            }

            //tableData index對應Table名稱
            Dictionary<string, string> modeSettings = new Dictionary<string, string>()
            {
                {"Normal Mode",btnNormalMode.Checked.ToString()},
                {"Single Mode",btnSingleMode.Checked.ToString()},
            };

            // Clears the result grid with handlers detached, so the clear does not trigger saves
            // or graph reloads.
            EnableEvents(false);
            dataGridView.Rows.Clear();
            EnableEvents(true);

            //Node字串
            string resultNode = "./TestResult/Results[@name=\"{0}\"]/Result";
            string node_text;
            XmlNodeList nodes;
            int j;
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                // The dictionary's insertion order maps index 0 to "Normal Mode" and 1 to "Single
                // Mode", the same names SaveTestResult writes.
                node_text = string.Format(resultNode, modeSettings.ElementAt(i).Key);
                nodes = xmlRoot.SelectNodes(node_text);

                if (nodes == null)
                {
                    return true;
                }
                j = 0;
                //load TestSettingTable
                foreach (XmlElement element in nodes)
                {
                    // Lists grow to fit the file's rows; extra stored rows beyond the file's count
                    // are kept.
                    if (tableData[i].Count <= j)
                    {
                        tableData[i].Add(new TableData(DATA_BEGIN + 3));
                    }

                    tableData[i][j].colValue[TEST_NAME] = element.GetAttribute("name");
                    tableData[i][j].colValue[DATA_BEGIN] = element.GetAttribute("inflatedTime");
                    tableData[i][j].colValue[DATA_BEGIN + 1] = element.GetAttribute("measured");
                    tableData[i][j].colValue[DATA_BEGIN + 2] = element.GetAttribute("verdict");
                    j++;
                }
                //記錄最後一個tableData值
                if (bool.Parse(modeSettings.ElementAt(i).Value))
                {
                    LoadValuesTable(i);
                    previousTableIndex = i;
                }
            }

            //各Alert列/頁 index對應Table名稱
            string playZone = "Play Zone ";

            // The keys rebuild the play-zone list names in SaveTestResult's order, so ElementAt(i)
            // matches list i.
            Dictionary<string, string> playZoneModeSettings = new Dictionary<string, string>()
            {
                {playZone + modeSettings.ElementAt(0).Key + "0", btnNormalMode.Checked.ToString()},
                {playZone + modeSettings.ElementAt(0).Key + "1", btnSingleMode.Checked.ToString()},
                {playZone + modeSettings.ElementAt(0).Key + "2", btnSingleMode.Checked.ToString()},
                {playZone + modeSettings.ElementAt(0).Key + "3", btnSingleMode.Checked.ToString()},
                {playZone + modeSettings.ElementAt(1).Key + "4", btnSingleMode.Checked.ToString()},
                {playZone + modeSettings.ElementAt(1).Key + "5", btnSingleMode.Checked.ToString()},
                {playZone + modeSettings.ElementAt(1).Key + "6", btnSingleMode.Checked.ToString()},
                {playZone + modeSettings.ElementAt(1).Key + "7", btnSingleMode.Checked.ToString()},
            };

            int playzoneRow = 0;
            //各Alert row
            for (int i = 0; i < (TABLE_COUNT * ROW_COUNT); i++)
            {
                node_text = string.Format(resultNode, playZoneModeSettings.ElementAt(i).Key);
                nodes = xmlRoot.SelectNodes(node_text);

                if (nodes == null)
                {
                    return true;
                }

                j = 0;

                //load PlayZoneTable
                foreach (XmlElement element in nodes)
                {
                    List<TableData> tables = playZoneData[i];
                    if (tables.Count <= j)
                    {
                        tables.Add(new TableData(PLAY_ZONE_COL_LEN));
                    }
                    TableData table = tables[j];

                    // bool.Parse throws if a row has no valid check attribute.
                    table.check = bool.Parse(element.GetAttribute("check"));
                    table.colValue[TEST_NAME] = element.GetAttribute("testName");
                    table.colValue[CONDITION] = element.GetAttribute("condition");
                    table.colValue[SYSTOLIC_POSITION] = element.GetAttribute("systolic");
                    table.colValue[DIASTOLIC_POSITION] = element.GetAttribute("diastolic");
                    table.colValue[SYSTOLIC_SHIFT_POSITION] = element.GetAttribute("systolicShift");
                    table.colValue[DIASTOLIC_SHIFT_POSITION] = element.GetAttribute("diastolicShift");
                    table.colValue[OBSERVED_RESULT] = element.GetAttribute("observedResult");

                    j++;
                }
                //show last PlayZone Table value
                if (bool.Parse(playZoneModeSettings.ElementAt(i / 4).Value))
                {
                    playzoneRow = i / 4;
                }
            }

            LoadPlayZoneTable(playzoneRow);
            return true;
        }


        /// <summary>
        /// Blanks measured times and verdicts, overwrites both mode snapshots from the visible grid
        /// so they hold identical rows, rebuilds the play-zone grid, and resets every play-zone
        /// list to one default row.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }
            SaveValuesTable(NORMAL_MODE);
            SaveValuesTable(SINGAL_MODE);

            dataGridViewPlayZone.Rows.Clear();
            // Systolic and Diastolic read the stored lists, which are reset only on the last line,
            // so these values come from before the reset.
            dataGridViewPlayZone[colSystolic.Index, 0].Value = Systolic;
            dataGridViewPlayZone[colDiastolic.Index, 0].Value = Diastolic;
            dataGridViewPlayZone[colSystolicShift.Index, 0].Value = shiftDefault;
            dataGridViewPlayZone[colDiastolicShift.Index, 0].Value = shiftDefault;
            ClearAllPlayZoneTableData();
        }

        //結果Table列數物件化
        //[0+][1+][2+][3+]
        //[4+][5+][6+][7+]
        private int GetPlayZoneTableIndex(int resultIndex, int resultCol)
        {
            // Maps a mode and result row to a playZoneData list: normal mode uses 0 to 3,
            // single-fault mode uses 4 to 7. An unknown mode falls back to list 0.
            if(resultIndex == NORMAL_MODE)
            {
                return resultCol;
            }
            else if(resultIndex == SINGAL_MODE)
            {
                return ROW_COUNT + resultCol;
            }
            return 0;
        }

        //結果Table列數物件化
        //[0+][1+][2+][3+]
        private int GetPlayZoneTableChoosenIndex(int tableIndex)
        {
            // Returns the first checked row of a list, or 0 when none is checked.
            List<TableData> tables = playZoneData[tableIndex];

            for (int i = 0; i < tables.Count; i++)
            {
                if (tables[i].check)
                {
                    return i;
                }
            }
            return 0;
        }
        //清除選取
        private void ResetPlayZoneChoosen(int tableIndex)
        {
            // Clears the checked flag of every row in one list, so at most one row ends up marked
            // by StartTest.
            foreach (TableData checkBox in playZoneData[tableIndex])
            {
                checkBox.check = false;
            }
        }
        //Table清除資訊
        private void ClearAllPlayZoneTableData()
        {
            // Clears the curves in the graph window when it exists, before the stored curve data
            // is dropped.
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ResetAllCurve();
            }

            for (int i = 0; i < playZoneData.Count; i++)
            {
                playZoneData[i].Clear();
                playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));
                // Reset rows always use index 0, 70/40, in every list, unlike InitPlayZoneTable,
                // which uses 120/80 for rows 2 and 3.
                playZoneData[i].Last().colValue[SYSTOLIC_POSITION] = sys[0];
                playZoneData[i].Last().colValue[DIASTOLIC_POSITION] = dia[0];
                playZoneData[i].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                playZoneData[i].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
            }
            //強制垃圾回收
            GC.Collect();
        }
        //停止後取得執行時間(秒)
        private void CalculateResult()
        {
            // Net time rounded to 0.1 s. For example, 92.35 - 1.2 = 91.15, which becomes 91.2;
            // that is above a neonatal limit of 90, so the verdict is Fail.
            double time = Math.Round((outputInflateCounter - abortCounter) * 10) / 10;
            dataGridView.Rows[runningRowIndex].Cells["colMeasured"].Value = string.Format("{0:0.0}", time);

            // Going over the pressure ceiling fails the run even when the time is within the
            // limit.
            if (time > inflateTimeLimit || overMaxPressure)
            {
                dataGridView.Rows[runningRowIndex].Cells["colError"].Style.ForeColor = Color.Red;
                dataGridView.Rows[runningRowIndex].Cells["colError"].Value = "Fail";
            }
            else
            {
                dataGridView.Rows[runningRowIndex].Cells["colError"].Style.ForeColor = Color.Black;
                dataGridView.Rows[runningRowIndex].Cells["colError"].Value = "Pass";
            }

            // Copies the verdict into the current mode's list right away, so a later mode switch
            // does not lose it.
            SaveValuesTable(currentTableIndex);
        }
        //Blood Pressure Status
        private void BPTestHandler(PelbeNor.BPAStatus status, double peakPressure, double inflataionTime,
                                double deflationTime, double totalTime)
        {
        }
        //存檔TestParam stop/item changed時
        //1.Running後第一次開始step1結束時存檔
        //2.TestParam有任何更動時最後結束step1時存檔
        //3.執行完step1再執行並更動時最後結束時儲存
        private void SaveValuesTable(int index)
        {
            List<TableData> tables = tableData[index];

            while (tables.Count != dataGridView.RowCount)
            {
                if (tables.Count < dataGridView.RowCount)
                {
                    tables.Add(new TableData(DATA_BEGIN + 3));
                }
                else
                {
                    tables.RemoveAt(tables.Count - 1);
                }
            }

            int colCount = 0;
            for (int row = 0; row < dataGridView.RowCount; row++)
            {
                colCount = 0;
                for (int col = 1; col < (DATA_END); col++)
                {
                    object value = dataGridView.Rows[row].Cells[col].Value;
                    if (value == null)
                    {
                        tables[row].colValue[colCount] = "";
                    }
                    else
                    {
                        tables[row].colValue[colCount] = value;
                    }
                    colCount++;
                }
            }
        }
        //讀取TestParam start時
        //1.選取不同TestParam時
        //2.Load TestResult時
        private void LoadValuesTable(int index)
        {
            EnableEvents(false);

            dataGridView.Rows.Clear();
            List<TableData> tables = tableData[index];

            // add rows if not enough
            while (dataGridView.RowCount != tables.Count)
            {
                dataGridView.Rows.Add();
            }

            int colCount = 0;
            for (int row = 0; row < tables.Count; row++)
            {
                colCount = 0;
                for (int col = 1; col < (DATA_END); col++)
                {
                    dataGridView.Rows[row].Cells[col].Value = tables[row].colValue[colCount];
                    // When the loop reaches grid column 3, the verdict stored in colValue[3]
                    // decides the colour of colError: text containing "Pass" is black, anything
                    // else red.
                    if (col == RESULT_VERDIC - 1 && tables[row].colValue[RESULT_VERDIC - 1] != null)
                    {
                        if (tables[row].colValue[RESULT_VERDIC - 1].ToString().Contains("Pass"))
                        {
                            dataGridView.Rows[row].Cells["colError"].Style.ForeColor = Color.Black;
                        }
                        else
                        {
                            dataGridView.Rows[row].Cells["colError"].Style.ForeColor = Color.Red;
                        }
                    }
                    colCount++;
                }

                dataGridView.Rows[row].ReadOnly = true;

            }
            EnableEvents(true);

        }
        //存檔PlayZone
        private void SavePlayZoneTable(int tableIndex)
        {
            //跟CheckBox有關的index
            int resultRowIndex = 0;
            if (dataGridView.CurrentCell != null)
            {
                resultRowIndex = dataGridView.CurrentCell.RowIndex;
            }

            List<TableData> tables = playZoneData[GetPlayZoneTableIndex(tableIndex, resultRowIndex)];

            while (tables.Count != dataGridViewPlayZone.RowCount)
            {
                if (tables.Count < dataGridViewPlayZone.RowCount)
                {
                    tables.Add(new TableData(PLAY_ZONE_COL_LEN));
                    tables.Last().colValue[SYSTOLIC_POSITION] = sys[0];
                    tables.Last().colValue[DIASTOLIC_POSITION] = dia[0];
                    tables.Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    tables.Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
                else
                {
                    tables.RemoveAt(tables.Count - 1);
                }
            }

            int colCount = 0;
            for (int row = 0; row < dataGridViewPlayZone.RowCount; row++)
            {
                colCount = 0;
                // Copies by column position, so the grid's column order has to match the
                // OBSERVED_RESULT and other position constants.
                for (int col = 0; col < tables[row].colValue.Count(); col++)
                {
                    object value = dataGridViewPlayZone.Rows[row].Cells[col].Value;
                    if (value == null)
                    {
                        tables[row].colValue[colCount] = "";
                    }
                    else
                    {
                        tables[row].colValue[colCount] = value;
                    }
                    colCount++;
                }
            }
        }
        //讀取PlayZone
        private void LoadPlayZoneTable(int tableIndex)
        {
            EnableEvents(false);

            dataGridViewPlayZone.Rows.Clear();

            //跟CheckBox有關的index
            int resultRowIndex = 0;
            if (dataGridView.CurrentCell != null)
            {
                resultRowIndex = dataGridView.CurrentCell.RowIndex;
            }

            List<TableData> tables = playZoneData[GetPlayZoneTableIndex(tableIndex, resultRowIndex)];

            // An empty list leaves the cleared grid as it is.
            if (tables.Count != 0)
            {
                while (dataGridViewPlayZone.RowCount != tables.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }

            int colCount = 0;
            int rowIndex = 0;
            for (int row = 0; row < tables.Count; row++)
            {
                TableData table = tables[row];

                // If several rows are checked, the last one wins; if none is, row 0 is used.
                if (table.check)
                {
                    rowIndex = row;
                }

                //default value setting
                for (int col = 0; col < table.colValue.Count(); col++)
                {
                    if (table.colValue[col].ToString() == "")
                    {
                        // Blank pressure values are filled in both the stored row and the grid,
                        // using Systolic or Diastolic and shiftDefault.
                        if (col == SYSTOLIC_POSITION)
                        {
                            table.colValue[col] = Systolic;
                        }
                        else if (col == DIASTOLIC_POSITION)
                        {
                            table.colValue[col] = Diastolic;
                        }
                        else if (col == SYSTOLIC_SHIFT_POSITION || col == DIASTOLIC_SHIFT_POSITION)
                        {
                            table.colValue[col] = shiftDefault;
                        }
                    }
                    dataGridViewPlayZone.Rows[row].Cells[col].Value = table.colValue[col];
                }
            }

            //目前row
            dataGridViewPlayZone.SetCurrentCell(rowIndex, TEST_NAME);
            // Records the row that now holds the graph, so the next selection change saves to the
            // right entry.
            prePlayZoneRowIndex = rowIndex;


            //非執行時，重新讀取Graph參數
            if (!running)
            {
                if (dataGridView.CurrentCell != null)
                {
                    LoadGraph(dataGridView.CurrentCell.RowIndex);
                }
            }
            EnableEvents(true);
        }
        //初始化PlayZone
        private void InitPlayZoneTable()
        {
            for (int i = 0; i < playZoneData.Count; i++)
            {
                //default value
                if (playZoneData[i].Count == 0)
                {
                    playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));
                    int assitant = 0;
                    if(i % 4 == 2 || i % 4 == 3)
                    {
                        assitant = 1;
                    }
                    playZoneData[i].Last().colValue[SYSTOLIC_POSITION] = sys[assitant];
                    playZoneData[i].Last().colValue[DIASTOLIC_POSITION] = dia[assitant];
                    playZoneData[i].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    playZoneData[i].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                    // The argument is a list number here, while LoadPlayZoneTable reads it as a
                    // mode index and maps it again through GetPlayZoneTableIndex.
                    LoadPlayZoneTable(i);
                }
            }
        }
        //update PlayZone內容
        private void UpadatePlayZoneTable()
        {
            if (running)
            {
                return;
            }

            if (dataGridViewPlayZone.IsCurrentCellDirty)
            {
                // 把字首或字尾的空白表示符號清除掉
                if (dataGridViewPlayZone.CurrentCell.Value == null)
                {
                    dataGridViewPlayZone.CurrentCell.Value = null;
                }
                else
                {
                    dataGridViewPlayZone.CurrentCell.Value =
                      dataGridViewPlayZone.CurrentCell.Value.ToString().Trim();
                }
                dataGridViewPlayZone.EndEdit();
            }
            //重新讀取PlayZone值
            LoadPlayZoneTable(currentTableIndex);
        }
        //轉換type double
        private bool DoubleParse(object obj, out double value)
        {
            value = 0.0;
            if (obj == null)
            {
                return false;
            }
            if (double.TryParse(obj.ToString(), out value))
            {
                return true;
            }
            return false;
        }
        //endedit dataGridView or dataGridViewPlayZone
        private void EndEdit()
        {
            if (previousTableIndex != currentTableIndex)
            {
                if (dataGridView.IsCurrentCellDirty)
                {
                    // 把字首或字尾的空白表示符號清除掉
                    if (dataGridView.CurrentCell.Value == null)
                    {
                        dataGridView.CurrentCell.Value = null;
                    }
                    else
                    {
                        dataGridView.CurrentCell.Value =
                          dataGridView.CurrentCell.Value.ToString().Trim();
                    }
                    dataGridView.EndEdit();

                }
                if (dataGridViewPlayZone.IsCurrentCellDirty)
                {
                    // 把字首或字尾的空白表示符號清除掉
                    if (dataGridViewPlayZone.CurrentCell.Value == null)
                    {
                        dataGridViewPlayZone.CurrentCell.Value = null;
                    }
                    else
                    {
                        dataGridViewPlayZone.CurrentCell.Value =
                          dataGridViewPlayZone.CurrentCell.Value.ToString().Trim();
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

        //聲音測試load graph資料
        private void LoadGraph(int rowIndex)
        {
            List<TableData> tables = playZoneData[GetPlayZoneTableIndex(currentTableIndex, rowIndex)];

            if (tables.Count <= 0)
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

            if (tables.Count <= dataGridViewPlayZone.CurrentCell.RowIndex)
            {
                return;
            }
            TableData table = tables[dataGridViewPlayZone.CurrentCell.RowIndex];

            if (TableSelected != null)
            {
                TableSelected(table.graphX, table.graphY);
            }
        }
        //存檔聲音測試load graph資料
        private bool SaveGraphResult(int resultTableIndex, int resultRowIndex, int playZoneRowIndex)
        {
            if (AssistantGraphForm.Instance == null)
            {
                return false;
            }
            //取得聲音點數
            int pointsCount = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if (pointsCount < 0)
            {
                return false;
            }

            //轉換至PlayZone的index
            int playZoneIndex = GetPlayZoneTableIndex(resultTableIndex, resultRowIndex);
            //playZoneData實沒有record時
            if (playZoneIndex >= playZoneData.Count)
            {
                return false;
            }

            //PlayZone的Table
            TableData table = playZoneData[playZoneIndex][playZoneRowIndex];

            if (table.graphX == null || table.graphX.Length < pointsCount)
            {
                table.graphX = new double[pointsCount];
            }

            if (table.graphY == null || table.graphY.Length < pointsCount)
            {
                table.graphY = new double[pointsCount];
            }

            AssistantGraphForm.Instance.GetCurvePoints(0, ref table.graphX, ref table.graphY);
            return true;
        }
        //資料修改後啟用使用讀檔可用性
        private void EnableEvents(bool enable)
        {
            if (enable)
            {
                dataGridView.CellEndEdit += new DataGridViewCellEventHandler(onEndEditCell);
                dataGridView.SelectionChanged += new EventHandler(onDataGridViewSelectionChanged);

                dataGridViewPlayZone.RemoveCell += new EventHandler(onRemoveCell);
                dataGridViewPlayZone.UserDeletingRow += new DataGridViewRowCancelEventHandler(onPlayZoneUserDeletingRow);
                dataGridViewPlayZone.RowsAdded += new DataGridViewRowsAddedEventHandler(onRowsAdded);
                dataGridViewPlayZone.EndEditCell += new EventHandler(onEndEditCell);
                dataGridViewPlayZone.CellValidating += new DataGridViewCellValidatingEventHandler(onCellValidating);
                dataGridViewPlayZone.SelectionChanged += new EventHandler(onPlayZoneDataGridSelectionChanged);
            }
            else
            {
                dataGridView.CellEndEdit -= new DataGridViewCellEventHandler(onEndEditCell);
                dataGridView.SelectionChanged -= new EventHandler(onDataGridViewSelectionChanged);

                dataGridViewPlayZone.RemoveCell -= new EventHandler(onRemoveCell);
                dataGridViewPlayZone.UserDeletingRow -= new DataGridViewRowCancelEventHandler(onPlayZoneUserDeletingRow);
                dataGridViewPlayZone.RowsAdded -= new DataGridViewRowsAddedEventHandler(onRowsAdded);
                dataGridViewPlayZone.EndEditCell -= new EventHandler(onEndEditCell);
                dataGridViewPlayZone.CellValidating -= new DataGridViewCellValidatingEventHandler(onCellValidating);
                dataGridViewPlayZone.SelectionChanged -= new EventHandler(onPlayZoneDataGridSelectionChanged);

            }

        }

        //編輯状態下，滚动鼠标，单元格编辑会消失
        private void onMouseWheel(object sender, MouseEventArgs e)
        {
            dataGridViewPlayZone.CloseTextBox();
        }
        //時間計數器
        private void onOutputInflateTimer(object sender, EventArgs e)
        {
            // On a new run, nothing is counted until pressure reaches threshold; after that, every
            // tick counts, including ticks where pressure has dropped.
            if (firstStart && MainForm.Instance.Pressure < threshold)
            {
                return;
            }

            firstStart = false;
            outputInflateCounter += timer.Period / 1000.0;
            dataGridView.Rows[runningRowIndex].Cells["colMeasured"].Value = string.Format("{0:0.0}",outputInflateCounter);


            // Uses the same net, rounded time as CalculateResult, so the run ends at the same
            // point at which the verdict would become Fail.
            if (Math.Round((outputInflateCounter - abortCounter) * 10) / 10 > inflateTimeLimit)
            {
                TestCompleted(this, null);
                CalculateResult();
            }
        }
        //均壓範圍內時間計數器
        private void onAbortDetermination(object sender, EventArgs e)
        {
            // Even rows, the self-measurement cases, wait 5 s and odd rows, the long-term cases,
            // wait 30 s. For example, on row 0 pressure drops at 40.0 s; after about 501 ticks
            // abortCounter passes 5, and the measured time is about 45.01 - 5.01 = 40.0.
            int waitTime = dataGridView.Rows[runningRowIndex].Index % 2 == 0 ? 5 : 30;
            // Reading IsAdult here also refreshes threshold and inflateTimeLimit for the running
            // row.
            int adultInteger = IsAdult ? 1 : 0;

            if (MainForm.Instance.Pressure > threshold)
            {
                abortCounter = 0;
                if (MainForm.Instance.Pressure > maxPressureLimit[adultInteger])
                {
                    TestCompleted(this, null);
                    overMaxPressure = true;
                    CalculateResult();
                }
            }
            //壓力穩定范围外怱略此次測試
            else if (outputInflateCounter == 0.0)
            {
                return;
            }
            else if (abortCounter > waitTime)
            {
                TestCompleted(this, null);
                CalculateResult();
            }
            else
            {
                abortCounter = abortCounter + timer.Period / 1000.0;
            }
        }

        //1.修改值有效值檢查
        //2.資料dataGridViewPlayZone/dataGridView修改後判斷是否刷新資料
        private void onEndEditCell(object sender, EventArgs e)
        {
            //確認目前選取儲存格
            double val = 0.0;
            int columnIndex = dataGridViewPlayZone.GetCurrentColumnIndex();
            int rowIndex = dataGridViewPlayZone.GetCurrentRowIndex();
            if (columnIndex >= 1 && columnIndex <= 5)
            {
                int emptyCount = 1;
                double systolic = 0.0;
                double diastolic = 0.0;
                double systolicShift = 0.0;
                double diastolicShift = 0.0;

                // Unparsable or empty cells read as 0.0 through DoubleParse.
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[colSystolic.Index].Value, out systolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[colDiastolic.Index].Value, out diastolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[colSystolicShift.Index].Value, out systolicShift);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[colDiastolicShift.Index].Value, out diastolicShift);

                if(emptyCount != 0 || dataGridViewPlayZone.GetCurrentColumnIndex() == DIASTOLIC_POSITION)
                {
                    if (double.TryParse(dataGridViewPlayZone.CurrentCell.Value.ToString(), out val))
                    {

                        int index = dataGridViewPlayZone.GetCurrentColumnIndex();

                        // Columns 1 to 3 are shifted down by one before the check (systolic 2
                        // becomes 1, diastolic 3 becomes 2); the shift columns 4 and 5 keep their
                        // index.
                        if(index < 4)
                        {
                            index -= 1;
                        }
                        //checkRange
                        systolic = systolic == 0.0 ? -1 : systolic;
                        diastolic = diastolic == 0.0 ? -1 : diastolic;

                        if (!Utils.CheckAssistantBloodPressure(index, 0,
                            systolic, diastolic,
                            PulseVolume, systolicShift, diastolicShift))
                        {
                            // The handler is detached while the cell is blanked so the blanking
                            // does not run this check again.
                            dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                            dataGridViewPlayZone.CurrentCell.Value = "";
                            dataGridViewPlayZone.EndEditCell += onEndEditCell;
                            MessageBox.Show("Out of range");
                        }
                    }

                }
                
            }

            EndEdit();
        }


        //load TableData與 PlayZone值值
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked) // 按下去才會變，放開不會
            {
                currentTableIndex = (int)(sender as RadioButton).Tag;
            }

            if (previousTableIndex != currentTableIndex)
            {
                // The graph of the mode being left is saved first, before EndEdit marks the switch
                // as handled and the reloads replace the grids.
                SaveGraphResult(previousTableIndex, preResultRowIndex, prePlayZoneRowIndex);
                EndEdit();
                LoadValuesTable(currentTableIndex);
                LoadPlayZoneTable(currentTableIndex);

            }
        }
        //確認playZone中Systolic/Diastolic值
        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // 檢查是否有內容，若有，必須只能為數字
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }

            if (sender == dataGridViewPlayZone)
            {
                // Only the four pressure and shift columns must hold whole numbers; the text
                // columns accept anything.
                if (e.ColumnIndex == SYSTOLIC_POSITION || e.ColumnIndex == DIASTOLIC_POSITION
                    || e.ColumnIndex == SYSTOLIC_SHIFT_POSITION || e.ColumnIndex == DIASTOLIC_SHIFT_POSITION)
                {
                    int newInteger;
                    if (!int.TryParse(e.FormattedValue.ToString(), out newInteger))
                    {
                        // Cancelling keeps focus in the cell until the value is an integer or
                        // empty.
                        e.Cancel = true; // 表不允許離開該欄
                    }
                }
            }
        }
        //aler table row change
        private void onDataGridViewSelectionChanged(object sender, EventArgs e)
        {
            // Saves the curve under the row being left, before preResultRowIndex moves to the new
            // row and the play zone reloads for it.
            SaveGraphResult(currentTableIndex, preResultRowIndex, prePlayZoneRowIndex);
            preResultRowIndex = dataGridView.CurrentCell.RowIndex;
            UpadatePlayZoneTable();
        }
        //playZone table row change
        private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {
            // During a run, selection changes neither save nor reload a curve, so the curve being
            // recorded stays tied to the row under test.
            if (!running)
            {
                if (dataGridView.CurrentCell != null)
                {
                    //確認是否已經存在此列CurrentCell
                    if (dataGridViewPlayZone.CurrentCell != null)
                    {
                        //有Row被選起時儲存聲音內容
                        SaveGraphResult(currentTableIndex, preResultRowIndex, prePlayZoneRowIndex);
                        prePlayZoneRowIndex = dataGridViewPlayZone.CurrentCell.RowIndex;
                    }
                    LoadGraph(dataGridView.CurrentCell.RowIndex);
                }
                
            }
        }
        /// <summary>
        /// The stored row leaves with the grid row the user deletes, so the rows after it keep
        /// their curves and marks. onRemoveCell then saves the remaining cells.
        /// </summary>
        private void onPlayZoneUserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // With no current result cell, the list for row 0 of the current mode is used.
            List<TableData> table = playZoneData[GetPlayZoneTableIndex(currentTableIndex, dataGridView.CurrentCell == null ? 0 : dataGridView.CurrentCell.RowIndex)];
            if (e.Row.Index < table.Count)
                table.RemoveAt(e.Row.Index);
        }

        //刪除playZone cell時儲存TableData至starage
        private void onRemoveCell(object sender, EventArgs e)
        {
            // After a cell is removed, the stored list is rewritten from the grid.
            SavePlayZoneTable(currentTableIndex);
        }
        //rows被add時
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // New play-zone rows get pressure defaults right away. Systolic and Diastolic may
            // return -1 or the class default, depending on the stored row at the current cell.
            dataGridViewPlayZone[colSystolic.Index, e.RowIndex].Value = Systolic;
            dataGridViewPlayZone[colDiastolic.Index, e.RowIndex].Value = Diastolic;
            dataGridViewPlayZone[colSystolicShift.Index, e.RowIndex].Value = shiftDefault;
            dataGridViewPlayZone[colDiastolicShift.Index, e.RowIndex].Value = shiftDefault;
        }
        
    }
}
