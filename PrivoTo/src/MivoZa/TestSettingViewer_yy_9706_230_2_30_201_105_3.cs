/*
 * Runs a timed pressure test under one of two conditions, normal (table 0) or single fault (table
 * 1), and keeps an editable settings table for each condition. A timer ticking every 1000 ms
 * samples MainForm.Instance.Pressure. Three tick handlers accumulate seconds and track rises and
 * falls around a threshold of 15. When a cycle ends, CalculateResult grades it and
 * UpdateResultText writes the result grid and can raise TestCompleted. Radio buttons set
 * currentTableIndex, which selects both the list of saved result cells in tables and the list of
 * settings rows in playZoneData. Switching saves the old row's curve and reloads both grids.
 * Callers are expected to run StartTest, then StopTest, and SaveTestResult and LoadTestResult move
 * all of this state to and from XML.
 */
using Multimedia;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;
using PelbeNor;

namespace MivoZa
{
    public partial class TestSettingViewer_yy_9706_230_2_30_201_105_3 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Uses the same 0 and 1 coding that CalculateResult stores in condiction for normal and
        /// single fault.
        /// </summary>
        enum Condition
        {
            Normal = 0,
            SingleFault = 1
        }

        /// <summary>
        /// Number of conditions. It sizes playZoneData and bounds the play zone loops in
        /// SaveTestResult and LoadTestResult, so it must equal the count of tables and the length
        /// of testModeNames.
        /// </summary>
        const int TABLE_COUNT = 2;

        /// <summary>
        /// Column indexes for dataGridViewPlayZone. They follow the order of the designer's
        /// Columns.AddRange: name 0, condition 1, systolic 2, diastolic 3, the two shifts 4 and 5,
        /// and observed result 6.
        /// </summary>
        const int TEST_NAME = 0;

        // Using for Condition column.
        const int NORMAL_MODE = 0;
        const int SINGAL_MODE = 1;

        const int CONDITION = 1;
        const int SYSTOLIC_POSITION = 2;
        const int DIASTOLIC_POSITION = 3;
        const int SYSTOLIC_SHIFT_POSITION = 4;
        const int DIASTOLIC_SHIFT_POSITION = 5;
        const int OBSERVED_RESULT = 6;
        /// <summary>
        /// Seven columns per stored row. SavePlayZoneTable copies grid cells by position up to this
        /// count, so it must match the grid's column count.
        /// </summary>
        const int PLAY_ZONE_COL_LEN = 7;

        /// <summary>
        /// Raised from UpdateResultText and UpdateRadioResultText on the UI thread once a result or
        /// the total-time limit ends the test.
        /// </summary>
        public EventHandler TestCompleted;
        /// <summary>
        /// Its Period is set to 1000 ms in the constructor, so each tick adds Period / 1000 = 1.0
        /// second to every counter it touches.
        /// </summary>
        Multimedia.Timer timer = new Multimedia.Timer();

        /// <summary>
        /// The comparisons differ: onOutputTimer and bHigh treat pressure &gt;= 15 as high, while
        /// counting a rise and recording relief samples need pressure &gt; 15. A reading of exactly
        /// 15 is therefore high but not counted.
        /// </summary>
        int threshold = 15;
        /// <summary>
        /// Pressures above threshold sampled during the limit phase while deflatedCounter is within
        /// deflatedRemainTime. BelowThreshold and ReliefPressure read it, and InitCounter replaces
        /// it.
        /// </summary>
        List<double> limitPressureList = new List<double>();

        /// <summary>
        /// Seconds at or above threshold since the last InitCounter. The determination handlers
        /// only test it against 0, so timing starts on the first tick that reaches threshold.
        /// </summary>
        double outputCounter = 0;
        /// <summary>
        /// Seconds of ticks whose previous reading was below threshold. CalculateResult floors it
        /// to one decimal place into deflatedTime.
        /// </summary>
        double deflatedCounter = 0.0;
        double reliefCounter = 0;

        /// <summary>
        /// Either "Pass" or "Fail" after a calculation. UpdateErrorTextColor shows anything other
        /// than "Pass" in red.
        /// </summary>
        string error = "";

        /// <summary>
        /// Set by CalculateResult: 0 appends a result row, 1 overwrites the single fixed row in
        /// UpdateResultText.
        /// </summary>
        int condiction = 0;

        /// <summary>
        /// Static defaults shared by all instances. They seed new play zone rows and are what the
        /// Systolic and Diastolic getters return when no stored row matches.
        /// </summary>
        private static int systolic = 120;
        private static int diastolic = 80;
        private static double pulseVol = 1.1;
        private static int shiftDefault = 0;

        /// <summary>
        /// Limits used in grading. A normal cycle fails at 6 rises, at more than 180 s of
        /// inflation, at less than 5 s of deflation or at more than 1800 s in total. A single fault
        /// cycle fails at 5 s of deflation or more.
        /// </summary>
        private static int limitDeterminations = 6;
        private static int inflatedRemainTime = 180;
        int deflatedRemainTime = 5;
        private static int totalTimeMax = 1800;

        /// <summary>
        /// Seconds for the whole test since the first rise. InitCounter leaves it alone; only
        /// StartTest, ClearAll and LoadTestResult reset or restore it.
        /// </summary>
        double outputTotalTime = 0.0;
        /// <summary>
        /// Seconds of ticks whose previous reading was high while not in the limit phase.
        /// </summary>
        double inflatingTime = 0.0;
        double deflatedTime = 0.0;

        /// <summary>
        /// Holds whether the previous tick's pressure was &gt;= threshold. It is reassigned only
        /// after the checks that read it, so those checks see the last tick, not the current one.
        /// </summary>
        bool bHigh = false;
        /// <summary>
        /// Set when pressure falls from high to below threshold. It marks the release phase until
        /// pressure rises again or a result is calculated.
        /// </summary>
        bool bLimit = false;

        /// <summary>
        /// Created in the constructor around BPTestHandler and handed out through
        /// BloodPressureCallback.
        /// </summary>
        private PelbeNor.BPTestCallback bloodPressureCb;

        /// <summary>
        /// LoadGraph raises this with the stored curve arrays of the selected play zone row. The
        /// arrays are null until SaveGraphResult has stored a curve for that row.
        /// </summary>
        public delegate void TableSelectedHandler(double[] x, double[] y);
        public TableSelectedHandler TableSelected;

        public PelbeNor.BPTestCallback BloodPressureCallback
        { 
            get { return bloodPressureCb; }
        }

        /// <summary>
        /// Also indexes tables and playZoneData; IsNormal is true only when it is 0.
        /// </summary>
        private int currentTableIndex = 0; // 當前表格的索引。

