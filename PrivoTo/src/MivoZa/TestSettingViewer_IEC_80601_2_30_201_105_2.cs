/*
 * Runs a blood-pressure timing check: it times how long cuff pressure stays below a threshold, and
 * it manages an upper grid with one results row per category (Neonatal and Other) and a lower grid
 * of editable setting rows. Each category row owns one list in playZoneData. LoadPlayZoneTable
 * copies that list into the lower grid with the grid handlers detached, and SavePlayZoneTable,
 * EndEdit and the edit handlers copy grid cells back. StartTest starts a 10 ms timer whose two
 * tick handlers feed CalculateResult, which writes Pass or Fail or shows an intermediate deflation
 * time. StopTest stores the selected row's curve and cells, and SaveTestResult and LoadTestResult
 * move both grids to and from XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Multimedia;
using ZedGraph;
using PelbeNor;
using PrivoTo;
using System.Xml;

namespace MivoZa
{
    public partial class TestSettingViewer_IEC_80601_2_30_201_105_2 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Number of category rows in dataGridView and of lists in playZoneData. UpdateVerdictColor
        /// and both XML play-zone sections loop over this many.
        /// </summary>
        private const int TABLE_COUNT = 2;
        /// <summary>
        /// Column positions in dataGridViewPlayZone and in each TableData.colValue.
        /// SavePlayZoneTable and LoadPlayZoneTable copy cells by the same position, so the grid's
        /// column order and these indices must match.
        /// </summary>
        private const int TEST_NAME = 0;
        private const int CONDITION = 1;
        private const int SYSTOLIC_POSITION = 2;
        private const int DIASTOLIC_POSITION = 3;
        private const int SYSTOLIC_SHIFT_POSITION = 4;
        private const int DIASTOLIC_SHIFT_POSITION = 5;
        private const int OBSERVED_RESULT = 6;
        /// <summary>
        /// Length of each TableData.colValue, one slot per play-zone column.
        /// </summary>
        private const int PLAY_ZONE_COL_LEN = 7;
        /// <summary>
        /// Per-category defaults. InitPlayZoneTable and ClearAllPlayZoneTableData index systolic
        /// and diastolic by table position, while the properties index all three arrays by the
        /// UtilConfig category constants.
        /// </summary>
        private static double[] pulseVol = new double[TABLE_COUNT] { 0.6, 1.1 };
        private static int[] systolic = new int[TABLE_COUNT] { 70, 120 };
        private static int[] diastolic = new int[TABLE_COUNT] { 40, 80 };
        /// <summary>
        /// Shift written into new setting rows, and returned by EnvelopeSys and EnvelopeDia when no
        /// stored row applies.
        /// </summary>
        private static int shiftDefault = 0;
        /// <summary>
        /// Times in seconds. A below-threshold interval shorter than deflatedRemainTime fails the
        /// test, one longer than abortDetermination passes it, and total output time above
        /// maxLimited fails it.
        /// </summary>
        private static int deflatedRemainTime = 2;
        private static int abortDetermination = 30;
        private static int maxLimited = 900;
        /// <summary>
        /// TableSelected receives the stored curve arrays of the selected setting row from
        /// LoadGraph. Either array may be null when no curve was ever saved for that row.
        /// </summary>
        public delegate void TableSelectedHandler(double[] x, double[] y);
        /// <summary>
        /// Raised by CalculateResult each time it writes a final verdict.
        /// </summary>
        public EventHandler TestCompleted;
        /// <summary>
        /// Built in the constructor around BPTestHandler and handed out through
        /// BloodPressureCallback.
        /// </summary>
        PelbeNor.BPTestCallback bloodPressureCb;
        public TableSelectedHandler TableSelected;

        /// <summary>
        /// All timing is done by its two tick handlers. Each tick adds Period/1000 seconds to the
        /// counters below.
        /// </summary>
        Multimedia.Timer timer = new Multimedia.Timer();
        /// <summary>
        /// Pressure samples and the matching outputCounter values for the current cycle.
        /// InitCounter replaces both lists after each verdict.
        /// </summary>
        List<double> pressureList = new List<double>();
        List<double> timeList = new List<double>();
        /// <summary>
        /// Every deflation interval that reached CalculateResult during the test. The reported
        /// deflated time is the smallest of them, and only StartTest clears the list.
        /// </summary>
        List<double> deflatedTimes = new List<double>();
        /// <summary>
        /// outputCounter counts seconds with pressure at or above threshold. outputTotalTime counts
        /// seconds since pressure first reached it. deflatedCounter counts seconds below threshold
        /// since pressure was last above it.
        /// </summary>
        double outputCounter = 0.0;
        double outputTotalTime = 0.0;
        double deflatedCounter = 0.0;
        /// <summary>
        /// Pressure limit set only by the IsAdult getter: 15 for the adult row, 5 otherwise.
        /// </summary>
        int threshold;
        /// <summary>
        /// Verdict text from the last CalculateResult: Fail, Pass or empty.
        /// </summary>
        string error = "";
        /// <summary>
        /// One list per category row. Each item holds a setting row's cell values, its check flag
        /// and its saved curve.
        /// </summary>
        private List<List<TableData>> playZoneData = new List<List<TableData>>();
        /// <summary>
        /// Category row whose settings are shown in the lower grid. previousTableIndex is the row
        /// shown before the last switch, and lets EndEdit tell a switch from an in-place edit.
        /// </summary>
        int currentTableIndex = UtilConfig.AssistantNenotal;
        /// <summary>
        /// isAdult and threshold are refreshed only by the IsAdult getter, so the timer and result
        /// code see the values from the last time the getter ran.
        /// </summary>
        bool isAdult = false;
        /// <summary>
        /// bHigh means the last tick's pressure was at or above threshold. bLimit means pressure
        /// fell from high to low and has not risen again, so a deflation interval is still open.
        /// </summary>
        bool bHigh = false;
        bool bLimit = false;
        double deflatedTime = 0.0;
        double maxTime = 0.0;
        int previousTableIndex = 0;
        /// <summary>
        /// Setting row whose curve SaveGraphResult stores when the selection moves on.
        /// </summary>
        int prePlayZoneRowIndex = 0;
        /// <summary>
        /// Set between StartTest and StopTest. While set, selection changes do not swap the graph.
        /// </summary>
        bool running = false;


        /// <summary>
        /// The order matters here. The grids are built first, then the two category rows are added
        /// so rows 0 and 1 exist before playZoneData is filled. InitPlayZoneTable then seeds a
        /// default row per table and, through LoadPlayZoneTable, attaches the grid handlers.
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_105_2()
        {
            InitializeComponent();
            bloodPressureCb = new PelbeNor.BPTestCallback(BPTestHandler);

            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                // Sorting would reorder the rows, and the row index doubles as the table index.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            dataGridView.Rows.Add(new object[] { "", "Neonatal" });
            dataGridView.Rows.Add(new object[] { "", "Other" });

            // The tick handlers write grid cells and read control state, so the timer is tied to
            // this control through SynchronizingObject.
            timer.SynchronizingObject = this;
            timer.Resolution = 100; // 100ms          
            timer.Period = 10; // 10ms
            // The handlers run in the order added, so onOutputTimer advances outputCounter before
            // onAbortDetermination reads it.
            timer.Tick += new EventHandler(onOutputTimer);
            timer.Tick += new EventHandler(onAbortDetermination);

            // Always true here because the field starts as an empty list. One list per category is
            // created before InitPlayZoneTable fills them.
            if (playZoneData.Count == 0)
            {
                for (int two = 0; two < TABLE_COUNT; two++)
                {
                    playZoneData.Add(new List<TableData>());
                }

                InitPlayZoneTable();
            }

            // Row 0 exists because InitPlayZoneTable gave each empty table a default row and
            // loaded it into the grid.
            dataGridViewPlayZone.CurrentCell = dataGridViewPlayZone.Rows[0].Cells[0];
            // These are the free-text columns. The four numeric columns are checked by
            // onCellValidating instead.
            int[] colIndices = new int[] { TEST_NAME, CONDITION, OBSERVED_RESULT };
            dataGridViewPlayZone.SetEditTextBox(colIndices, colIndices.Length);

            // Scrolling the control calls the grid's CloseTextBox.
            this.MouseWheel += onMouseWheel;
        }

        #region ITestSettingViewer Members

        public PelbeNor.BPTestCallback BloodPressureCallback { get { return bloodPressureCb; } }

        /// <summary>
        /// Reading this property has side effects: it sets threshold and isAdult from the selected
        /// category row. With no current cell it reports non-adult and sets threshold to 5, so
        /// PulseVolume and the Systolic and Diastolic fallbacks also refresh the timing threshold.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridView.CurrentCell.RowIndex == UtilConfig.AssistantAdult)
                {
                    threshold = 15;
                    isAdult = true;
                    return true;
                }
                threshold = 5;
                isAdult = false;
                return false;
            }
            set
            {
                // Moving the current cell raises SelectionChanged once handlers are attached,
                // which can switch the displayed settings table.
                if (value == true)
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
        /// Returns the Systolic cell of the selected setting row in the current table: -1 when the
        /// cell is empty, otherwise the cell text parsed as int, which throws on non-integer text.
        /// With no current cell in either grid, an empty table or a selection past the stored list,
        /// it returns the category default and, through IsAdult, updates threshold.
        /// </summary>
        public int Systolic
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> dataList = playZoneData[currentTableIndex];
                    if (dataList.Count != 0)
                    {
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (dataList[i].colValue[SYSTOLIC_POSITION] == null || dataList[i].colValue[SYSTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(dataList[i].colValue[SYSTOLIC_POSITION].ToString());
                            }
                        }
                    }
                }

                if (!IsAdult)
                {
                    return systolic[UtilConfig.AssistantNenotal];
                }
                else
                {
                    return systolic[UtilConfig.AssistantAdult];
                }
            }
        }
        /// <summary>
        /// Same lookup and fallback as Systolic, on the Diastolic column.
        /// </summary>
        public int Diastolic
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> dataList = playZoneData[currentTableIndex];
                    if (dataList.Count != 0)
                    {
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (dataList[i].colValue[DIASTOLIC_POSITION] == null || dataList[i].colValue[DIASTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(dataList[i].colValue[DIASTOLIC_POSITION].ToString());
                            }
                        }
                    }
                }

                if (!IsAdult)
                {
                    return diastolic[UtilConfig.AssistantNenotal];
                }
                else
                {
                    return diastolic[UtilConfig.AssistantAdult];
                }
            }
        }
        /// <summary>
        /// Same lookup as Systolic on the systolic-shift column, but the fallback is shiftDefault
        /// and IsAdult is not read, so threshold is left unchanged.
        /// </summary>
        public int EnvelopeSys
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> dataList = playZoneData[currentTableIndex];
                    if (dataList.Count != 0)
                    {
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (dataList[i].colValue[SYSTOLIC_SHIFT_POSITION] == null || dataList[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(dataList[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                            }
                        }
                    }
                }

                return shiftDefault;
            }
        }
        /// <summary>
        /// Same as EnvelopeSys, on the diastolic-shift column.
        /// </summary>
        public int EnvelopeDia
        {
            get
            {
                if (dataGridView.CurrentCell != null && dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> dataList = playZoneData[currentTableIndex];
                    if (dataList.Count != 0)
                    {
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (dataList[i].colValue[DIASTOLIC_SHIFT_POSITION] == null || dataList[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(dataList[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                            }
                        }
                    }
                }

                return shiftDefault;
            }
        }

        /// <summary>
        /// Also refreshes threshold and isAdult through the IsAdult getter.
        /// </summary>
        public double PulseVolume { get { if (!IsAdult) { return pulseVol[UtilConfig.AssistantNenotal]; } else { return pulseVol[UtilConfig.AssistantAdult]; } } }

        /// <summary>
        /// Blanks the three result cells of the current category row. dataGridView must have a
        /// current row.
        /// </summary>
        public void ClearResult()
        {
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colDeflate"].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colMax"].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colError"].Value = "";
        }
        /// <summary>
        /// Shows the stored curve of the selected setting row when a category row is selected.
        /// </summary>
        public void ItemBeSelected()
        {
            if (dataGridView.CurrentCell != null)
            {
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
        }
        /// <summary>
        /// Resets all timing state, then marks the selected setting row as the one under test after
        /// clearing the mark on every other row of that table, so LoadPlayZoneTable reselects it
        /// later. Both grids must have a current cell.
        /// </summary>
        public void StartTest()
        {
            outputCounter = 0.0;
            outputTotalTime = 0.0;
            deflatedTimes.Clear();
            timer.Start();
            InitCounter();
            running = true;

            // The table is fixed when the test starts. The result text later goes to the row
            // chosen by isAdult, not by this index.
            currentTableIndex = dataGridView.CurrentCell.RowIndex;

            ResetPlayZoneChoosen(currentTableIndex);

            // check is the only per-row flag LoadPlayZoneTable uses to decide which row to select.
            playZoneData[currentTableIndex][dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }
        /// <summary>
        /// Once the timer stops, the curve and cells of the selected setting row are copied into
        /// playZoneData, so they survive a later table switch.
        /// </summary>
        public void StopTest()
        {
            timer.Stop();

            // An open deflation interval is settled as a manual result. It passes unless it lasted
            // under 2 s or the total time exceeded 900 s.
            if (bLimit)
            {
                CalculateResult(true);
            }

            running = false;

            SaveGraphResult(currentTableIndex, dataGridViewPlayZone.CurrentCell.RowIndex);
            SavePlayZoneTable(currentTableIndex);
        }
        /// <summary>
        /// Marks the row chosen by isAdult with an asterisk, or clears rows 0 and 1, which it
        /// indexes directly.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if (!running)
            {
                dataGridView.Rows[0].Cells["colIndicate"].Value = "";
                dataGridView.Rows[1].Cells["colIndicate"].Value = "";
            }
            else
            {
                int row = (isAdult == true) ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
                dataGridView.Rows[row].Cells["colIndicate"].Value = "*";
            }
        }
        private delegate void UpdateUIEnable(bool enable);
        /// <summary>
        /// When called off the UI thread, it posts itself with BeginInvoke and returns at once, so
        /// the grids change after the call returns.
        /// </summary>
        public void EnableBtn(bool enable)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableBtn), new object[] { enable });
                return;
            }

            dataGridView.Enabled = enable;
            dataGridViewPlayZone.Enabled = enable;
        }
        /// <summary>
        /// Writes a TestResult element holding a Columns list taken from the header texts, skipping
        /// the indicator column at index 0, and a Results list named result with one entry per
        /// category row. Empty cells become empty attributes. With playZoneSave set, it adds one
        /// Results element per table with each setting row's check flag and seven cell values.
        /// Always returns true.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement xmlTestItem = controller.CreateTestResultNode(xmlDoc);

            XmlElement xmlResultElement = xmlDoc.CreateElement("TestResult");
            xmlTestItem.AppendChild(xmlResultElement);

            XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlResultElement.AppendChild(xmlColumns);

            XmlElement xmlResults = xmlDoc.CreateElement("Results");
            xmlResults.SetAttribute("name", "result");
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                XmlElement xmlResult = xmlDoc.CreateElement("Result");
                // colResultName is filled for every row by the constructor and by LoadTestResult,
                // so its Value is read without a null check.
                xmlResult.SetAttribute("name", dataGridView.Rows[i].Cells["colResultName"].Value.ToString());
                xmlResult.SetAttribute("deflate", dataGridView.Rows[i].Cells["colDeflate"].Value == null ? "" : dataGridView.Rows[i].Cells["colDeflate"].Value.ToString());
                xmlResult.SetAttribute("max", dataGridView.Rows[i].Cells["colMax"].Value == null ? "" : dataGridView.Rows[i].Cells["colMax"].Value.ToString());
                xmlResult.SetAttribute("error", dataGridView.Rows[i].Cells["colError"].Value == null ? "" : dataGridView.Rows[i].Cells["colError"].Value.ToString());
                xmlResults.AppendChild(xmlResult);
            }
            xmlResultElement.AppendChild(xmlResults);

            if (playZoneSave)
            {
                // These names must match the ones LoadTestResult searches for.
                string[] playZoneName = new string[TABLE_COUNT] { "Play Zone Neonatal", "Play Zone Other"};
                for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
                {
                    XmlElement xmlPlayZoneResults = xmlDoc.CreateElement("Results");
                    xmlPlayZoneResults.SetAttribute("name", playZoneName[tableIndex]);

                    for (int i = 0; i < playZoneData[tableIndex].Count; i++)
                    {
                        TableData data = playZoneData[tableIndex][i];

                        XmlElement xmlResult = xmlDoc.CreateElement("Result");

                        xmlResult.SetAttribute("check", data.check.ToString());
                        xmlResult.SetAttribute("testName", data.colValue[0] == null ? "" : data.colValue[0].ToString());
                        xmlResult.SetAttribute("condition", data.colValue[1] == null ? "" : data.colValue[1].ToString());
                        xmlResult.SetAttribute("systolic", data.colValue[2] == null ? "" : data.colValue[2].ToString());
                        xmlResult.SetAttribute("diastolic", data.colValue[3] == null ? "" : data.colValue[3].ToString());
                        xmlResult.SetAttribute("systolicShift", data.colValue[SYSTOLIC_SHIFT_POSITION] == null ? "" : data.colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                        xmlResult.SetAttribute("diastolicShift", data.colValue[DIASTOLIC_SHIFT_POSITION] == null ? "" : data.colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                        xmlResult.SetAttribute("observedResult", data.colValue[OBSERVED_RESULT] == null ? "" : data.colValue[OBSERVED_RESULT].ToString());

                        xmlPlayZoneResults.AppendChild(xmlResult);
                    }
                    xmlResultElement.AppendChild(xmlPlayZoneResults);
                }
            }

            xmlRoot.AppendChild(xmlTestItem);
            return true;
        }
        /// <summary>
        /// Replaces the category rows with the saved ones, then merges each saved play-zone table
        /// into playZoneData and shows the Neonatal-constant table. Always returns true.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            string xpath = string.Format("./TestResult/Results[@name=\"{0}\"]/Result", "result");
            var xmlResults = xmlRoot.SelectNodes(xpath) as XmlNodeList;
            if (xmlResults == null)
                return true;

            // The rows are rebuilt from the file. UpdateVerdictColor afterwards indexes
            // TABLE_COUNT rows, so the file must supply at least that many.
            dataGridView.Rows.Clear();
            foreach (XmlElement xmlResult in xmlResults)
            {
                try
                {
                    dataGridView.Rows.Add(new object[] { 
                    "",
                    xmlResult.GetAttribute("name"),
                    xmlResult.GetAttribute("deflate"),
                    xmlResult.GetAttribute("max"),
                    xmlResult.GetAttribute("error")});
                }
                catch (Exception)
                {
                    // If the full row cannot be added, the row keeps only its name, so the row
                    // count stays the same.
                    dataGridView.Rows.Add(new object[] { 
                    "",
                    xmlResult.GetAttribute("name")});
                }
            }

            UpdateVerdictColor();

            string[] playZoneName = new string[TABLE_COUNT] { "Play Zone Neonatal", "Play Zone Other" };

            for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
            {
                string xpath2 = string.Format("./TestResult/Results[@name=\"{0}\"]/Result", playZoneName[tableIndex]);
                var xmlPlayZoneResults = xmlRoot.SelectNodes(xpath2) as XmlNodeList;
                // Returning here skips the remaining tables and the grid reload below.
                if (xmlPlayZoneResults == null)
                    return true;

                int playZoneItemIndex = 0;
                foreach (XmlElement xmlPlayZoneResult in xmlPlayZoneResults)
                {
                    List<TableData> dataList = playZoneData[tableIndex];
                    // Stored rows are overwritten in file order and extra rows are appended.
                    // Stored rows beyond the file's count are removed after the loop.
                    if (dataList.Count <= playZoneItemIndex)
                    {
                        dataList.Add(new TableData(PLAY_ZONE_COL_LEN));
                    }

                    TableData data = dataList[playZoneItemIndex];

                    // bool.Parse accepts the True and False text that SaveTestResult writes. Any
                    // other text throws out of this method.
                    data.check = bool.Parse(xmlPlayZoneResult.GetAttribute("check"));

                    data.colValue[0] = xmlPlayZoneResult.GetAttribute("testName");
                    data.colValue[1] = xmlPlayZoneResult.GetAttribute("condition");
                    // Values come back as strings. LoadPlayZoneTable replaces empty numeric cells
                    // with defaults when it shows them.
                    data.colValue[2] = xmlPlayZoneResult.GetAttribute("systolic");
                    data.colValue[3] = xmlPlayZoneResult.GetAttribute("diastolic");
                    data.colValue[SYSTOLIC_SHIFT_POSITION] = xmlPlayZoneResult.GetAttribute("systolicShift");
                    data.colValue[DIASTOLIC_SHIFT_POSITION] = xmlPlayZoneResult.GetAttribute("diastolicShift");
                    data.colValue[OBSERVED_RESULT] = xmlPlayZoneResult.GetAttribute("observedResult");
                   
                    playZoneItemIndex++;
                }
                // A table with no saved rows keeps its current rows. For example, 3 stored rows
                // and 2 rows in the file leave rows 0 and 1 overwritten and row 2 removed.
                if (playZoneItemIndex > 0 && playZoneData[tableIndex].Count > playZoneItemIndex)
                    playZoneData[tableIndex].RemoveRange(playZoneItemIndex, playZoneData[tableIndex].Count - playZoneItemIndex);
            }

            // The table named by the Neonatal constant is shown and previousTableIndex is set to
            // it. currentTableIndex is not changed here.
            LoadPlayZoneTable(UtilConfig.AssistantNenotal);
            previousTableIndex = UtilConfig.AssistantNenotal;
            return true;
        }
        /// <summary>
        /// Blanks all results, resets the lower grid, and resets every table to a single default
        /// row with no curve.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colDeflate"].Value = "";
                dataGridView.Rows[i].Cells["colMax"].Value = "";
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }

            // The writes below go to row 0 after Clear, so the grid must still hold a row at that
            // index. Systolic and Diastolic still read playZoneData here, before
            // ClearAllPlayZoneTableData resets it.
            dataGridViewPlayZone.Rows.Clear();
            dataGridViewPlayZone[SYSTOLIC_POSITION, 0].Value = Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, 0].Value = Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;

            ClearAllPlayZoneTableData();
        }

        /// <summary>
        /// Attaches or detaches all grid handlers together. LoadPlayZoneTable detaches them while
        /// it refills the grid, so RowsAdded does not overwrite loaded values and selection
        /// handlers do not save curves to the wrong row. Each attach must follow a detach, or every
        /// handler runs twice. Removal works with new delegate instances because delegates compare
        /// equal by target and method.
        /// </summary>
        private void EnableEvents(bool enable)
        {
            if (enable == true)
            {
                this.dataGridView.SelectionChanged += new System.EventHandler(this.onDataGridViewSelectionChanged);
                this.dataGridViewPlayZone.RemoveCell += new System.EventHandler(this.onRemoveCell);
                this.dataGridViewPlayZone.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.onPlayZoneUserDeletingRow);
                this.dataGridViewPlayZone.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.onRowsAdded);
                this.dataGridViewPlayZone.EndEditCell += new System.EventHandler(this.onEndEditCell);
                this.dataGridViewPlayZone.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onCellValidating);

                this.dataGridViewPlayZone.SelectionChanged += new System.EventHandler(this.onPlayZoneDataGridSelectionChanged);
            }
            else
            {
                this.dataGridView.SelectionChanged -= new System.EventHandler(this.onDataGridViewSelectionChanged);
                this.dataGridViewPlayZone.RemoveCell -= new System.EventHandler(this.onRemoveCell);
                this.dataGridViewPlayZone.UserDeletingRow -= new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.onPlayZoneUserDeletingRow);
                this.dataGridViewPlayZone.RowsAdded -= new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.onRowsAdded);
                this.dataGridViewPlayZone.EndEditCell -= new System.EventHandler(this.onEndEditCell);
                this.dataGridViewPlayZone.CellValidating -= new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onCellValidating);

                this.dataGridViewPlayZone.SelectionChanged -= new System.EventHandler(this.onPlayZoneDataGridSelectionChanged);
            }
        }
        /// <summary>
        /// Gives each empty table one row with its category defaults and loads it. The final load
        /// leaves the table at currentTableIndex on screen, and it is also where the grid handlers
        /// are first attached.
        /// </summary>
        private void InitPlayZoneTable()
        {
            for (int tableIndex = 0; tableIndex < playZoneData.Count; tableIndex++)
            {
                if (playZoneData[tableIndex].Count == 0)
                {
                    playZoneData[tableIndex].Add(new TableData(PLAY_ZONE_COL_LEN));
                    playZoneData[tableIndex].Last().colValue[SYSTOLIC_POSITION] = systolic[tableIndex];
                    playZoneData[tableIndex].Last().colValue[DIASTOLIC_POSITION] = diastolic[tableIndex];
                    playZoneData[tableIndex].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    playZoneData[tableIndex].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                    LoadPlayZoneTable(tableIndex);
                }
            }
            LoadPlayZoneTable(currentTableIndex);
        }

        /// <summary>
        /// Clears the check flag on every row of one table.
        /// </summary>
        private void ResetPlayZoneChoosen(int tableIndex)
        {
            var dataList = playZoneData[tableIndex];
            foreach (TableData data in dataList)
            {
                data.check = false;
            }
        }

        /// <summary>
        /// Also clears every curve in the graph form when the form exists.
        /// </summary>
        private void ClearAllPlayZoneTableData()
        {
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ResetAllCurve();
            }

            for (int i = 0; i < playZoneData.Count; i++)
            {
                playZoneData[i].Clear();

                playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));
                playZoneData[i].Last().colValue[SYSTOLIC_POSITION] = systolic[i];
                playZoneData[i].Last().colValue[DIASTOLIC_POSITION] = diastolic[i];
                playZoneData[i].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                playZoneData[i].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
            }
            GC.Collect();
        }

        /// <summary>
        /// Makes the stored list as long as the grid by appending default rows or dropping the last
        /// ones, then copies every cell by position, storing empty text for null cells. Existing
        /// rows keep their check flag and curve. For example, 2 stored rows and a 4-row grid gain
        /// two default rows, and then all four are overwritten by the grid's cells.
        /// </summary>
        private void SavePlayZoneTable(int tableIndex)
        {
            var dataList = playZoneData[tableIndex];
            while (dataList.Count != dataGridViewPlayZone.RowCount)
            {
                if (dataList.Count < dataGridViewPlayZone.RowCount)
                {
                    dataList.Add(new TableData(PLAY_ZONE_COL_LEN));
                    // New rows take the first entry of the systolic and diastolic defaults,
                    // whatever table is being saved.
                    dataList.Last().colValue[SYSTOLIC_POSITION] = systolic[0];
                    dataList.Last().colValue[DIASTOLIC_POSITION] = diastolic[0];
                    dataList.Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    dataList.Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
                else
                {
                    dataList.RemoveAt(dataList.Count - 1);
                }
            }

            int colIndex = 0;
            for (int rowIndex = 0; rowIndex < dataGridViewPlayZone.RowCount; rowIndex++)
            {
                colIndex = 0;
                for (int col = 0; col < dataList[rowIndex].colValue.Count(); col++)
                {
                    object cellValue = dataGridViewPlayZone.Rows[rowIndex].Cells[col].Value;
                    if (cellValue != null)
                    {
                        dataList[rowIndex].colValue[colIndex] = cellValue;
                    }
                    else
                    {
                        dataList[rowIndex].colValue[colIndex] = "";
                    }

                    colIndex++;
                }
            }
        }

        /// <summary>
        /// Refills the lower grid from one table with handlers detached. It fills empty numeric
        /// cells with defaults, writing them back into the stored row as well, then selects the
        /// last checked row (or row 0) and shows its curve when no test is running.
        /// </summary>
        private void LoadPlayZoneTable(int tableIndex)
        {
            EnableEvents(false);

            dataGridViewPlayZone.Rows.Clear();

            if (dataGridView.CurrentCell != null)
            {
                int selectIndex = dataGridView.CurrentCell.RowIndex;
            }

            List<TableData> dataList = playZoneData[tableIndex];

            if (dataList.Count != 0)
            {
                // align test env item number in two tabpage
                while (dataGridViewPlayZone.RowCount != dataList.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }

            int currentSelectedIndex = 0;
            for (int rowIndex = 0; rowIndex < dataList.Count; rowIndex++)
            {
                TableData data = dataList[rowIndex];
                // With several checked rows, the last one wins.
                if (data.check == true)
                {
                    currentSelectedIndex = rowIndex;
                }

                for (int colIndex = 0; colIndex < data.colValue.Count(); colIndex++)
                {
                    // Empty Systolic and Diastolic cells take the property values, which may be
                    // the selected row's stored value or the category default.
                    if (data.colValue[colIndex].ToString() == "")
                    {
                        if (colIndex == SYSTOLIC_POSITION)
                        {
                            data.colValue[colIndex] = Systolic;
                        }
                        else if (colIndex == DIASTOLIC_POSITION)
                        {
                            data.colValue[colIndex] = Diastolic;
                        }
                        else if (colIndex == SYSTOLIC_SHIFT_POSITION || colIndex == DIASTOLIC_SHIFT_POSITION)
                        {
                            data.colValue[colIndex] = shiftDefault;
                        }
                    }
                    dataGridViewPlayZone.Rows[rowIndex].Cells[colIndex].Value = data.colValue[colIndex];
                }
            }
            // prePlayZoneRowIndex must follow the row now selected, so the next selection change
            // saves the curve to it.
            dataGridViewPlayZone.SetCurrentCell(currentSelectedIndex, TEST_NAME);
            prePlayZoneRowIndex = currentSelectedIndex;

            if (!running && dataGridView.CurrentCell != null)
            {
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
            EnableEvents(true);
        }

        /// <summary>
        /// Copies curve 0 from the graph form into the given row's graphX and graphY. Returns false
        /// when there is no graph form or the point count is negative. Arrays are reallocated only
        /// when shorter than count, so a longer array from an earlier run is reused and keeps its
        /// extra entries.
        /// </summary>
        private bool SaveGraphResult(int resultTableIndex, int playZoneRowIndex)
        {
            if (AssistantGraphForm.Instance == null)
                return false;

            int count = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            
            if (count < 0)
            {
                return false;
            }

            TableData data = playZoneData[resultTableIndex][playZoneRowIndex];

            if ((data.graphX == null) || (data.graphX.Length < count))
            {
                data.graphX = new double[count];
            }

            if ((data.graphY == null) || (data.graphY.Length < count))
            {
                data.graphY = new double[count];
            }

            AssistantGraphForm.Instance.GetCurvePoints(0, ref data.graphX, ref data.graphY);

            return true;
        }

        /// <summary>
        /// Passes the curve of the selected setting row in currentTableIndex's table to
        /// TableSelected. An empty table or no selected setting row clears the graph, and a
        /// selection past the stored list leaves the graph as it is.
        /// </summary>
        private void LoadGraph(int rowIndex)
        {
            List<TableData> dataList = playZoneData[currentTableIndex];
            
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
            TableData data = dataList[dataGridViewPlayZone.CurrentCell.RowIndex];
            if (TableSelected != null)
            {
                TableSelected(data.graphX, data.graphY);
            }
        }

        /// <summary>
        /// Just after a table switch the grid still shows the old table, so a pending edit is
        /// trimmed and committed to the grid only, and previousTableIndex catches up. Otherwise the
        /// grid is saved into the current table.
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
        /// Returns false with value 0 for null, or for text that double.TryParse rejects under the
        /// current culture.
        /// </summary>
        private bool DoubleParse(object obj, out double value)
        {
            value = 0.0;
            if (obj != null)
            {
                if (double.TryParse(obj.ToString(), out value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Settles one deflation interval. For example, deflatedCounter 1.5 gives Fail and 31 gives
        /// Pass. A value of 3.47 with isManual false gives no verdict, shows 3.4 (floored to one
        /// decimal) and restarts deflatedCounter for the next interval. Total time over 900 s fails
        /// regardless.
        /// </summary>
        private void CalculateResult(bool isManual = false)
        {
            maxTime = outputTotalTime;
            deflatedTime = System.Math.Floor(deflatedCounter * 10) / 10;
            // Added before any UpdateResultText call, so deflatedTimes.Min there always has a
            // value.
            deflatedTimes.Add(deflatedCounter);

            if (deflatedCounter < deflatedRemainTime || outputTotalTime > maxLimited) /* Deflated remain time < 2 s */
            {
                error = "Fail";
                UpdateResultText();
                TestCompleted(this, null);
            }
            else if (deflatedCounter > abortDetermination)
            {
                error = "Pass";
                UpdateResultText();
                TestCompleted(this, null);
            }
            else if (isManual == true)
            {
                error = "Pass"; //the verdict based on mannual result is alawys pass
                UpdateResultText();
                TestCompleted(this, null);
            }
            else
            {
                // The interval is within limits but not final, so the test keeps running.
                error = "";
                UpdateDeflatedTime();
            }
        }

        /// <summary>
        /// The body is empty, so callbacks delivered through BloodPressureCallback change nothing
        /// here.
        /// </summary>
        private void BPTestHandler(PelbeNor.BPAStatus status, double peakPressure, double inflataionTime, double deflationTime, double totalTime)
        {

        }

        /// <summary>
        /// Returns the timeList entry of the first sample below 1.0, or 0.0 when no sample is that
        /// low. timeList holds outputCounter, so the time counts only ticks spent at or above
        /// threshold.
        /// </summary>
        private double CalcEnds()
        {
            for (int i = 0; i < pressureList.Count; i++)
            {
                if (pressureList[i] < 1.0)
                {
                    return timeList[i];
                }
            }
            return 0.0;

        }
        /// <summary>
        /// Writes the final verdict to the row chosen by isAdult: the smallest recorded deflation
        /// time, the total time and the verdict. It then resets the per-cycle counters, so later
        /// verdicts in the same test still report the minimum over all intervals.
        /// </summary>
        private void UpdateResultText()
        {
            int row = (isAdult == true) ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
            dataGridView.Rows[row].Cells["colDeflate"].Value = string.Format("{0:0.0}", deflatedTimes.Min());
            dataGridView.Rows[row].Cells["colMax"].Value = string.Format("{0:0.0}", maxTime);
            dataGridView.Rows[row].Cells["colError"].Value = error;

            UpdateVerdictColor();

            InitCounter();
        }

        /// <summary>
        /// Shows an intermediate deflation time with no verdict and restarts deflatedCounter for
        /// the next interval.
        /// </summary>
        private void UpdateDeflatedTime()
        {
            int row = (isAdult == true) ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
            dataGridView.Rows[row].Cells["colDeflate"].Value = string.Format("{0:0.0}", deflatedTime);
            deflatedCounter = 0.0;
        }

        /// <summary>
        /// Resets per-cycle state only. outputCounter, outputTotalTime and deflatedTimes are left
        /// for StartTest to reset.
        /// </summary>
        private void InitCounter()
        {
            bHigh = false;
            bLimit = false;
            deflatedCounter = 0.0;
            pressureList = new List<double>();
            timeList = new List<double>();
        }

        /// <summary>
        /// Shows Fail in red and any other non-empty verdict in the default text color. Empty cells
        /// keep their color.
        /// </summary>
        private void UpdateVerdictColor()
        {
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                if (dataGridView.Rows[i].Cells["colError"].Value != null && !string.IsNullOrEmpty(dataGridView.Rows[i].Cells["colError"].Value.ToString()))
                {
                    if (dataGridView.Rows[i].Cells["colError"].Value.ToString() == "Fail")
                    {
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = System.Drawing.SystemColors.ControlText;
                    }
                }
            }
        }

        private void onMouseWheel(object sender, MouseEventArgs e)
        {
            dataGridViewPlayZone.CloseTextBox();
        }

        /// <summary>
        /// Once outputTotalTime passes 900 s, each tick goes through CalculateResult, which fails
        /// the test.
        /// </summary>
        private void onOutputTimer(object sender, EventArgs e)
        {
            if (outputTotalTime > maxLimited)
            {
                CalculateResult(false);
            }
           
            // Below threshold the output time does not advance.
            if (MainForm.Instance.Pressure < threshold)
            {
                return;
            }
            // With Period 10 each tick adds 0.01 s, so 300 ticks at or above threshold make 3.0 s.
            outputCounter += (double)this.timer.Period / 1000.0;
        }

        /// <summary>
        /// Tracks deflation cycles once pressure has reached threshold. Each tick adds 0.01 s to
        /// the total and, while the last tick was below threshold, to deflatedCounter. A fall from
        /// high to low sets bLimit, and the next rise with bLimit set closes the interval through
        /// CalculateResult.
        /// </summary>
        private void onAbortDetermination(object sender, EventArgs e)
        {
            double currentPressure = MainForm.Instance.Pressure;
            Console.WriteLine(string.Format("output: {0,4:0.0}, total: {1,4:0.0}", outputCounter, outputTotalTime));

            // outputCounter stays 0 until onOutputTimer first sees pressure at threshold, so ticks
            // before the first inflation are ignored.
            if (outputCounter == 0.0)
                return;

            outputTotalTime += (double)this.timer.Period / 1000.0;

            if (bHigh == false)
            {
                // bHigh still holds the previous tick's state, so this tick counts as deflated
                // when the last sample was below threshold.
                deflatedCounter += (double)this.timer.Period / 1000.0;
            }

            if (deflatedCounter > abortDetermination)
            {
                // remove the abort determination time (i.e. > 30)
                outputTotalTime -= abortDetermination;
                // This counts as a pass. UpdateResultText resets deflatedCounter through
                // InitCounter, so this branch fires once per interval.
                CalculateResult(false);
            }

            // Only a high-to-low transition arms bLimit. A test that starts below threshold does
            // not.
            if (bLimit == false && bHigh == true && currentPressure < threshold)
            {
                bLimit = true;
            }

            bHigh = (currentPressure >= threshold) ? true : false;

            // For example, with threshold 15 and pressures 20, 3, 3, 20, the rise at the last
            // sample closes an interval whose deflatedCounter holds the ticks spent low.
            if (bLimit == true && bHigh == true)
            {
                bLimit = false;
                CalculateResult(false);
            }
            pressureList.Add(currentPressure);
            timeList.Add(outputCounter);
        }

        /// <summary>
        /// When the category row changes, the selected setting row's curve is saved to the old
        /// table, a pending edit is committed and the new table is loaded. SaveGraphResult must run
        /// before EndEdit, which moves previousTableIndex to the new table.
        /// </summary>
        private void onDataGridViewSelectionChanged(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell != null)
            {
                currentTableIndex = dataGridView.CurrentCell.RowIndex;
            }
            if (previousTableIndex != currentTableIndex)
            {
                SaveGraphResult(previousTableIndex, prePlayZoneRowIndex);

                EndEdit();
                LoadPlayZoneTable(currentTableIndex);
            }
        }

        /// <summary>
        /// Runs when the lower grid finishes a cell edit. For columns 1 to 5 it parses the row's
        /// four numeric cells, turning 0 or unparsable systolic and diastolic into -1. It then
        /// checks the edited column with Utils.CheckAssistantBloodPressure, passing the column
        /// index minus 1, and blanks and reports a numeric value the check rejects. EndEdit then
        /// saves or commits the grid.
        /// </summary>
        private void onEndEditCell(object sender, EventArgs e)
        {
            double val = 0;
            int cur_col = dataGridViewPlayZone.GetCurrentColumnIndex();
            int cur_row = dataGridViewPlayZone.GetCurrentRowIndex();
            if (cur_col >= 1 && cur_col <= 5)
            {
                // alert is 1, so the range check below runs for every column in this range.
                int alert = 1;

                double sys = 0, dia = 0, sysShift = 0, diaShift = 0;
                DoubleParse(dataGridViewPlayZone.Rows[cur_row].Cells[SYSTOLIC_POSITION].Value, out sys);
                DoubleParse(dataGridViewPlayZone.Rows[cur_row].Cells[DIASTOLIC_POSITION].Value, out dia);
                DoubleParse(dataGridViewPlayZone.Rows[cur_row].Cells[SYSTOLIC_SHIFT_POSITION].Value, out sysShift);
                DoubleParse(dataGridViewPlayZone.Rows[cur_row].Cells[DIASTOLIC_SHIFT_POSITION].Value, out diaShift);
                sys = sys == 0 ? -1 : sys;
                dia = dia == 0 ? -1 : dia;

                if ((alert != 0) || (dataGridViewPlayZone.GetCurrentColumnIndex() == DIASTOLIC_POSITION))
                {
                    // Non-numeric text, such as most Condition entries, skips the range check.
                    if ((double.TryParse(dataGridViewPlayZone.CurrentCell.Value.ToString(), out val) == true) &&
                        (Utils.CheckAssistantBloodPressure(dataGridViewPlayZone.GetCurrentColumnIndex() - 1, 0, sys, dia, PulseVolume, sysShift, diaShift) == false))
                    {
                        // Detached while blanking so the write cannot re-enter this handler.
                        dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                        dataGridViewPlayZone.CurrentCell.Value = "";
                        dataGridViewPlayZone.EndEditCell += onEndEditCell;
                        MessageBox.Show("Out of range");
                    }
                }
            }

            EndEdit();
        }

        /// <summary>
        /// Rejects non-integer text in the four numeric columns, and setting Cancel keeps the cell
        /// in edit mode. This keeps typed values from making the int.Parse calls in Systolic,
        /// Diastolic, EnvelopeSys and EnvelopeDia throw.
        /// </summary>
        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Empty input passes, and the properties then return -1 for that cell.
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
                return;

            if (sender == dataGridViewPlayZone)
            {
                if (e.ColumnIndex == SYSTOLIC_POSITION || e.ColumnIndex == DIASTOLIC_POSITION || e.ColumnIndex == SYSTOLIC_SHIFT_POSITION || e.ColumnIndex == DIASTOLIC_SHIFT_POSITION)
                {
                    int v;
                    if (int.TryParse(e.FormattedValue.ToString(), out v) == false)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the curve to the previously selected row before prePlayZoneRowIndex moves, then
        /// shows the new row's curve. Skipped while a test runs.
        /// </summary>
        private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {
            if (!running && dataGridView.CurrentCell != null)
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    SaveGraphResult(currentTableIndex, prePlayZoneRowIndex);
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
            List<TableData> table = playZoneData[currentTableIndex];
            // Grid rows past the stored list have no stored entry to remove.
            if (e.Row.Index < table.Count)
                table.RemoveAt(e.Row.Index);
        }

        /// <summary>
        /// Copies the grid into the current table whenever the grid raises RemoveCell.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            SavePlayZoneTable(currentTableIndex);
        }

        /// <summary>
        /// Fills the added row with the current Systolic and Diastolic values and the default
        /// shifts. It fires only while handlers are attached, so the Rows.Add calls in
        /// LoadPlayZoneTable leave loaded values alone.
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
