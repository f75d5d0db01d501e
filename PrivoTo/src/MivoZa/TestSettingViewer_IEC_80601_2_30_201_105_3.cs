using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelbeNor;
using System.Configuration;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;
using PrivoTo;
using Newtonsoft.Json;
using MivoZa;
using ZedGraph;

namespace MivoZa
{
    public class TestSettingViewer_IEC_80601_2_30_201_105_3 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Static defaults shared by all instances; new play-zone rows start with these.
        /// </summary>
        static int systolic = 120;
        static int diastolic = 80;
        static double pulseVol = 1.1;
        static int shiftDefault = 0;

        /// <summary>
        /// Normal limits: fail at 6 determinations, more than 180 s inflating, or more than 1800 s
        /// in total.
        /// </summary>
        static int limitDeterminations = 6;
        static int inflatedRemainTime = 180;
        static int totalTimeMax = 1800;

        const int TABLE_COUNT = 2;
        const int TEST_NAME = 0;
        /// <summary>
        /// Values must equal the table indexes and the RadioIndex values. IsNormal treats table
        /// index 0 as the normal condition.
        /// </summary>
        enum Condition
        {
            Normal = 0,
            SingleFault,
        }

        const int NORMAL_MODE = 0;
        const int SINGAL_MODE = 1;
        Multimedia.Timer timer = new Multimedia.Timer();
        /// <summary>
        /// Same units as MainForm.Instance.Pressure; below it, pressure counts as deflated.
        /// </summary>
        int threshold = 15;

        /// <summary>
        /// Play-zone column indexes follow the column order in InitializeComponent.
        /// TableData.colValue and the XML attributes use the same positions, and PLAY_ZONE_COL_LEN
        /// must cover indexes 0 to 6.
        /// </summary>
        const int CONDITION = 1;
        const int SYSTOLIC_POSITION = 2;
        const int DIASTOLIC_POSITION = 3;
        const int SYSTOLIC_SHIFT_POSITION = 4;
        const int DIASTOLIC_SHIFT_POSITION = 5;
        const int OBSERVED_RESULT = 6;
        const int PLAY_ZONE_COL_LEN = 7;

        public EventHandler TestCompleted;

        PelbeNor.BPTestCallback bloodPressureCb;

        List<double> limitPressureList = new List<double>();