        /// <summary>
        /// EndEdit compares this with currentTableIndex to tell a table switch, where pending edits
        /// are committed, from an ordinary edit, where the grid is saved.
        /// </summary>
        private int previousTableIndex = 0; // 前一個表格的索引。

        /// <summary>
        /// The row whose curve is saved before the selection or table moves away from it.
        /// LoadPlayZoneTable and the selection handler keep it in step with the grid.
        /// </summary>
        private int prePlayZoneRowIndex = 0; // playzone的項目 索引。

        /// <summary>
        /// Stored in the radio buttons' Tag and cast to int to become currentTableIndex, so the
        /// values must match the table order in tables.
        /// </summary>
        enum RadioIndex
        {
            radioOtherNormal = 0,
            radioOtherSingleFault = 1
        }

        /// <summary>
        /// Counts low-to-high rises during a normal test. It is reset only for the whole test, not
        /// per cycle.
        /// </summary>
        int currentDetermination = 0;
        /// <summary>
        /// True between StartTest and StopTest. While set, neither selection changes nor table
        /// loads save or show curves.
        /// </summary>
        bool running = false;

        /// <summary>
        /// Snapshot taken by every normal CalculateResult. SaveTestResult writes it as Count and
        /// MaxDuration, and LoadTestResult restores the live counters from it.
        /// </summary>
        int normalDetermination = 0;
        double normalOutputTotalTime = 0.0;

        /// <summary>
        /// Flat lists of result-grid cells, four per row in column order: condition, inflate,
        /// deflate, judgement. SaveValuesTable fills them.
        /// </summary>
        List<object> otherNormalTable = new List<object>();
        List<object> otherSingleFaultTable = new List<object>();

        List<List<object>> tables = new List<List<object>>();

        /// <summary>
        /// One list of TableData rows per condition, each holding seven cell values, a check mark
        /// and the saved curve arrays.
        /// </summary>
        List<List<TableData>> playZoneData = new List<List<TableData>>();