        public TestSettingViewer_IEC_80601_2_30_201_105_3()
        {
            InitializeComponent();
            bloodPressureCb = BPTestHandler;

            foreach (DataGridViewColumn column in this.dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // Each tick adds Period/1000 seconds to the counters, so at 1000 ms every counter
            // moves in steps of 1.0 s. The determination handlers skip every tick while
            // outputCounter is 0. For that reason onOutputTimer is added first, so it runs ahead
            // of them on the same tick.
            timer.Period = 1000;
            timer.Tick += onOutputTimer;
            timer.Tick += onNormalDetermination;
            timer.Tick += onSingleFaultDetermination;

            // Insertion order fixes the table index: 0 is normal, 1 is single fault. It must match
            // RadioIndex, Condition and the name order in SaveTestResult and LoadTestResult.
            tables.Add(otherNormalTable);
            tables.Add(otherSingleFaultTable);     

            // Tag holds the table index for each button.
            btnOtherNormal.Tag = RadioIndex.radioOtherNormal;
            btnOtherSingleFault.Tag = RadioIndex.radioOtherSingleFault;

            if(playZoneData.Count == 0)
            {
                for (int i = 0; i < TABLE_COUNT; ++i)
                {
                    playZoneData.Add(new List<TableData>());
                }
                InitPlayZoneTable();
            }

            // InitPlayZoneTable must have created at least one row before this.
            dataGridViewPlayZone.CurrentCell = dataGridViewPlayZone.Rows[0].Cells[0];

            int[] statusArr = { TEST_NAME, CONDITION, OBSERVED_RESULT };
            dataGridViewPlayZone.SetEditTextBox(statusArr, statusArr.Length);

            this.MouseWheel += onMouseWheel;
        }

        private void onMouseWheel(object sender, MouseEventArgs e)
        {
            dataGridViewPlayZone.CloseTextBox();
        }

        /// <summary>
        /// Calls must alternate between false and true. Two true calls in a row would run each
        /// handler twice per event.
        /// </summary>
        private void EnableEvents(bool enable)
        {
            if (enable)
            {
                dataGridViewPlayZone.RemoveCell += onRemoveCell;
                dataGridViewPlayZone.UserDeletingRow += onPlayZoneUserDeletingRow;
                dataGridViewPlayZone.RowsAdded += onRowsAdded;
                dataGridViewPlayZone.EndEditCell += onEndEditCell;
                dataGridViewPlayZone.CellValidating += onCellValidating;
                dataGridViewPlayZone.SelectionChanged += onPlayZoneDataGridSelectionChanged;
            }
            else
            {
                dataGridViewPlayZone.RemoveCell -= onRemoveCell;
                dataGridViewPlayZone.UserDeletingRow -= onPlayZoneUserDeletingRow;
                dataGridViewPlayZone.RowsAdded -= onRowsAdded;
                dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                dataGridViewPlayZone.CellValidating -= onCellValidating;
                dataGridViewPlayZone.SelectionChanged -= onPlayZoneDataGridSelectionChanged;
            }
        }

        private void InitPlayZoneTable()
        {
            for (int i = 0; i < playZoneData.Count; ++i)
            {
                if (playZoneData[i].Count == 0)
                {
                    playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));
                    playZoneData[i].Last().colValue[SYSTOLIC_POSITION] = systolic;
                    playZoneData[i].Last().colValue[DIASTOLIC_POSITION] = diastolic;
                    playZoneData[i].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    playZoneData[i].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                    LoadPlayZoneTable(i);
                }
            }
        }

        private void ResetPlayZoneChoosen(int tableIndex)
        {
            foreach(var data in playZoneData[tableIndex])
            {
                data.check = false;
            }
        }

        private void ClearAllPlayZoneTableData()
        {
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ResetAllCurve();
            }
            for (int i = 0; i < playZoneData.Count; ++i)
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

        private void SavePlayZoneTable(int tableIndex)
        {
            List<TableData> table = playZoneData[tableIndex];

            // Brings the stored list to the grid's row count. New rows get the defaults and
            // surplus rows are dropped from the end.
            while (table.Count != dataGridViewPlayZone.RowCount)
            {
                if (table.Count < dataGridViewPlayZone.RowCount)
                {
                    table.Add(new TableData(7));
                    table.Last().colValue[SYSTOLIC_POSITION] = systolic;
                    table.Last().colValue[DIASTOLIC_POSITION] = diastolic;
                    table.Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    table.Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
                else
                {
                    table.RemoveAt(table.Count - 1);
                }
            }

            int colIndex = 0;
            for (int i = 0; i < dataGridViewPlayZone.RowCount; ++i)
            {
                colIndex = 0;
                for (int j = 0; j < table[i].colValue.Count(); ++j)
                {
                    // Cells[j] addresses a column by its Index, not its on-screen position. Column
                    // reordering by the user therefore does not change which TableData slot a
                    // value lands in.
                    object obj = dataGridViewPlayZone.Rows[i].Cells[j].Value;

                    if (obj == null)
                    {
                        // Empty cells are stored as "" rather than null, so later ToString calls
                        // on colValue do not fail.
                        table[i].colValue[colIndex] = "";
                    }
                    else
                    {
                        table[i].colValue[colIndex] = obj;
                    }
                    ++colIndex;
                }
            }
        }

        private void LoadPlayZoneTable(int tableIndex)
        {
            // Handlers are detached while rows are rebuilt. Otherwise the adds and selection moves
            // here would apply defaults or save a graph into the wrong row.
            EnableEvents(false);
            dataGridViewPlayZone.Rows.Clear();
            List<TableData> table = playZoneData[tableIndex];

            if (table.Count != 0)
            {
                while (dataGridViewPlayZone.RowCount != table.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }

            // The last row marked check is reselected; if none is marked, row 0 is.
            int choosenIdx = 0;
            for (int i = 0; i < table.Count; ++i)
            {
                TableData data = table[i];
                if (data.check == true)
                {
                    choosenIdx = i;
                }
                for (int j = 0; j < data.colValue.Count(); ++j)
                {
                    // Empty numeric cells get defaults; other empty columns stay empty.
                    if (data.colValue[j].ToString() == "")
                    {
                        if(j == SYSTOLIC_POSITION)
                        {
                            data.colValue[j] = Systolic;
                        }
                        else if (j == DIASTOLIC_POSITION)
                        {
                            data.colValue[j] = Diastolic;
                        }
                        else if(j == SYSTOLIC_SHIFT_POSITION || j == DIASTOLIC_SHIFT_POSITION)
                        {
                            data.colValue[j] = shiftDefault;
                        }
                    }
                    dataGridViewPlayZone.Rows[i].Cells[j].Value = data.colValue[j];
                }
            }
            dataGridViewPlayZone.SetCurrentCell(choosenIdx, 0);
            prePlayZoneRowIndex = choosenIdx;
            
            if (!running)
            {
                if(dataGridView.CurrentCell != null)
                {
                    LoadGraph();
                }
            }
            EnableEvents(true);
        }

        private bool DoubleParse(object obj, out double value)
        {
            value = 0;
            if (obj == null || !double.TryParse(obj.ToString(), out value))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// After a table switch the grid still shows the old table's rows. Only the pending cell
        /// edit is committed then, so those rows are not copied into the new table's list.
        /// </summary>
        private void EndEdit()
        {
            if (previousTableIndex != currentTableIndex)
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
                previousTableIndex = currentTableIndex;
            }
            else
            {
                SavePlayZoneTable(currentTableIndex);
            }
        }

        /// <summary>
        /// Copies curve 0 into the given row. The arrays are only grown, never shrunk, so they can
        /// be longer than the point count.
        /// </summary>
        private bool SaveGraphResult(int resultTableIndex, int playZoneRowIndex)
        {
            if (AssistantGraphForm.Instance == null)
            {
                return false;
            }
            int count = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if(count < 0)
            {
                return false;
            }

            TableData table = playZoneData[resultTableIndex][playZoneRowIndex];

            if (table.graphX == null || table.graphX.Length < count)
            {
                table.graphX = new double[count];
            }
            if (table.graphY == null || table.graphY.Length < count)
            {
                table.graphY = new double[count];
            }

            AssistantGraphForm.Instance.GetCurvePoints(0, ref table.graphX, ref table.graphY);
            return true;
        }

        private void LoadGraph()
        {
            List<TableData> table = playZoneData[currentTableIndex];
            if (table.Count <= 0)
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
            if(table.Count <= dataGridViewPlayZone.CurrentCell.RowIndex)
            {
                return;
            }

            TableData data = table[dataGridViewPlayZone.CurrentCell.RowIndex];
            if(TableSelected != null)
            {
                // The arrays are null for a row whose curve was never stored.
                TableSelected(data.graphX, data.graphY);
            }
        }

        public delegate void TableSelectedHandler(double[] x, double[] y);
        public TableSelectedHandler TableSelected;

        private void onEndEditCell(object sender, EventArgs e)
        {
            double num = 0;
            int colIndex = dataGridViewPlayZone.GetCurrentColumnIndex();
            int rowIndex = dataGridViewPlayZone.GetCurrentRowIndex();

            if (colIndex >= CONDITION && colIndex <= DIASTOLIC_SHIFT_POSITION)
            {
                int newValue = 1;
                double systolic = 0;
                double diastolic = 0;
                double shift_s = 0;
                double shift_d = 0;
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[SYSTOLIC_POSITION].Value, out systolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[DIASTOLIC_POSITION].Value, out diastolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[SYSTOLIC_SHIFT_POSITION].Value, out shift_s);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[DIASTOLIC_SHIFT_POSITION].Value, out shift_d);

                // A value of 0 is passed on as -1.
                systolic = systolic == 0 ? -1D : systolic;
                diastolic = diastolic == 0 ? -1D : diastolic;

                if (newValue != 0
                    || dataGridViewPlayZone.GetCurrentColumnIndex() == DIASTOLIC_POSITION)
                {
                    if (double.TryParse(dataGridViewPlayZone.CurrentCell.Value.ToString(), out num))
                    {
                        if (!Utils.CheckAssistantBloodPressure(dataGridViewPlayZone.GetCurrentColumnIndex() - 1, 0, systolic, diastolic, PulseVolume, shift_s, shift_d))
                        {
                            // Detached while the cell is cleared so the clear does not re-enter
                            // this handler.
                            dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                            dataGridViewPlayZone.CurrentCell.Value = "";
                            dataGridViewPlayZone.EndEditCell += onEndEditCell;
                            System.Windows.Forms.MessageBox.Show("Out of range");
                        }
                    }
                }
            }
            EndEdit();
        }

        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }
            if (sender == dataGridViewPlayZone)
            {
                if (e.ColumnIndex == SYSTOLIC_POSITION || e.ColumnIndex == DIASTOLIC_POSITION || e.ColumnIndex == SYSTOLIC_SHIFT_POSITION || e.ColumnIndex == DIASTOLIC_SHIFT_POSITION)
                {
                    int num;
                    // Cancelling keeps the user in the cell until the shift or pressure value
                    // parses as an integer. Empty text is allowed and filled with defaults later.
                    if (!int.TryParse(e.FormattedValue.ToString(), out num))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The graph is swapped only while no test is running, and only when the results grid has a
        /// current cell.
        /// </summary>
        private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {
            if (!running)
            {
                if (dataGridView.CurrentCell == null)
                {
                    return;
                }
                if(dataGridViewPlayZone.CurrentCell != null)
                {
                    //The selected graph result value will be save in the memory instead of csv file.
                    SaveGraphResult(currentTableIndex, prePlayZoneRowIndex);
                    // Remembered so the next selection change stores the curve into the row being
                    // left.
                    prePlayZoneRowIndex = dataGridViewPlayZone.CurrentCell.RowIndex;
                }
                LoadGraph();
            }
        }

        /// <summary>
        /// The stored row leaves with the grid row the user deletes, so the rows after it keep
        /// their curves and marks. onRemoveCell then saves the remaining cells.
        /// </summary>
        private void onPlayZoneUserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            List<TableData> table = playZoneData[currentTableIndex];
            if (e.Row.Index < table.Count)
                table.RemoveAt(e.Row.Index);
        }

        private void onRemoveCell(object sender, EventArgs e)
        {
            SavePlayZoneTable(currentTableIndex);
        }

        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridViewPlayZone[SYSTOLIC_POSITION, e.RowIndex].Value = Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, e.RowIndex].Value = Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
        }

       private string error = "";

        /// <summary>
        /// Normal passes need at least this many deflated seconds; single fault needs fewer.
        /// </summary>
        int deflatedRemainTime = 5;

        enum RadioIndex
        {
            radioOtherNormal,
            radioOtherSingleFault
        }

        double outputCounter = 0;
        double deflatedCounter = 0;
        double reliefCounter = 0;

        int condiction = (int)Condition.Normal;

        double outputTotalTime = 0;
        double inflatingTime = 0;
        double deflatedTime = 0;
        bool bHigh = false;
        bool bLimit = false;

        /// <summary>
        /// Result rows are stored flat, four values per row: condition, inflate, deflate, verdict.
        /// This matches the four columns of dataGridView.
        /// </summary>
        List<object> otherNormalTable = new List<object>();
        List<object> otherSingleFaultTable = new List<object>();

        List<List<object>> tables = new List<List<object>>();
        List<List<TableData>> playZoneData = new List<List<TableData>>();

        int currentTableIndex = 0;
        int previousTableIndex;

        int prePlayZoneRowIndex;
        
        /// <summary>
        /// Both radio buttons raise this handler. The index comparison stops a repeated call from
        /// reloading the same table.
        /// </summary>
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            string a = "normal\u22655";
            string b = "single fault<5";
            previousTableIndex = currentTableIndex;
            if (btnOtherNormal.Checked)
            {
                currentTableIndex = (int)btnOtherNormal.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = string.Format("Deflated time({0})", a);
            }
            else if (btnOtherSingleFault.Checked)
            {
                InitSingleFaultTable();
                currentTableIndex = (int)btnOtherSingleFault.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = string.Format("Deflated time({0})", b);
            }
            if(previousTableIndex != currentTableIndex)
            {
                // The curve is stored into the table being left, before its grid rows are
                // replaced.
                SaveGraphResult(previousTableIndex, prePlayZoneRowIndex);
                if (!IsNormal)
                {
                    LoadValuesTable(tables[currentTableIndex], true);
                }
                else
                {
                    LoadValuesTable(tables[currentTableIndex]);
                }
                // Must run after currentTableIndex changes and before LoadPlayZoneTable replaces
                // the grid rows.
                EndEdit();
                LoadPlayZoneTable(currentTableIndex);
            }
        }

        // Timer for outputCounter
        private void onOutputTimer(object sender, EventArgs e)
        {
            if(MainForm.Instance.Pressure < threshold)
            {
                return;
            }
            outputCounter += (double)timer.Period / 1000;
        }

        private void onNormalDetermination(object sender, EventArgs e)
        {
            double currentPressure = MainForm.Instance.Pressure;
            if (!IsNormal || outputCounter == 0) return;

            outputTotalTime += (double)timer.Period / 1000;

            if (!bHigh)
                deflatedCounter += (double)timer.Period / 1000;

            if (bHigh && !bLimit) inflatingTime += (double)timer.Period / 1000;

            // A determination is counted on a rising tick: the previous tick was low, this tick is
            // above threshold, and no fall is pending. The rise that closes a cycle is not counted
            // on that tick, because bLimit is still set at this point.
            if (!bLimit && !bHigh && currentPressure > threshold)
            {
                ++currentDetermination;
            }

            if (!bLimit && bHigh && currentPressure < threshold)
            {
                bLimit = true;
            }
            UpdateRadioResultText();

            // bHigh holds this tick's level for the next tick, so every check above it compares
            // the previous level with currentPressure. A reading exactly at threshold sets bHigh
            // but does not meet the > test that counts a rise.
            bHigh = currentPressure >= threshold ? true : false;

            // A rise after a recorded fall ends one inflate/deflate cycle and produces one result
            // row. Example: high for 40 ticks, low for 6, then high again gives inflate 40 and
            // deflate 6 at that rise.
            if (bHigh && bLimit)
            {
                bLimit = false;
                CalculateResult();
            }
        }

        private void onSingleFaultDetermination(object sender, EventArgs e)
        {
            double currentPressure = MainForm.Instance.Pressure;
            if (IsNormal || outputCounter == 0) return;

            outputTotalTime += (double)timer.Period / 1000;

            if (!bHigh)
                deflatedCounter += (double)timer.Period / 1000;

            if (bHigh && !bLimit) inflatingTime += (double)timer.Period / 1000;

            // This check must come before the bLimit assignment below. Otherwise the tick on which
            // pressure first falls would set bLimit and produce a result on the same tick.
            if (bHigh && currentPressure < threshold && bLimit && !BelowThreshold())
            {
                bLimit = false;
                CalculateResult();
            }

            if (!bLimit && bHigh && currentPressure < threshold)
            {
                bLimit = true;
            }

            bHigh = currentPressure >= threshold ? true : false;
            // After the fall, each tick above threshold while deflatedCounter is still at most
            // deflatedRemainTime is recorded and adds to reliefCounter. ReliefPressure reads both
            // values.
            if (bLimit && deflatedCounter <= deflatedRemainTime && currentPressure > threshold)
            {
                limitPressureList.Add(currentPressure);
                reliefCounter += (double)timer.Period / 1000;
            }

            if (BelowThreshold() && deflatedCounter >= deflatedRemainTime)
            {
                CalculateResult();
            }
        }

        void CalculateResult()
        {
            // Truncates to one decimal place before comparing with the limits. For example 4.96
            // becomes 4.9 and fails the normal ≥5 check, while 5.0 stays 5.0 and passes.
            deflatedTime = Math.Floor(deflatedCounter * 10) / 10;

            if (IsNormal)
            {
                condiction = (int)Condition.Normal;
                CalcNormalResult();
            }
            else
            {
                condiction = (int)Condition.SingleFault;
                CalcSingleFaultResult();
            }
            UpdateResultText();
        }

        private int normalDetermination = 0;
        private double normalOutputTotalTime = 0;
        /// <summary>
        /// Check order decides which limit a Fail comes from; the first limit exceeded returns.
        /// Count and duration are copied first so that SaveTestResult can store them whatever the
        /// verdict.
        /// </summary>
        private void CalcNormalResult()
        {
            normalDetermination = currentDetermination;
            normalOutputTotalTime = outputTotalTime;
            // With limitDeterminations = 6, the result computed after the sixth counted rise is
            // Fail. currentDetermination spans the whole run because InitCounter does not reset
            // it.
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

            if (deflatedTime < deflatedRemainTime)
            {
                condiction = (int)Condition.Normal;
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
        /// Single fault reverses the normal deflation rule: deflatedTime must be below
        /// deflatedRemainTime (5 s) to pass.
        /// </summary>
        private void CalcSingleFaultResult()
        {
            if (deflatedTime >= deflatedRemainTime)
            {
                error = "Fail";
                return;
            }

            if (!ReliefPressure())
            {
                error = "Fail";
                return;
            }

            error = "Pass";
        }

        private void BPTestHandler(BPAStatus status, double peakPressure, double inflataionTime, double deflationTime, double totalTime)
        {
        }

        public delegate void updateResultText();
        /// <summary>
        /// When called off the UI thread the work is posted with BeginInvoke. InitCounter then runs
        /// later than the timer handler that asked for the result.
        /// </summary>
        private void UpdateResultText()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new updateResultText(UpdateResultText));
                return;
            }

            string condition = condiction == (int)Condition.Normal ? "Normal" : "Single Fault";
            // Single fault has one fixed result row at index 0 that is overwritten. Normal appends
            // one row per cycle.
            if (condiction == (int)Condition.SingleFault)
            {
                dataGridView.Rows[0].Cells["colInflate"].Value = string.Format("{0:0.0}", inflatingTime);
                dataGridView.Rows[0].Cells["colDeflate"].Value = string.Format("{0:0.0}", deflatedTime);
                dataGridView.Rows[0].Cells["colError"].Value = error;
                UpdateErrorTextColor(0, error);
            }
            else
            {
                dataGridView.Rows.Add(condition,
                                      string.Format("{0:0.0}",inflatingTime),
                                      string.Format("{0:0.0}",deflatedTime),
                                      error);

                UpdateErrorTextColor(dataGridView.Rows.Count - 1, error);

            }

            InitCounter();

            // A single-fault test ends after its first result. A normal test ends only on a Fail,
            // or when UpdateRadioResultText sees the total time limit exceeded.
            if (!IsNormal)
                TestCompleted(this, null);

            else if(error == "Fail")
            {
                TestCompleted(this, null);
            }
        }

        private int currentDetermination = 0;
        public delegate void updateRadioResultText();
        private void UpdateRadioResultText()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new updateResultText(UpdateRadioResultText));
                return;
            }
            string text = String.Format("Other normal (Count: {0:0}, Maximum duration: {1,6:0} s)",
                                                 currentDetermination, outputTotalTime);

            // Past totalTimeMax (1800 s) the test is ended and the label turns red.
            if (outputTotalTime > totalTimeMax)
            {
                TestCompleted(this, null);
                InitCounter();
                btnOtherNormal.ForeColor = Color.Red;
                btnOtherNormal.Text = text;
            }
            else
            {
                btnOtherNormal.ForeColor = Color.Black;
                btnOtherNormal.Text = text;
            }
        }

        private void UpdateErrorTextColor(int rowIndex, string text)
        {
            if (text != "Pass")
                dataGridView.Rows[rowIndex].Cells["colError"].Style.ForeColor = System.Drawing.Color.Red;
            else
                dataGridView.Rows[rowIndex].Cells["colError"].Style.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Resets only per-cycle state. currentDetermination and outputTotalTime run across cycles
        /// and are cleared only by StartTest, ClearAll or loading. Resetting outputCounter makes
        /// the determination handlers idle until pressure reaches threshold again.
        /// </summary>
        void InitCounter()
        {
            limitPressureList = new List<double>();
            deflatedCounter = 0;
            inflatingTime = 0;
            outputCounter = 0;
            reliefCounter = 0;
            bLimit = false;
            bHigh = false;
        }

        public PelbeNor.BPTestCallback BloodPressureCallback
        {
            get
            {
                return bloodPressureCb;
            }
        }

        /// <summary>
        /// Reads the selected play-zone row: -1 if the cell is empty, the static default if there
        /// is no selection. int.Parse requires an integer string; onCellValidating enforces this
        /// for edits.
        /// </summary>
        public int Systolic
        {
            get
            {
                if(dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> table = playZoneData[currentTableIndex];
                    if(table.Count != 0)
                    {
                        for (int i = 0; i < table.Count; ++i)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if(table[i].colValue[SYSTOLIC_POSITION] == null || table[i].colValue[SYSTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(table[i].colValue[SYSTOLIC_POSITION].ToString());
                            }
                        }
                    }
                }
                return systolic;
            }
        }

        public int Diastolic
        {
            get
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> table = playZoneData[currentTableIndex];
                    if (table.Count != 0)
                    {
                        for (int i = 0; i < table.Count; ++i)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (table[i].colValue[DIASTOLIC_POSITION] == null || table[i].colValue[DIASTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(table[i].colValue[DIASTOLIC_POSITION].ToString());
                            }
                        }
                    }
                }
                return diastolic;
            }
        }

        public double PulseVolume { get { return pulseVol; } }

        /// <summary>
        /// -1 use default
        /// </summary>
        public int EnvelopeSys
        {
            get
            {
                // Like Systolic, this needs only a play zone current cell.
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> table = playZoneData[currentTableIndex];
                    if (table.Count != 0)
                    {
                        for (int i = 0; i < table.Count; ++i)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (table[i].colValue[SYSTOLIC_SHIFT_POSITION] == null || table[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(table[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                            }
                        }
                    }
                }

                return shiftDefault;
            }
        }

        /// <summary>
        /// -1 use default
        /// </summary>
        public int EnvelopeDia
        {
            get
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> table = playZoneData[currentTableIndex];
                    if (table.Count != 0)
                    {
                        for (int i = 0; i < table.Count; ++i)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (table[i].colValue[DIASTOLIC_SHIFT_POSITION] == null || table[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(table[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString());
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
                if (currentTableIndex != (int)Condition.Normal)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Single fault keeps its fixed row and only blanks the cells.
        /// </summary>
        public void ClearResult()
        {
            if (!IsNormal)
            {
                dataGridView.Rows[0].Cells["colInflate"].Value = "";
                dataGridView.Rows[0].Cells["colDeflate"].Value = "";
                dataGridView.Rows[0].Cells["colError"].Value = "";
                return;
            }

            dataGridView.Rows.Clear();
        }

        private delegate void UpdateUIEnable(bool enable);
        public void EnableBtn(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableBtn), new object[] { enable });
                return;
            }

            btnOtherNormal.Enabled = enable;
            btnOtherSingleFault.Enabled = enable;
            dataGridView.Enabled = enable;

            dataGridViewPlayZone.Enabled = enable;
        }

        public void ItemBeSelected()
        {
            LoadGraph();
        }

        bool running = false;
        public void StartTest()
        {
            outputCounter = 0;
            outputTotalTime = 0;
            currentDetermination = 0;
            UpdateRadioResultText();
            btnOtherNormal.ForeColor = Color.Black;
            timer.Start();
            InitCounter();
            running = true;

            // Marks the row under test so a later LoadPlayZoneTable reselects it. A play-zone cell
            // must be current here.
            ResetPlayZoneChoosen(currentTableIndex);
            playZoneData[currentTableIndex][dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }

        public void StopTest()
        {
            running = false;

            timer.Stop();
            // A fall recorded without a following rise still produces a result when the test is
            // stopped.
            if (bLimit)
                CalculateResult();

            SaveGraphResult(currentTableIndex, dataGridViewPlayZone.CurrentCell.RowIndex);
            SaveValuesTable(tables[currentTableIndex]);
            SavePlayZoneTable(currentTableIndex);
        }

        /// <summary>
        /// Result tables are written as four attributes per row; play-zone tables only when
        /// playZoneSave is set.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement xmlTestResult = controller.CreateTestResultNode(xmlDoc);
            XmlElement xmlResults = xmlDoc.CreateElement("TestResult");
            xmlTestResult.AppendChild(xmlResults);

            XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            for (int j = 0; j < dataGridView.ColumnCount; j++)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[j].HeaderText);

                xmlColumns.AppendChild(xmlColumn);
            }
            xmlResults.AppendChild(xmlColumns);

            // The first two entries double as the result table names. ElementAt(i) below depends
            // on them staying first and in table order.
            var dict = new Dictionary<string, string>()
            {
                { "Other Normal" , btnOtherNormal.Checked.ToString()},
                { "Other Single Fault", btnOtherSingleFault.Checked.ToString()},
                { "Count", normalDetermination.ToString() },
                { "MaxDuration", normalOutputTotalTime.ToString("0.0") },
            };

            xmlResults.AppendChild(controller.CreateSettingsNode(xmlDoc, dict));

            for (int i = 0; i < tables.Count; i++)
            {
                XmlElement xmlResult = xmlDoc.CreateElement("Results");
                xmlResult.SetAttribute("name", dict.ElementAt(i).Key);

                int index = 0;
                for (int j = 0; j < tables[i].Count / 4; j++)
                {
                    if (index >= tables[i].Count)
                        break;

                    XmlElement xmlData = xmlDoc.CreateElement("Result");
                    // The attribute name "condiction" must match the one LoadTestResult reads.
                    xmlData.SetAttribute("condiction", tables[i][index] == null ? "" : tables[i][index].ToString());
                    xmlData.SetAttribute("inflate", tables[i][index + 1] == null ? "" : tables[i][index + 1].ToString());
                    xmlData.SetAttribute("deflate", tables[i][index + 2] == null ? "" : tables[i][index + 2].ToString());
                    xmlData.SetAttribute("error", tables[i][index + 3] == null ? "" : tables[i][index + 3].ToString());
                    index += 4;

                    xmlResult.AppendChild(xmlData);
                }

                xmlResults.AppendChild(xmlResult);
            }

            if (playZoneSave)
            {
                string[] zoneNames = { "Play Zone Normal", "Play Zone Single Fault" };
                for (int i = 0; i < 2; ++i)
                {
                    XmlElement xmlResults1 = xmlDoc.CreateElement("Results");
                    xmlResults1.SetAttribute("name", zoneNames[i]);
                    for (int j = 0; j < playZoneData[i].Count; ++j)
                    {
                        TableData data = playZoneData[i][j];
                        XmlElement xmlResult1 = xmlDoc.CreateElement("Result");
                        xmlResult1.SetAttribute("check", data.check.ToString());
                        xmlResult1.SetAttribute("testName", data.colValue[TEST_NAME] == null ? "" : data.colValue[TEST_NAME].ToString());
                        xmlResult1.SetAttribute("condition", data.colValue[CONDITION] == null ? "" : data.colValue[CONDITION].ToString());
                        xmlResult1.SetAttribute("systolic", data.colValue[SYSTOLIC_POSITION] == null ? "" : data.colValue[SYSTOLIC_POSITION].ToString());
                        xmlResult1.SetAttribute("diastolic", data.colValue[DIASTOLIC_POSITION] == null ? "" : data.colValue[DIASTOLIC_POSITION].ToString());
                        xmlResult1.SetAttribute("systolicShift", data.colValue[SYSTOLIC_SHIFT_POSITION] == null ? "" : data.colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                        xmlResult1.SetAttribute("diastolicShift", data.colValue[DIASTOLIC_SHIFT_POSITION] == null ? "" : data.colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                        xmlResult1.SetAttribute("observedResult", data.colValue[OBSERVED_RESULT] == null ? "" : data.colValue[OBSERVED_RESULT].ToString());

                        xmlResults1.AppendChild(xmlResult1);
                    }
                    xmlResults.AppendChild(xmlResults1);
                }
            }

            xmlRoot.AppendChild(xmlTestResult);

            return true;
        }

        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            var checkNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other Normal\"]");
            if (checkNode != null)
            {
                // An unparsable setting is ignored and the current value is kept.
                try
                {
                    // Setting Checked raises onRadioBtnCheckedChange, which may switch tables
                    // during loading.
                    btnOtherNormal.Checked = bool.Parse(checkNode.InnerText);
                }
                catch (Exception)
                {
                }
            }

            checkNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other Single Fault\"]");
            if (checkNode != null)
            {
                try
                {
                    btnOtherSingleFault.Checked = bool.Parse(checkNode.InnerText);
                }
                catch (Exception)
                {
                }
            }

            checkNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Count\"]");
            if (checkNode != null)
            {
                try
                {
                    normalDetermination = int.Parse(checkNode.InnerText);
                }
                catch (Exception)
                {
                }
            }

            checkNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"MaxDuration\"]");
            if (checkNode != null)
            {
                try
                {
                    normalOutputTotalTime = double.Parse(checkNode.InnerText);
                }
                catch (Exception)
                {
                }
            }

            // Restores the radio label's count and duration from the saved snapshot.
            currentDetermination = normalDetermination;
            outputTotalTime = normalOutputTotalTime;
            UpdateRadioResultText();

            var dict = new Dictionary<string, string>();
            dict.Add("Other Normal", btnOtherNormal.Checked.ToString());
            dict.Add("Other Single Fault", btnOtherSingleFault.Checked.ToString());

            var nameList = dict;

            const string resultNodePathFormat = "./TestResult/Results[@name=\"{0}\"]/Result";
            for (int i = 0; i < tables.Count; ++i)
            {
                var keyValue = nameList.ElementAt(i);
                string resultNodePath = string.Format(resultNodePathFormat, keyValue.Key);

                var resultNodes = xmlRoot.SelectNodes(resultNodePath);
                if (resultNodes == null)
                    return true;

                // The stored list is replaced only for a table whose Results node set was
                // returned.
                tables[i].Clear();
                foreach (XmlElement resultNode in resultNodes)
                {
                    tables[i].Add(resultNode.GetAttribute("condiction"));
                    tables[i].Add(resultNode.GetAttribute("inflate"));
                    tables[i].Add(resultNode.GetAttribute("deflate"));
                    tables[i].Add(resultNode.GetAttribute("error"));
                }

                keyValue = nameList.ElementAt(i);
                // Only the table whose radio button is checked is shown. Single fault uses the
                // fixed one-row layout.
                if (bool.Parse(keyValue.Value))
                {
                    if (i == (int)RadioIndex.radioOtherSingleFault)
                        LoadValuesTable(tables[i], true);
                    else
                        LoadValuesTable(tables[i]);
                    previousTableIndex = i;
                }
            }

            var itemDict = new Dictionary<string, string>();
            itemDict.Add("Play Zone Normal", btnOtherNormal.Checked.ToString());
            itemDict.Add("Play Zone Single Fault", btnOtherSingleFault.Checked.ToString());
            var itemNameList = itemDict;

            var selectedTableIndex = 0;
            for (int i = 0; i < 2; ++i)
            {
                var keyValue = itemNameList.ElementAt(i);
                string resultNodePath = string.Format(resultNodePathFormat, keyValue.Key);

                var resultNodes = xmlRoot.SelectNodes(resultNodePath);
                if (resultNodes == null)
                    return true;

                int index = 0;
                foreach (XmlElement resultNode in resultNodes)
                {
                    List<TableData> tb = playZoneData[i];
                    // Rows are overwritten in place and added as needed; rows beyond the loaded
                    // count are removed after the loop.
                    if(tb.Count <= index)
                    {
                        tb.Add(new TableData(PLAY_ZONE_COL_LEN));
                    }
                    TableData data = tb[index];
                    // check must parse as a boolean; bool.Parse throws otherwise, and nothing here
                    // catches it.
                    data.check = bool.Parse(resultNode.GetAttribute("check"));
                    data.colValue[TEST_NAME] = resultNode.GetAttribute("testName");
                    data.colValue[CONDITION] = resultNode.GetAttribute("condition");
                    data.colValue[SYSTOLIC_POSITION] = resultNode.GetAttribute("systolic");
                    data.colValue[DIASTOLIC_POSITION] = resultNode.GetAttribute("diastolic");
                    data.colValue[SYSTOLIC_SHIFT_POSITION] = resultNode.GetAttribute("systolicShift");
                    data.colValue[DIASTOLIC_SHIFT_POSITION] = resultNode.GetAttribute("diastolicShift");
                    data.colValue[OBSERVED_RESULT] = resultNode.GetAttribute("observedResult");
                    
                    ++index;
                }
                if (index > 0)
                    playZoneData[i].RemoveRange(index, playZoneData[i].Count - index);
                keyValue = itemNameList.ElementAt(i);
                if (bool.Parse(keyValue.Value))
                {
                    selectedTableIndex = i;
                }
            }
            LoadPlayZoneTable(selectedTableIndex);

            return true;
        }

        public void ClearAll()
        {
            dataGridView.Rows.Clear();
            currentDetermination = 0;
            outputTotalTime = 0;
            UpdateRadioResultText();
            // Saving the just-emptied grid clears the stored results of both tables.
            SaveValuesTable(tables[(int)Condition.Normal]);
            SaveValuesTable(tables[(int)Condition.SingleFault]);
            if (!IsNormal)
            {
                InitSingleFaultTable();
            }
        }

        private void SaveValuesTable(List<object> values)
        {
            values.Clear();
            for (int i = 0; i < dataGridView.RowCount; ++i)
            {
                for (int j = 0; j < dataGridView.ColumnCount; ++j)
                {
                    values.Add(dataGridView.Rows[i].Cells[j].Value);
                }
            }
        }

        /// <summary>
        /// isFixed selects the single-fault one-row layout; otherwise one row is added per four
        /// values.
        /// </summary>
        private void LoadValuesTable(List<object> values, bool isFixed = false)
        {
            dataGridView.Rows.Clear();
            dataGridView.Refresh();

            if (isFixed)
            {
                if (dataGridView.Rows.Count == 0)
                {
                    dataGridView.Rows.Add("Single Fault");
                }
                if(values.Count == 0)
                {
                    return;
                }
                // Only values 1 to 3 are used; row 0 keeps its "Single Fault" label.
                dataGridView.Rows[0].Cells["colInflate"].Value = values[1];
                dataGridView.Rows[0].Cells["colDeflate"].Value = values[2];
                dataGridView.Rows[0].Cells["colError"].Value = values[3];
                if (Convert.ToString(values[3]).Contains("Pass"))
                {
                    dataGridView.Rows[0].Cells["colError"].Style.ForeColor = Color.Black;
                }
                else
                {
                    dataGridView.Rows[0].Cells["colError"].Style.ForeColor = Color.Red;
                }
            }
            else
            {
                int index = 0;
                for (int i = 0; i < values.Count / 4; ++i)
                {
                    for (int j = 0; j < 4; ++j)
                    {
                        // This guard is what ends the loop. For example, 8 values give 2 rows,
                        // after which index reaches 8 and the method returns.
                        if (index >= values.Count)
                            return;

                        dataGridView.Rows.Add(values[index], values[index + 1], values[index + 2], values[index + 3]);
                        if (values[index + 3].ToString().Contains("Pass"))
                        {
                            dataGridView.Rows[dataGridView.RowCount - 1].Cells["colError"].Style.ForeColor = Color.Black;
                        }
                        else
                        {
                            dataGridView.Rows[dataGridView.RowCount - 1].Cells["colError"].Style.ForeColor = Color.Red;
                        }
                        index += 4;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for an empty list.
        /// </summary>
        bool BelowThreshold()
        {
            if (limitPressureList.Count == 0)
            {
                return false;
            }
            return limitPressureList.All(num => num <= threshold);
        }

        /// <summary>
        /// A single-fault relief passes only if pressure came back above threshold at least once
        /// after the fall, for fewer than reliefSeconds. With 1 s ticks, 1 or 2 recorded ticks
        /// pass, while 0 ticks or 3 or more fail.
        /// </summary>
        bool ReliefPressure()
        {
            int reliefSeconds = 3;

            if (limitPressureList.Count == 0)
            {
                return false;
            }

            if (reliefCounter < reliefSeconds)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ensures row 0 exists, which the single-fault result writes require.
        /// </summary>
        void InitSingleFaultTable()
        {
            if (dataGridView.Rows.Count == 0)
            {
                dataGridView.Rows.Add("Single Fault");
            }
            else
            {
                dataGridView.Rows[0].Cells["colCondiction"].Value = "Single Fault";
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

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.colCondiction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInflate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDeflate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOtherSingleFault = new System.Windows.Forms.RadioButton();
            this.btnOtherNormal = new System.Windows.Forms.RadioButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewPlayZone = new DynamicDataGridView();
            this.colTestName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCondition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSystolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiastolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObservedResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelPlayZoneTitle = new System.Windows.Forms.Panel();
            this.labelPlayZone = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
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
            this.colCondiction,
            this.colInflate,
            this.colDeflate,
            this.colError});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(546, 195);
            this.dataGridView.TabIndex = 0;
            // 
            // colCondiction
            // 
            this.colCondiction.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colCondiction.FillWeight = 25F;
            this.colCondiction.HeaderText = "Test condition";
            this.colCondiction.Name = "colCondiction";
            // 
            // colInflate
            // 
            this.colInflate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colInflate.FillWeight = 25F;
            this.colInflate.HeaderText = "Inflating time";
            this.colInflate.Name = "colInflate";
            this.colInflate.ReadOnly = true;
            // 
            // colDeflate
            // 
            this.colDeflate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDeflate.FillWeight = 25F;
            this.colDeflate.HeaderText = "Deflated time(normal\u22655)";
            this.colDeflate.Name = "colDeflate";
            this.colDeflate.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.FillWeight = 25F;
            this.colError.HeaderText = "Verdict";
            this.colError.Name = "colError";
            this.colError.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOtherSingleFault);
            this.panel1.Controls.Add(this.btnOtherNormal);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 25);
            this.panel1.TabIndex = 1;
            // 
            // btnOtherSingleFault
            // 
            this.btnOtherSingleFault.AutoSize = true;
            this.btnOtherSingleFault.Location = new System.Drawing.Point(312, 0);
            this.btnOtherSingleFault.Name = "btnOtherSingleFault";
            this.btnOtherSingleFault.Size = new System.Drawing.Size(116, 19);
            this.btnOtherSingleFault.TabIndex = 0;
            this.btnOtherSingleFault.Text = "Other single fault";
            this.btnOtherSingleFault.UseVisualStyleBackColor = true;
            this.btnOtherSingleFault.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // btnOtherNormal
            // 
            this.btnOtherNormal.AutoSize = true;
            this.btnOtherNormal.Checked = true;
            this.btnOtherNormal.Location = new System.Drawing.Point(0, 0);
            this.btnOtherNormal.Name = "btnOtherNormal";
            this.btnOtherNormal.Size = new System.Drawing.Size(299, 19);
            this.btnOtherNormal.TabIndex = 0;
            this.btnOtherNormal.TabStop = true;
            this.btnOtherNormal.Text = "Other normal (Count: 0, Maximum duration:    0.0 s)";
            this.btnOtherNormal.UseVisualStyleBackColor = true;
            this.btnOtherNormal.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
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
            this.splitContainer1.Size = new System.Drawing.Size(546, 387);
            this.splitContainer1.SplitterDistance = 195;
            this.splitContainer1.TabIndex = 2;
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
            this.dataGridViewPlayZone.Size = new System.Drawing.Size(546, 173);
            this.dataGridViewPlayZone.TabIndex = 1;
            // 
            // colTestName
            // 
            this.colTestName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colTestName.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTestName.FillWeight = 20F;
            this.colTestName.HeaderText = "Test name";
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
            this.colCondition.HeaderText = "Condition";
            this.colCondition.MinimumWidth = 8;
            this.colCondition.Name = "colCondition";
            this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSystolic
            // 
            this.colSystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSystolic.FillWeight = 10F;
            this.colSystolic.HeaderText = "Systolic";
            this.colSystolic.MinimumWidth = 8;
            this.colSystolic.Name = "colSystolic";
            this.colSystolic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDiastolic
            // 
            this.colDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDiastolic.FillWeight = 10F;
            this.colDiastolic.HeaderText = "Diastolic";
            this.colDiastolic.MinimumWidth = 8;
            this.colDiastolic.Name = "colDiastolic";
            this.colDiastolic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSystolicShift
            // 
            this.colSystolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSystolicShift.FillWeight = 10F;
            this.colSystolicShift.HeaderText = "Systolic shift";
            this.colSystolicShift.Name = "colSystolicShift";
            this.colSystolicShift.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDiastolicShift
            // 
            this.colDiastolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDiastolicShift.FillWeight = 10F;
            this.colDiastolicShift.HeaderText = "Diastolic shift";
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
            this.colObservedResult.HeaderText = "Observed result";
            this.colObservedResult.MinimumWidth = 8;
            this.colObservedResult.Name = "colObservedResult";
            this.colObservedResult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            this.labelPlayZone.Size = new System.Drawing.Size(128, 15);
            this.labelPlayZone.TabIndex = 0;
            this.labelPlayZone.Text = "Test Environment Table";
            // 
            // TestSettingViewer_IEC_80601_2_30_201_105_3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(546, 150);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_105_3";
            this.Size = new System.Drawing.Size(546, 412);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlayZone)).EndInit();
            this.panelPlayZoneTitle.ResumeLayout(false);
            this.panelPlayZoneTitle.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton btnOtherNormal;
        private System.Windows.Forms.RadioButton btnOtherSingleFault;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondiction;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInflate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeflate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colError;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DynamicDataGridView dataGridViewPlayZone;
        private System.Windows.Forms.Panel panelPlayZoneTitle;
        private System.Windows.Forms.Label labelPlayZone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTestName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSystolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiastolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSystolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiastolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObservedResult;
    }
}