        public TestSettingViewer_yy_9706_230_2_30_201_105_3()
        {
            // Must run first, since every step below uses the designer's controls.
            InitializeComponent();

            bloodPressureCb = new PelbeNor.BPTestCallback(BPTestHandler);

            // The play zone columns are already set to NotSortable in the designer; this covers
            // the result grid's columns.
            foreach (DataGridViewColumn column in dataGridView.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

            timer.Period = 1000;
            // Handlers run in the order they were attached, so onOutputTimer updates outputCounter
            // before the two determination handlers test it on the same tick. Only one
            // determination handler acts per tick, chosen by IsNormal.
            timer.Tick += new EventHandler(onOutputTimer);
            timer.Tick += new EventHandler(onNormalDetermination);
            timer.Tick += new EventHandler(onSingleFaultDetermination);

            // Adding order fixes index 0 as normal and 1 as single fault, matching RadioIndex.
            tables.Add(otherNormalTable);
            tables.Add(otherSingleFaultTable);

            btnOtherNormal.Tag = RadioIndex.radioOtherNormal;
            btnOtherSingleFault.Tag = RadioIndex.radioOtherSingleFault;

            // The list is new here, so this seeds one default row per table. Each seeded table is
            // loaded into the grid in turn, leaving table 1's default row showing while
            // currentTableIndex is 0. Both rows hold the same defaults.
            if(playZoneData.Count == 0)
            {
                for (int i = 0; i < TABLE_COUNT; i++)
                {
                    playZoneData.Add(new List<TableData>());
                }
                InitPlayZoneTable();
            }

            // Needs row 0, which the seeding above guarantees.
            dataGridViewPlayZone.CurrentCell = dataGridViewPlayZone.Rows[0].Cells[0];

            int[] colIndexs = { TEST_NAME, CONDITION, OBSERVED_RESULT };
            // Passes the grid the three text columns (name, condition and observed result) and
            // their count of 3.
            dataGridViewPlayZone.SetEditTextBox(colIndexs, colIndexs.Length);

            // Process the scroll
            MouseWheel += onMouseWheel;
        }

        public delegate void updateResultText();

        public delegate void updateRadioResultText();

        private delegate void UpdateUIEnable(bool enable);
        /// <summary>
        /// BeginInvoke queues the change and returns at once, so a caller on another thread returns
        /// before the controls change.
        /// </summary>
        public void EnableBtn(bool enable)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateUIEnable(EnableBtn), enable);
            }
            else
            {
                btnOtherNormal.Enabled = enable;
                btnOtherSingleFault.Enabled = enable;
                dataGridView.Enabled = enable;
                dataGridViewPlayZone.Enabled = enable;
            }
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so a false-then-true pair leaves
        /// exactly one subscription. Two true calls in a row would attach every handler twice.
        /// LoadPlayZoneTable brackets its refill with this so programmatic row adds and selection
        /// changes do not fire.
        /// </summary>
        void EnableEvents(bool enable)
        {
            if (enable)
            {
                dataGridViewPlayZone.RemoveCell += new EventHandler(onRemoveCell);
                dataGridViewPlayZone.UserDeletingRow += new DataGridViewRowCancelEventHandler(onPlayZoneUserDeletingRow);
                dataGridViewPlayZone.RowsAdded += new DataGridViewRowsAddedEventHandler(onRowsAdded);
                dataGridViewPlayZone.EndEditCell += new EventHandler(onEndEditCell);
                dataGridViewPlayZone.CellValidating += new DataGridViewCellValidatingEventHandler(onCellValidating);
                dataGridViewPlayZone.SelectionChanged += new EventHandler(onPlayZoneDataGridSelectionChanged);
            }
            else
            {
                dataGridViewPlayZone.RemoveCell -= new EventHandler(onRemoveCell);
                dataGridViewPlayZone.UserDeletingRow -= new DataGridViewRowCancelEventHandler(onPlayZoneUserDeletingRow);
                dataGridViewPlayZone.RowsAdded -= new DataGridViewRowsAddedEventHandler(onRowsAdded);
                dataGridViewPlayZone.EndEditCell -= new EventHandler(onEndEditCell);
                dataGridViewPlayZone.CellValidating -= new DataGridViewCellValidatingEventHandler(onCellValidating);
                dataGridViewPlayZone.SelectionChanged -= new EventHandler(onPlayZoneDataGridSelectionChanged);
            }    
        }

        /// <summary>
        /// Only tables with no rows get a default row. The loop reloads the grid for each one, so
        /// the last seeded table is what the grid shows.
        /// </summary>
        void InitPlayZoneTable()
        {
            for (int i = 0; i < playZoneData.Count; i++)
            {
                var tableData = playZoneData[i];
                if (tableData.Count == 0)
                {
                    tableData.Add(new TableData(PLAY_ZONE_COL_LEN));
                    tableData.Last().colValue[SYSTOLIC_POSITION] = systolic;
                    tableData.Last().colValue[DIASTOLIC_POSITION] = diastolic;
                    tableData.Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    tableData.Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                    LoadPlayZoneTable(i);
                }
            }
        }

        /// <summary>
        /// Clears every row's check mark so that StartTest can mark exactly the row being tested.
        /// LoadPlayZoneTable later selects that row.
        /// </summary>
        void ResetPlayZoneChoosen(int tableIndex)
        {
            var tableData = playZoneData[tableIndex];
            foreach (var data in tableData)
            {
                data.check = false;
            }
        }

        /// <summary>
        /// Resets each table to one default row and clears the graph form's curves. The grid itself
        /// is not reloaded here.
        /// </summary>
        void ClearAllPlayZoneTableData()
        {
            if(PrivoTo.AssistantGraphForm.Instance != null)
            {
                PrivoTo.AssistantGraphForm.Instance.ResetAllCurve();
            }
            for (int i = 0; i < playZoneData.Count; i++)
            {
                playZoneData[i].Clear();
                playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));
                playZoneData[i].Last().colValue[SYSTOLIC_POSITION] = systolic;
                playZoneData[i].Last().colValue[DIASTOLIC_POSITION] = diastolic;
                playZoneData[i].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                playZoneData[i].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
            }          
            GC.Collect();
        }

        /// <summary>
        /// First makes the stored row count equal the grid's. It appends default rows or drops rows
        /// from the end, then overwrites every stored cell from the grid. For example, a grid of 3
        /// rows against 1 stored row gets two default rows appended, and then all three are copied
        /// from the grid. Dropping from the end keeps rows aligned only because
        /// onPlayZoneUserDeletingRow has already removed the deleted row's entry.
        /// </summary>
        void SavePlayZoneTable(int tableIndex)
        {
            var tableData = playZoneData[tableIndex];

            while (tableData.Count != dataGridViewPlayZone.RowCount)
            {
                if (tableData.Count < dataGridViewPlayZone.RowCount)
                {
                    tableData.Add(new TableData(PLAY_ZONE_COL_LEN));
                    tableData.Last().colValue[SYSTOLIC_POSITION] = systolic;
                    tableData.Last().colValue[DIASTOLIC_POSITION] = diastolic;
                    tableData.Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    tableData.Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
                else
                {
                    tableData.RemoveAt(tableData.Count - 1);
                }
            }


            int colIndex = 0;
            for (int i = 0; i < dataGridViewPlayZone.RowCount; i++)
            {
                colIndex = 0;
                for (int j = 0; j < tableData[i].colValue.Count(); j++)
                {
                    object obj = dataGridViewPlayZone.Rows[i].Cells[j].Value;
                    // Empty cells are stored as "" rather than null, so later ToString calls and
                    // blank checks on colValue work.
                    if (obj == null)
                        tableData[i].colValue[colIndex] = "";
                    else
                        tableData[i].colValue[colIndex] = obj;
                    colIndex++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from the stored rows with the grid events detached. This prevents
        /// onRowsAdded from overwriting loaded values and stops selection changes from saving
        /// curves into the wrong row during the refill.
        /// </summary>
        void LoadPlayZoneTable(int tableIndex)
        {
            EnableEvents(false);

            dataGridViewPlayZone.Rows.Clear();

            var tableData = playZoneData[tableIndex];

            if (tableData.Count != 0)
            {
                while (dataGridViewPlayZone.RowCount != tableData.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }

            // 查詢check欄位用來篩選狀態。
            int checkIndex = 0;
            // The last stored row with check set becomes the selected row; when no row is checked,
            // row 0 is selected.
            for (int i = 0; i < tableData.Count; i++)
            {
                var data = tableData[i];
                if (data.check)
                    checkIndex = i;
                for (int j = 0; j < data.colValue.Count(); j++)
                {
                    // Blank systolic and diastolic entries are filled from the Systolic and
                    // Diastolic properties, which fall back to 120 and 80. Blank shifts get 0, and
                    // the fill is written back into the stored row as well as the grid. Blank
                    // name, condition and result cells stay blank.
                    if(data.colValue[j].ToString() == "")
                    {
                        if(j == SYSTOLIC_POSITION)
                        {
                            data.colValue[j] = Systolic;
                        }
                        else if (j == DIASTOLIC_POSITION)
                        {
                            data.colValue[j] = Diastolic;
                        }
                        else if(j== SYSTOLIC_SHIFT_POSITION || j == DIASTOLIC_SHIFT_POSITION)
                        {
                            data.colValue[j] = shiftDefault;
                        }
                    }
                    dataGridViewPlayZone.Rows[i].Cells[j].Value = data.colValue[j];
                }
            }

            // prePlayZoneRowIndex is synced to the selected row so the next SaveGraphResult writes
            // into it.
            dataGridViewPlayZone.SetCurrentCell(checkIndex, 0);
            prePlayZoneRowIndex = checkIndex;
            if (!running)
            {
                if(dataGridView.CurrentCell != null)
                    LoadGraph();
            }

            EnableEvents(true);
        }
        /// <summary>
        /// Gives 0 and false for null or non-numeric input. onEndEditCell ignores the return, so a
        /// blank cell reads as 0.
        /// </summary>
        bool DoubleParse(object obj, out double value)
        {
            value = 0;
            if (obj != null)
            {
                if (double.TryParse(obj.ToString(), out value))
                {
                    return true;
                }

            }
            return false;
        }

        // 為了解決編輯文字後，再進行編輯時，仍然出現編輯文字的問題，把原本的EndEditCell改為EndEdit來處理。
        void EndEdit()
        {
            // After a table switch, a pending edit is trimmed and committed, and the indexes are
            // made equal. Otherwise the grid is saved into the current table.
            // onRadioBtnCheckedChange takes the first branch, and ordinary cell edits take the
            // second.
            if (previousTableIndex != currentTableIndex)
            {
                if(dataGridViewPlayZone.IsCurrentCellDirty)
                {
                    if (dataGridViewPlayZone.CurrentCell.Value == null)
                    {
                        dataGridViewPlayZone.CurrentCell.Value = null;
                    }
                    else
                    {
                        //Trimming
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
        /// Copies curve 0 from the graph form into the given stored row. It returns false when the
        /// form does not exist or reports a negative point count. An array is reallocated only when
        /// missing or shorter than the curve, so a longer array from an earlier save is reused. The
        /// row index must exist in that table.
        /// </summary>
        bool SaveGraphResult(int resultTableIndex, int playZoneRowIndex)
        {
            if (PrivoTo.AssistantGraphForm.Instance == null)
                return false;
            int curvePointSize = PrivoTo.AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if (curvePointSize < 0)
            {
                return false;
            }

            var tableData = playZoneData[resultTableIndex][playZoneRowIndex];
            if (tableData.graphX == null || tableData.graphX.Length < curvePointSize)
            {
                tableData.graphX = new double[curvePointSize];
            }
            if (tableData.graphY == null || tableData.graphY.Length < curvePointSize)
            {
                tableData.graphY = new double[curvePointSize];
            }

            PrivoTo.AssistantGraphForm.Instance.GetCurvePoints(0, ref tableData.graphX, ref tableData.graphY);
            return true;
        }

        /// <summary>
        /// 測試環境表格的每個項目都有自己的資料，可以用來取得項目的曲線資料進行顯示。
        /// </summary>
        void LoadGraph()
        {
            int tableindex = currentTableIndex;

            var tableData = playZoneData[tableindex];
            // With no stored rows or no selected cell, the graph is cleared instead of sending
            // stale arrays.
            if (tableData.Count <= 0)
            {
                if (PrivoTo.AssistantGraphForm.Instance != null)
                {
                    PrivoTo.AssistantGraphForm.Instance.ResetAllCurve();
                }
                return;
            }

            if (dataGridViewPlayZone.CurrentCell == null)
            {
                if (PrivoTo.AssistantGraphForm.Instance != null)
                {
                    PrivoTo.AssistantGraphForm.Instance.ResetAllCurve();
                }
                return;
            }
            else
            {
                // 這裡會遇到一個問題，就是當測試環境表格為空時，上面只處理了tableData的索引，但是沒有考慮currentRowIndex為-1的狀況，這樣會存取陣列錯誤。
                if (tableData.Count <= dataGridViewPlayZone.CurrentCell.RowIndex)
                {
                    return;
                }
                var playzoneTableData = tableData[dataGridViewPlayZone.CurrentCell.RowIndex];
                if(TableSelected != null)
                {
                    TableSelected(playzoneTableData.graphX, playzoneTableData.graphY);
                }
            }            
        }

        /// <summary>
        /// Counts seconds at or above threshold. Since the other handlers only check it for 0, it
        /// acts as the gate that starts a cycle.
        /// </summary>
        void onOutputTimer(object sender, EventArgs e)
        {
            double pressure = MainForm.Instance.Pressure;

            if (pressure < threshold)
                return;

            outputCounter += timer.Period / 1000.0;
        }

        /// <summary>
        /// Worked trace with readings 20, 20, 10 and later 20. Tick 1 adds 1 s of deflation and
        /// counts a rise (determination 1). Tick 2 adds inflation, and tick 3 adds inflation again
        /// and enters the limit phase. Later low ticks add deflation. At the next 20, bHigh and
        /// bLimit are both true, so the cycle is graded. After InitCounter, bHigh is false, and the
        /// following high tick counts the new rise.
        /// </summary>
        void onNormalDetermination(object sender, EventArgs e)
        {
            double pressure = MainForm.Instance.Pressure;

            // Normal
            if (!IsNormal)
                return;

            if (outputCounter == 0.0)
                return;
            
            outputTotalTime += timer.Period / 1000.0;

            if (!bHigh)
                deflatedCounter += timer.Period / 1000.0;

            if (bHigh && !bLimit)
                inflatingTime += timer.Period / 1000.0;

            // Needs the previous tick low and pressure strictly above threshold, so the rise that
            // ends a cycle is counted on the tick after grading.
            if (!bLimit && !bHigh && pressure > threshold)
                currentDetermination++;

            if (!bLimit && bHigh && pressure < threshold)
                bLimit = true;

            // Updates the radio text every tick. That call also ends the test once the total
            // passes 1800 s.
            UpdateRadioResultText();

            bHigh = pressure >= threshold ? true : false;

            if (bHigh && bLimit)
            {
                bLimit = false;
                CalculateResult();
            }
        }

        /// <summary>
        /// Grading happens when pressure that climbed back above threshold during the limit phase
        /// falls below threshold again, provided at least one recorded sample exceeds threshold.
        /// Samples and relief seconds are gathered only while deflatedCounter is at most
        /// deflatedRemainTime (5 s).
        /// </summary>
        void onSingleFaultDetermination(object sender, EventArgs e)
        {
            double pressure = MainForm.Instance.Pressure;

            // Single Fault
            if (IsNormal)
                return;

            if (outputCounter == 0.0)
                return;

            outputTotalTime += timer.Period / 1000.0;

            if (!bHigh)
                deflatedCounter += timer.Period / 1000.0;

            if (bHigh && !bLimit)
                inflatingTime += timer.Period / 1000.0;

            if (bHigh && pressure < threshold  && bLimit && BelowThreshold() == false)
            {
                bLimit = false;
                CalculateResult();
            }

            if (!bLimit && bHigh && pressure < threshold)
                bLimit = true;

            bHigh = pressure >= threshold ? true : false;

            // Each counted sample adds one second to reliefCounter, so ReliefPressure effectively
            // limits how many ticks pressure stayed above threshold after the release.
            if (bLimit && deflatedCounter <= deflatedRemainTime && pressure > threshold)
            {
                limitPressureList.Add(pressure);
                reliefCounter += timer.Period / 1000.0;
            }

            if (BelowThreshold() && deflatedCounter >= deflatedRemainTime)
                CalculateResult();
        }

        /// <summary>
        /// Both radio buttons share this handler, so one switch can call it twice. The previous !=
        /// current test limits the save-and-load block to the call that changes the index. That
        /// block saves the old row's curve, shows the new table's results (single fault uses the
        /// fixed one-row layout), commits pending edits and reloads the settings grid.
        /// </summary>
        void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            string normalText = "正常状态≥5";
            string singleFaultText = "单一故障状态<5";

            previousTableIndex = currentTableIndex;
            if(btnOtherNormal.Checked)
            {
                currentTableIndex = (int)btnOtherNormal.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = string.Format("放气时间({0})", normalText);
            }               
            else if (btnOtherSingleFault.Checked)
            {
                // Runs before the index changes, so row 0 of the result grid carries the single
                // fault label even if no switch follows.
                InitSingleFaultTable();
                currentTableIndex = (int)btnOtherSingleFault.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = string.Format("放气时间({0})", singleFaultText);
            }                

            if (previousTableIndex != currentTableIndex)
            {
                // Grid edits reach playZoneData through onEndEditCell and onRemoveCell; only the
                // curve is saved here.
                SaveGraphResult(previousTableIndex, prePlayZoneRowIndex);
                if(!IsNormal)
                    LoadValuesTable(tables[currentTableIndex], true);
                else
                    LoadValuesTable(tables[currentTableIndex], false);
                EndEdit();
                LoadPlayZoneTable(currentTableIndex);
            }
        }

        // To resolve the editing problem.
        private void onEndEditCell(object sender, EventArgs e)
        {
            double value = 0.0;
            // Indexes come from the grid, not the event args, so the check applies to the cell the
            // grid considers current.
            int colIndex = dataGridViewPlayZone.GetCurrentColumnIndex();
            int rowIndex = dataGridViewPlayZone.GetCurrentRowIndex();
            
            // Out of range parameter check.
            if (colIndex >= CONDITION && colIndex <= DIASTOLIC_SHIFT_POSITION)
            {
                int testMode = 1; // 當前暫時只負責測試Single Fault模式，所以都固定是1.
                double systolic = 0.0;
                double diastolic = 0.0;
                double systolic_shift = 0.0;
                double diastolic_shift = 0.0;

                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[SYSTOLIC_POSITION].Value, out systolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[DIASTOLIC_POSITION].Value, out diastolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[SYSTOLIC_SHIFT_POSITION].Value, out systolic_shift);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[DIASTOLIC_SHIFT_POSITION].Value, out diastolic_shift);

                // 禁止使用0
                systolic = systolic == 0 ? -1 : systolic;
                diastolic = diastolic == 0 ? -1 : diastolic;

                // testMode is fixed at 1, so the range check runs for every column from 1 to 5.
                if( testMode != 0  || dataGridViewPlayZone.GetCurrentColumnIndex() == DIASTOLIC_POSITION)
                {
                    if (double.TryParse(dataGridViewPlayZone.CurrentCell.Value.ToString(), out value))
                    {
                        // The normal data determination is ignored for this moment.
                        if (PrivoTo.Utils.CheckAssistantBloodPressure(dataGridViewPlayZone.GetCurrentColumnIndex() -1, 0, systolic, diastolic, PulseVolume, systolic_shift, diastolic_shift) == false)
                        {
                            // Remove event EndEditCell temporary and set the cell value EMPTY to avoid the recursive triggering of onEndEditCell.
                            dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                            dataGridViewPlayZone.CurrentCell.Value = "";
                            dataGridViewPlayZone.EndEditCell += onEndEditCell;
                            MessageBox.Show("Out of range");
                        }
                    }
                }
            }

            // Runs whether or not the value passed, so a blanked cell is saved as "" into
            // playZoneData.
            EndEdit();
        }

        /// <summary>
        /// Blank input passes. Systolic, diastolic and the two shifts must parse as int, so "120"
        /// is accepted and "120.5" is cancelled, keeping the user in the cell. This also keeps the
        /// int.Parse calls in the pressure getters from meeting decimals.
        /// </summary>
        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
                return;
            if (sender == dataGridViewPlayZone)
            {
                if (e.ColumnIndex == SYSTOLIC_POSITION 
                 || e.ColumnIndex == DIASTOLIC_POSITION 
                 || e.ColumnIndex == SYSTOLIC_SHIFT_POSITION 
                 || e.ColumnIndex == DIASTOLIC_SHIFT_POSITION)
                {
                    int number;
                    if (!int.TryParse(e.FormattedValue.ToString(), out number))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: the curve is saved into the row being left, using prePlayZoneRowIndex,
        /// before the index moves to the new row and that row's curve is shown.
        /// </summary>
        void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {
            if (!running)
            {
                if (dataGridView.CurrentCell != null)
                {
                    if (dataGridViewPlayZone.CurrentCell != null)
                    {
                        SaveGraphResult(currentTableIndex, prePlayZoneRowIndex);
                        prePlayZoneRowIndex = dataGridViewPlayZone.CurrentCell.RowIndex;
                    }
                    LoadGraph();
                }
            }
        }

        /// <summary>
        /// The stored row leaves with the grid row the user deletes, so the rows after it keep
        /// their curves and marks. onRemoveCell then saves the remaining cells.
        /// </summary>
        void onPlayZoneUserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            List<TableData> table = playZoneData[currentTableIndex];
            // A grid row that was never saved has no stored twin, so nothing is removed for it.
            if (e.Row.Index < table.Count)
                table.RemoveAt(e.Row.Index);
        }

        void onRemoveCell(object sender, EventArgs e)
        {
            // 將dataGridViewPlayZone中刪除的物件同步存到playZoneData list物件當中。
            SavePlayZoneTable(currentTableIndex);
        }

        /// <summary>
        /// Fills the first added row from Systolic and Diastolic. A new row therefore copies the
        /// selected row's stored pressures, gets -1 when those are blank, or gets 120/80 when no
        /// stored row matches the current cell.
        /// </summary>
        void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridViewPlayZone[SYSTOLIC_POSITION, e.RowIndex].Value = Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, e.RowIndex].Value = Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
        }

        /// <summary>
        /// Closes the grid's text box on a mouse wheel.
        /// </summary>
        void onMouseWheel(object sender, MouseEventArgs e)
        {
            dataGridViewPlayZone.CloseTextBox();
        }

        /// <summary>
        /// Returns the stored systolic value of the row at the grid's current cell. For example, a
        /// stored "135" returns 135 and a blank returns -1. When there is no current cell, the
        /// table is empty or the row is beyond the stored rows, it returns 120. Non-integer stored
        /// text makes int.Parse throw.
        /// </summary>
        public int Systolic
        {
            get 
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    var tableData = playZoneData[currentTableIndex];
                    if (tableData.Count != 0)
                    {
                        for (int i = 0; i < tableData.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (tableData[i].colValue[SYSTOLIC_POSITION] == null
                                    || tableData[i].colValue[SYSTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                else
                                {
                                    return int.Parse(tableData[i].colValue[SYSTOLIC_POSITION].ToString());
                                }
                            }
                        }
                    }
                }
                return systolic; 
            }
        }
        /// <summary>
        /// Same lookup on the diastolic column, falling back to 80.
        /// </summary>
        public int Diastolic
        {
            get
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    var tableData = playZoneData[currentTableIndex];
                    if (tableData.Count != 0)
                    {


                        for (int i = 0; i < tableData.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (tableData[i].colValue[DIASTOLIC_POSITION] == null
                                    || tableData[i].colValue[DIASTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                else
                                {
                                    return int.Parse(tableData[i].colValue[DIASTOLIC_POSITION].ToString());
                                }
                            }
                        }
                    }
                }
                return diastolic; 
            }
        }
        /// <summary>
        /// A fixed value of 1.1, passed into the range check in onEndEditCell.
        /// </summary>
        public double PulseVolume
        {
            get 
            {
                return pulseVol;
            }
        }
        /// <summary>
        /// Same lookup on the systolic shift column. The fallback is shiftDefault.
        /// </summary>
        public int EnvelopeSys
        {
            get 
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    var tableData = playZoneData[currentTableIndex];
                    if (tableData.Count != 0)
                    {



                        for (int i = 0; i < tableData.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (tableData[i].colValue[SYSTOLIC_SHIFT_POSITION] == null
                                    || tableData[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                else
                                {
                                    return int.Parse(tableData[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString());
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
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    var tableData = playZoneData[currentTableIndex];
                    if (tableData.Count != 0)
                    {

                        for (int i = 0; i < tableData.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (tableData[i].colValue[DIASTOLIC_SHIFT_POSITION] == null
                                    || tableData[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                else
                                {
                                    return int.Parse(tableData[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                                }
                            }
                        }
                    }
                }

                return shiftDefault; 
            }
        }

        public bool IsNormal
        {
            get
            {
                if (currentTableIndex != 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Truncates deflation to tenths: 7.38 becomes floor(73.8) / 10 = 7.3. The current table
        /// then picks which grading runs.
        /// </summary>
        void CalculateResult()
        {
            deflatedTime = Math.Floor(deflatedCounter * 10) / 10.0;

            if (IsNormal)
            {
                condiction = 0;
                CalcNormalResult();
            }  
            else
            {
                condiction = 1;
                CalcSingleFaultResult();
            }

            UpdateResultText();
        }

        /// <summary>
        /// The snapshot is taken before the checks, so Count and MaxDuration reflect the latest
        /// cycle even when it fails. Checks run in order and the first failure wins. For example, 6
        /// rises fails regardless of timing, and 4.9 s of deflation fails when the count and
        /// inflation are within limits.
        /// </summary>
        void CalcNormalResult()
        {
            normalDetermination = currentDetermination;
            normalOutputTotalTime = outputTotalTime;

            if (currentDetermination >= limitDeterminations)
            {
                error = "Fail";
                return;
            }

            if (inflatingTime > inflatedRemainTime)
            {
                error = "Fail";
                return;
            }

            // Normal
            if (deflatedTime < deflatedRemainTime)
            {
                condiction = 0;
                error = "Fail";
                return;
            }

            if (outputTotalTime > totalTimeMax)
            {
                error = "Fail";
                return;
            }

            error = "Pass";
        }

        /// <summary>
        /// Uses the opposite deflation rule from normal: 5.0 s or more fails, and 4.9 s goes on to
        /// the relief check.
        /// </summary>
        void CalcSingleFaultResult()
        {
            if (deflatedTime >= deflatedRemainTime)
            {
                error = "Fail";
                return;
            }

            if (ReliefPressure() == false)
            {
                error = "Fail";
                return;
            }

            error = "Pass";
        }

        /// <summary>
        /// In single fault mode, row 0 keeps its label and has its three result cells blanked, so
        /// that row must exist. In normal mode every row is removed.
        /// </summary>
        public void ClearResult()
        {
            if (!IsNormal)
            {
                dataGridView.Rows[0].Cells["colInflate"].Value = "";
                dataGridView.Rows[0].Cells["colDeflate"].Value = "";
                dataGridView.Rows[0].Cells["colError"].Value = "";
            }
            else
            {
                dataGridView.Rows.Clear();
            }
        }

        void BPTestHandler(PelbeNor.BPAStatus status, Double peakPressure, Double inflataionTime, Double deflationTime, Double totalTime)
        {
        }

        /// <summary>
        /// Single fault overwrites row 0, while normal appends one row per cycle. Counters are then
        /// cleared for the next cycle. TestCompleted fires after every single fault result, but in
        /// normal mode only on Fail, so a normal test keeps running through passing cycles.
        /// </summary>
        void UpdateResultText()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new updateResultText(UpdateResultText));
            }
            else
            {
                string condictionText = condiction == 0 ? "正常" : "单一故障";
                if (condiction == 1)
                {
                    // DataGridView: single fault type.
                    dataGridView.Rows[0].Cells["colInflate"].Value = string.Format("{0:0.0}", inflatingTime);
                    dataGridView.Rows[0].Cells["colDeflate"].Value = string.Format("{0:0.0}", deflatedTime);
                    dataGridView.Rows[0].Cells["colError"].Value = error;
                    UpdateErrorTextColor(0, error);
                }
                else
                {
                    // DataGridView: normal fault type.
                    dataGridView.Rows.Add(new object[] { condictionText, string.Format("{0:0.0}", inflatingTime), string.Format("{0:0.0}", deflatedTime), error });
                    UpdateErrorTextColor(dataGridView.Rows.Count - 1, error);
                }

                InitCounter();
                if (!IsNormal)
                {
                    TestCompleted(this, null);
                }
                    
                else if (error == "Fail")
                {
                    TestCompleted(this, null);
                }
            }
        }

        void UpdateRadioResultText()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new updateRadioResultText(UpdateRadioResultText));
            }
            else
            {
                // "{1,6:0}" right-aligns the whole seconds in six characters with no decimals, so
                // 37.0 is shown as "    37".
                string radioBtnText = string.Format("其他任意模式正常状态 (次數: {0:0}, 最长持续时间: {1,6:0} s)", currentDetermination, outputTotalTime);

                // Passing totalTimeMax ends the test here, independently of any cycle grading, and
                // shows the text in red.
                if (outputTotalTime > totalTimeMax)
                {
                    TestCompleted(this, null);
                    InitCounter();

                    btnOtherNormal.ForeColor = Color.Red;
                    btnOtherNormal.Text = radioBtnText;
                }
                else
                {
                    btnOtherNormal.ForeColor = Color.Black;
                    btnOtherNormal.Text = radioBtnText;
                }
            }
        }

        void UpdateErrorTextColor(int rowIndex, string text)
        {
            if (text != "Pass")
                dataGridView.Rows[rowIndex].Cells["colError"].Style.ForeColor = Color.Red;
            else
                dataGridView.Rows[rowIndex].Cells["colError"].Style.ForeColor = Color.Black;
        }

        /// <summary>
        /// Resets only per-cycle state. outputTotalTime and currentDetermination span the whole
        /// test and survive.
        /// </summary>
        void InitCounter()
        {
            limitPressureList = new List<double>();
            deflatedCounter = 0.0;
            inflatingTime = 0;
            outputCounter = 0;
            reliefCounter = 0;
            bLimit = false;
            bHigh = false;
        }

        /// <summary>
        /// Fails when no sample above threshold was recorded. Otherwise it passes when fewer than 3
        /// such seconds were counted: a reliefCounter of 2 passes, and 3 fails.
        /// </summary>
        bool ReliefPressure()
        {
            int relief = 3;

            if (limitPressureList.Count == 0)
                return false;

            if (reliefCounter < relief)
                return true;

            return false;
        }

        /// <summary>
        /// Flattens the grid row by row. For example, 2 rows of 4 columns give 8 entries in column
        /// order, the layout LoadValuesTable and SaveTestResult read back in groups of four.
        /// </summary>
        void SaveValuesTable(List<object> values)
        {
            values.Clear();
            for(int i = 0; i < dataGridView.RowCount; i++)
            {
                for(int j = 0; j < dataGridView.ColumnCount; j++)
                {
                    values.Add(dataGridView.Rows[i].Cells[j].Value);
                }
            }
        }

        /// <summary>
        /// The fixed layout shows one labelled row and takes only values[1] to values[3]; values[0]
        /// is not shown. The other layout adds one row per group of four, advancing index by 4. The
        /// index &gt;= values.Count guard stops once every group is used, so 8 values give two
        /// rows.
        /// </summary>
        void LoadValuesTable(List<object> values, bool isFixed = false)
        {
            dataGridView.Rows.Clear();
            dataGridView.Refresh();

            if (isFixed)
            {
                if(dataGridView.Rows.Count == 0)
                {
                    // Init for Single Fault.
                    dataGridView.Rows.Add(new object[] { "单一故障状态" });
                }
                if (values.Count == 0)
                    return;
                dataGridView.Rows[0].Cells["colInflate"].Value = values[1];
                dataGridView.Rows[0].Cells["colDeflate"].Value = values[2];
                dataGridView.Rows[0].Cells["colError"].Value = values[3];
                // Convert.ToString turns a null judgement into "", which is shown in red.
                if (Convert.ToString(values[3]).Contains("Pass"))
                    dataGridView.Rows[0].Cells["colError"].Style.ForeColor = Color.Black;
                else
                    dataGridView.Rows[0].Cells["colError"].Style.ForeColor = Color.Red;
            }
            else
            {
                int index = 0;
                for (int i = 0; i < values.Count / 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (index >= values.Count)
                            return;
                        dataGridView.Rows.Add(new object[] { values[index], values[index+1], 
                            values[index+2], values[index+3] });
                        if (values[index+3].ToString().Contains("Pass"))
                            dataGridView.Rows[dataGridView.RowCount - 1].Cells["colError"].Style.ForeColor = Color.Black;
                        else
                            dataGridView.Rows[dataGridView.RowCount - 1].Cells["colError"].Style.ForeColor = Color.Red;
                        index += 4;
                    }
                }
            }
        }

        /// <summary>
        /// False when nothing was recorded; otherwise true only if every recorded sample is &lt;=
        /// 15.
        /// </summary>
        bool BelowThreshold()
        {
            if (limitPressureList.Count == 0)
                return false;
            else
                return (limitPressureList.All((num) => 
                {
                    return num <= threshold;
                }));
        }

        /// <summary>
        /// Makes sure row 0 exists and carries the single fault label, which the single fault
        /// writers index directly.
        /// </summary>
        void InitSingleFaultTable()
        {
            if (dataGridView.Rows.Count == 0)
            {
                dataGridView.Rows.Add(new object[] { "单一故障状态" });
            }
            else
            {
                dataGridView.Rows[0].Cells["colCondiction"].Value = "单一故障状态";
            }
            
        }

        /// <summary>
        /// Resets whole-test totals and refreshes the radio text, then starts the timer and clears
        /// the per-cycle counters. The grid's current row is marked as checked, so a current cell
        /// must exist.
        /// </summary>
        public void StartTest()
        {
            outputCounter = 0;
            outputTotalTime = 0.0;
            currentDetermination = 0;
            UpdateRadioResultText();
            btnOtherNormal.ForeColor = Color.Black;
            timer.Start();
            InitCounter();
            running = true;
            ResetPlayZoneChoosen(currentTableIndex);
            playZoneData[currentTableIndex][dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }

        /// <summary>
        /// running is cleared first so that later table loads show curves again. A cycle still in
        /// its release phase is graded before saving. The curve goes into the selected row, the
        /// result grid into its table and the settings grid into playZoneData.
        /// </summary>
        public void StopTest()
        {
            running = false;
            timer.Stop();

            if (bLimit)
            {
                CalculateResult();
            }

            SaveGraphResult(currentTableIndex, dataGridViewPlayZone.CurrentCell.RowIndex);

            SaveValuesTable(tables[currentTableIndex]);

            SavePlayZoneTable(currentTableIndex);
        }

        /// <summary>
        /// Builds a TestResult element holding the result grid's header names, the settings, one
        /// Results element per condition table and, optionally, both play zone tables. The whole
        /// block is appended to xmlRoot at the end.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement testResult_ = controller.CreateTestResultNode(xmlDoc);

            XmlElement node = xmlDoc.CreateElement("TestResult");
            testResult_.AppendChild(node);

            XmlElement columns = xmlDoc.CreateElement("Columns");
            for (int i = 0; i < this.dataGridView.ColumnCount; i++)
            {
                XmlElement column = xmlDoc.CreateElement("Column");
                column.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                columns.AppendChild(column);
            }
            node.AppendChild(columns);

            var dictSettings = new Dictionary<string, string>()
            {
                {"Other Normal", btnOtherNormal.Checked.ToString()},
                {"Other Single Fault", btnOtherSingleFault.Checked.ToString()},
                {"Count", normalDetermination.ToString()},
                {"MaxDuration", normalOutputTotalTime.ToString("0.0")}
            };
            node.AppendChild(controller.CreateSettingsNode(xmlDoc, dictSettings));

            for (int i = 0; i < tables.Count; i++)
            {
                XmlElement results = xmlDoc.CreateElement("Results");
                // The first two dictionary keys name the result sets, so they must stay first and
                // in table order. LoadTestResult looks the sets up by these same names.
                results.SetAttribute("name", dictSettings.Keys.ElementAt(i));
                int index = 0;
                // Rows = stored cells / 4 columns. Each Result takes four consecutive cells as
                // attributes.
                for (int j = 0; j < tables[i].Count / dataGridView.ColumnCount; j++)
                {
                    if (index >= tables[i].Count)
                        break;
                    XmlElement result = xmlDoc.CreateElement("Result");

                    result.SetAttribute("condiction", tables[i][index] == null ? "" : tables[i][index].ToString());
                    result.SetAttribute("inflate", tables[i][index + 1] == null ? "" : tables[i][index + 1].ToString());
                    result.SetAttribute("deflate", tables[i][index + 2] == null ? "" : tables[i][index + 2].ToString());
                    result.SetAttribute("error", tables[i][index + 3] == null ? "" : tables[i][index + 3].ToString());
                    index = index + 4;

                    results.AppendChild(result);
                }
                node.AppendChild(results);
            }
            
            // 存入PlayZoneData
            if (playZoneSave)
            {
                // Each stored row becomes one Result element, carrying its check mark and its
                // seven cells, with null written as "". Curves are not written.
                string[] testModeNames = { "Play Zone Normal", "Play Zone Single Fault" };
                for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
                {
                    XmlElement results = xmlDoc.CreateElement("Results");
                    results.SetAttribute("name", testModeNames[tableIndex]);
                    for (int i = 0; i < playZoneData[tableIndex].Count; i++)
                    {
                        var tableData = playZoneData[tableIndex][i];
                        XmlElement table = xmlDoc.CreateElement("Result");

                        table.SetAttribute("check", tableData.check.ToString());
                        table.SetAttribute("testName", tableData.colValue[0] == null ? "" : tableData.colValue[0].ToString());
                        table.SetAttribute("condition", tableData.colValue[1] == null ? "" : tableData.colValue[1].ToString());
                        table.SetAttribute("systolic", tableData.colValue[2] == null ? "" : tableData.colValue[2].ToString());
                        table.SetAttribute("diastolic", tableData.colValue[3] == null ? "" : tableData.colValue[3].ToString());
                        table.SetAttribute("systolicShift", tableData.colValue[4] == null ? "" : tableData.colValue[4].ToString());
                        table.SetAttribute("diastolicShift", tableData.colValue[5] == null ? "" : tableData.colValue[5].ToString());
                        table.SetAttribute("observedResult", tableData.colValue[6] == null ? "" : tableData.colValue[6].ToString());

                        results.AppendChild(table);
                    }
                    node.AppendChild(results);
                }
            }

            xmlRoot.AppendChild(testResult_);

            return true;
        }

        /// <summary>
        /// Any setting that is missing or fails to parse leaves the current value in place. Setting
        /// Checked runs onRadioBtnCheckedChange, which can switch the current table before the
        /// results are read.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"" + "Other Normal" + "\"]");
            if (node != null)
            {
                try
                {
                    btnOtherNormal.Checked = bool.Parse(node.InnerText);
                }
                catch (Exception)
                {

                }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"" + "Other Single Fault" + "\"]");
            if (node != null)
            {
                try
                {
                    btnOtherSingleFault.Checked = bool.Parse(node.InnerText);
                }
                catch (Exception)
                {

                }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"" + "Count" + "\"]");
            if (node != null)
            {
                try
                {
                    normalDetermination = int.Parse(node.InnerText);
                }
                catch (Exception)
                {

                }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"" + "MaxDuration" + "\"]");
            if (node != null)
            {
                try
                {
                    normalOutputTotalTime = double.Parse(node.InnerText);
                }
                catch (Exception)
                {

                }
            }

            // The loaded snapshot is copied into the live counters so the radio text shows the
            // saved count and duration.
            currentDetermination = normalDetermination;
            outputTotalTime = normalOutputTotalTime;
            UpdateRadioResultText();
            
            var dictSettings = new Dictionary<string, string>
            {
                {"Other Normal", btnOtherNormal.Checked.ToString()},
                {"Other Single Fault", btnOtherSingleFault.Checked.ToString()}
            };

            for (int i = 0; i < tables.Count; i++)
            {
                string _path = string.Format("./TestResult/Results[@name=\"{0}\"]/Result", dictSettings.ElementAt(i).Key);
                XmlNodeList results = xmlRoot.SelectNodes(_path);
                if (results == null)
                    return true;
                tables[i].Clear();
                foreach (XmlElement result in results)
                {
                    tables[i].Add(result.GetAttribute("condiction"));
                    tables[i].Add(result.GetAttribute("inflate"));
                    tables[i].Add(result.GetAttribute("deflate"));
                    tables[i].Add(result.GetAttribute("error"));
                }

                // Only the checked table is shown in the result grid. previousTableIndex is set to
                // it so a later EndEdit sees no pending switch.
                if (bool.Parse(dictSettings.ElementAt(i).Value))
                {
                    if (i == 1)
                        LoadValuesTable(tables[i], true);
                    else
                        LoadValuesTable(tables[i], false);
                    previousTableIndex = i;
                }
            }

            // 載入playZoneData
            var dictSettings2 = new Dictionary<string, string>
            {
                {"Play Zone Normal", btnOtherNormal.Checked.ToString()},
                {"Play Zone Single Fault", btnOtherSingleFault.Checked.ToString()}
            };
            int playZoneIndex = 0; // 執行測試時，要載入的playZoneIndex.
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                string _path = string.Format("./TestResult/Results[@name=\"{0}\"]/Result", dictSettings2.ElementAt(i).Key);
                XmlNodeList results = xmlRoot.SelectNodes(_path);
                if (results == null)
                    return true;
                var tableData = playZoneData[i];
                int counter = 0;
                // Existing rows are overwritten in place, keeping any curve arrays they hold, and
                // new rows are appended as needed.
                foreach (XmlElement result in results)
                {
                    if (tableData.Count <= counter)
                    {
                        tableData.Add(new TableData(PLAY_ZONE_COL_LEN));
                    }
                    var data = tableData[counter];
                    data.check = bool.Parse(result.GetAttribute("check"));
                    data.colValue[0] = result.GetAttribute("testName");
                    data.colValue[1] = result.GetAttribute("condition");
                    data.colValue[2] = result.GetAttribute("systolic");
                    data.colValue[3] = result.GetAttribute("diastolic");
                    data.colValue[4] = result.GetAttribute("systolicShift");
                    data.colValue[5] = result.GetAttribute("diastolicShift");
                    data.colValue[6] = result.GetAttribute("observedResult");
                    counter++;
                }
                // Extra stored rows beyond those loaded are dropped. A table with no saved rows
                // keeps its current rows.
                if (counter > 0)
                    tableData.RemoveRange(counter, tableData.Count - counter);
                // The checked condition's table is the one shown; if neither is checked, table 0
                // is shown.
                if (bool.Parse(dictSettings2.ElementAt(i).Value))
                {
                    // 要載入的playZone索引。
                    playZoneIndex = i;
                }
            }

            LoadPlayZoneTable(playZoneIndex);
            return true;
        }

        /// <summary>
        /// Saving the now-empty result grid into both lists clears the stored results for both
        /// conditions. In single fault mode the labelled row is then put back for the writers that
        /// expect row 0.
        /// </summary>
        public void ClearAll()
        {
            dataGridView.Rows.Clear();
            currentDetermination = 0;
            outputTotalTime = 0.0;
            UpdateRadioResultText();

            SaveValuesTable(tables[0]);
            SaveValuesTable(tables[1]);
            if (!IsNormal)
            {
                InitSingleFaultTable();
            }
        }

        /// <summary>
        /// Shows the stored curve of the selected play zone row through TableSelected.
        /// </summary>
        public void ItemBeSelected()
        {
            LoadGraph();
        }
    }
}
