/*
 * Records a timed pressure test for two result rows, Neonatal and Other, and keeps for each row an
 * editable play-zone table of notes whose rows can each hold a stored curve. StartTest disables
 * both air ports and starts a 100 ms timer whose two tick handlers sample
 * MainForm.Instance.Pressure into parallel time and pressure lists and, once pressure has stayed
 * at or below the threshold long enough, post StopTest. StopTest re-enables the ports, derives the
 * three times and the Pass/Fail verdict, copies curve 0 of the graph form into the selected
 * play-zone row and copies the grid text into playZoneData. The fields currentTableIndex,
 * previousTableIndex and prePlayZoneRowIndex tie the selected result row to the play-zone rows
 * that are shown and saved, and threshold and isAdult change only when the IsAdult getter runs, as
 * IndicateTest(true) does. SaveTestResult and LoadTestResult move both tables to and from XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PelbeNor;
using PrivoTo;
using System.Xml;
using System.Linq;
using Timer = System.Windows.Forms.Timer;
using Multimedia;


namespace MivoZa
{
    public partial class TestSettingViewer_IEC_80601_2_30_201_12_1_105 : UserControl , ITestSettingViewer
    {
        /// <summary>
        /// Signature of TableSelected: LoadGraph passes the x and y arrays stored for the selected
        /// play-zone row, and either may be null if no curve was ever saved to that row.
        /// </summary>
        public delegate void TableSelectedHandler(double[] x , double[] y);
        /// <summary>
        /// One play-zone list per result row: playZoneData index 0 belongs to the Neonatal row and
        /// index 1 to the Other row, in the order the constructor adds them.
        /// </summary>
        private const int TABLE_COUNT = 2;
        
        private const int TEST_NAME = 0;
        private const int CONDITION = 1;
        private const int OBSERVED_RESULT = 2;
        /// <summary>
        /// Number of values in each TableData.colValue, matching the three play-zone columns;
        /// SavePlayZoneTable and LoadPlayZoneTable copy cell j to colValue[j] for every j below
        /// this count.
        /// </summary>
        private const int PLAY_ZONE_COL_LEN = 3;
        /// <summary>
        /// Row index of the result grid that the current test or play-zone edit belongs to; it
        /// indexes playZoneData and is refreshed by StartTest and by selection changes in the
        /// result grid.
        /// </summary>
        private int currentTableIndex;
        /// <summary>
        /// Table whose play zone was last loaded or committed; EndEdit and
        /// onDataGridViewSelectionChanged compare it with currentTableIndex to tell a switch
        /// between result rows from an edit within one table.
        /// </summary>
        private int previousTableIndex;
        /// <summary>
        /// Play-zone row that was selected before the latest selection change, so SaveGraphResult
        /// can still store the curve into it after the selection has moved on.
        /// </summary>
        private int prePlayZoneRowIndex;
        /// <summary>
        /// Both tick handlers share this timer, and its Period in milliseconds also sets the time
        /// step: 100 ms gives 0.1 s per sample.
        /// </summary>
        Multimedia.Timer timer = new Multimedia.Timer();
        /// <summary>
        /// True from StartTest until StopTest; while it is set, play-zone reloads and graph loads
        /// triggered by selection changes are skipped.
        /// </summary>
        private bool running = false;
        /// <summary>
        /// Outer index is the result row and inner index the play-zone row; the constructor gives
        /// each table one empty row to start with.
        /// </summary>
        List<List<TableData>> playZoneData = new List<List<TableData>>();
        /// <summary>
        /// Set only by the IsAdult getter, and read by Pressure and CalcTimePeriod to choose the
        /// target pressure and the result row that is written.
        /// </summary>
        private bool isAdult;
        /// <summary>
        /// Seconds the pressure has stayed at or below threshold since sampling began; it advances
        /// by one timer period per tick and is reset whenever pressure rises above threshold.
        /// </summary>
        private double abortCounter;
        /// <summary>
        /// Seconds since the first recorded sample; it stays at 0 until the pressure first reaches
        /// threshold, and both tick handlers treat 0 as "sampling has not begun".
        /// </summary>
        private double timeCounter;

        /// <summary>
        /// 15 for the Other row and 5 for the Neonatal row; it gates the start of sampling, the
        /// abort count and the deflate target in CalcTimePeriod.
        /// </summary>
        private int threshold;
        /// <summary>
        /// timeList and pressureList are parallel: element i of each comes from the same tick, so
        /// an index found in pressureList is read back from timeList.
        /// </summary>
        List<double> timeList = new List<double>();
        List<double> pressureList = new List<double>();
        public TableSelectedHandler TableSelected;
        /// <summary>
        /// Cast to int for BPA700.EnableAirPort, so FAST passes 0 and SLOW passes 1.
        /// </summary>
        enum AirPort { FAST, SLOW }

        /// <summary>
        /// Builds the two result rows, wires the timer and gives each play-zone table one blank
        /// row. The grid selection and edit handlers are not attached here; they are attached only
        /// inside LoadPlayZoneTable, so selection changes do not touch the play zone until that
        /// method first runs.
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_12_1_105()
        {
            InitializeComponent();
            
            foreach (DataGridViewColumn dataGridViewColumn in dataGridView.Columns)
            {
                dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Row 0 becomes Neonatal and row 1 Other; IsAdult, IndicateTest and the order of the
            // playZoneData tables all depend on this order.
            dataGridView.Rows.Add();
            dataGridView.Rows.Add();
            dataGridView.Rows[0].Cells["colResultName"].Value = "Neonatal";
            dataGridView.Rows[1].Cells["colResultName"].Value = "Other";

            // onOutputTimer is added before onAbortDetermination, so with a plain multicast event
            // each tick samples first and only then checks whether to abort.
            timer.Resolution = 10;
            timer.Period = 100;
            timer.Tick += new EventHandler(onOutputTimer);
            timer.Tick += new EventHandler(onAbortDetermination);

            // The list was just created by its field initializer, so this branch runs on every
            // construction.
            if (playZoneData.Count == 0)
            {
                for (int i = 0; i < TABLE_COUNT; i++)
                {
                    List<TableData> list = new List<TableData>();
                    
                    list.Add(new TableData(PLAY_ZONE_COL_LEN));

                    playZoneData.Add(list);
                }
            }
            
            // Rows[0] must already exist in the play-zone grid at this point, because this code
            // adds no row to it before selecting its first cell.
            dataGridViewPlayZone.CurrentCell = dataGridViewPlayZone.Rows[0].Cells[0];
            int[] columns = { 0, 1, 2 };

            // Passes all three play-zone column indexes, together with their count, to the grid's
            // SetEditTextBox.
            dataGridViewPlayZone.SetEditTextBox(columns, columns.Length);

            // Closes the play-zone grid's text box whenever the mouse wheel turns over this
            // control; see onMouseWheel.
            this.MouseWheel += onMouseWheel;
        }

        #region ITestSettingViewer Members
        /// <summary>
        /// The getter has side effects: it sets isAdult and threshold from the selected result row,
        /// with Other giving true and 15, and Neonatal or no current row giving false and 5.
        /// Pressure and the tick handlers read those fields, so the getter must run before a test
        /// starts. The setter only moves the selection and leaves both fields unchanged.
        /// </summary>
        public bool IsAdult
        {
            get 
            {
                if (dataGridView.CurrentRow != null && dataGridView.CurrentRow.Index == 1)
                {
                    isAdult = true;
                    threshold = 15;
                    return true;
                }

                isAdult = false;
                threshold = 5;
                return false; 
            }
            set 
            {
                if (value)
                {
                    dataGridView.CurrentCell = dataGridView.Rows[1].Cells[0];
                }
                else
                {
                    dataGridView.CurrentCell = dataGridView.Rows[0].Cells[0];
                }
            }
        }

        /// <summary>
        /// The parameter hides the running field, which is not changed here. Stopping blanks both
        /// marks, starting marks only the tested row, and both grids are disabled while a test runs
        /// so the user cannot change the selection.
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
                // Reading IsAdult here also refreshes isAdult and threshold for the run that
                // follows.
                int index = IsAdult ? 1 : 0;
                dataGridView.Rows[index].Cells["colIndicate"].Value = "*";
            }
            dataGridView.Enabled = !running;
            dataGridViewPlayZone.Enabled = !running;
        }

        /// <summary>
        /// Blanks the four result cells of the current row only; dataGridView.CurrentRow must not
        /// be null, or this throws a NullReferenceException.
        /// </summary>
        public void ClearResult()
        {
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colLess10"].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colMore10"].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colDeflateTime"].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colError"].Value = "";
        }

        /// <summary>
        /// 300 when isAdult and 150 otherwise, taken from the field the IsAdult getter set last.
        /// CalcTimePeriod uses 1.1 times this value, 330 or 165, as the overshoot limit.
        /// </summary>
        public double Pressure
        {
            get 
            { 
                return isAdult ? 300 : 150;
            }
        }

        /// <summary>
        /// Shows the curve stored for the selected play-zone row of the selected result row,
        /// through LoadGraph and TableSelected.
        /// </summary>
        public void ItemBeSelected()
        {
            if (dataGridView.CurrentCell != null)
            {
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
        }

        public void StartTest()
        {
            // Both lists are replaced rather than cleared, so any list handed out earlier keeps
            // its old samples.
            timeCounter = 0;
            abortCounter = 0;

            pressureList = new List<double>();
            timeList = new List<double>();
            // The ports are disabled before the timer starts, and StopTest enables them again.
            SetFastAndSlowPort(false);

            timer.Start();
            running = true;
            // Both current cells must be set: the result grid's current cell picks the table, and
            // the play-zone grid's current row must already exist in playZoneData, or the indexing
            // below throws.
            currentTableIndex = dataGridView.CurrentCell.RowIndex;
            // Only the play-zone row that receives this run is left checked, so LoadPlayZoneTable
            // reselects that row later.
            ResetPlayZoneChoosen(currentTableIndex);
            playZoneData[currentTableIndex][this.dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }

        /// <summary>
        /// Can be posted to the UI thread from the abort timer tick. The times are computed before the curve and the
        /// grid text are stored into the current row.
        /// </summary>
        public void StopTest()
        {
            running = false;
            timer.Stop();
            SetFastAndSlowPort(true);
            
            CalcTimePeriod();
            // The curve goes to the play-zone row that is current at the moment the test stops.
            SaveGraphResult(currentTableIndex, dataGridViewPlayZone.CurrentCell.RowIndex);
            // Copies the play-zone grid, which shows currentTableIndex's rows, back into
            // playZoneData.
            SavePlayZoneTable(currentTableIndex);
        }
        
        /// <summary>
        /// Writes one test node holding a Columns list, one Result per result row and, if
        /// playZoneSave is set, one Results block per play-zone table. The return value is always
        /// true.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement xmlTest = controller.CreateTestResultNode(xmlDoc);
            XmlElement xmlTestResult = xmlDoc.CreateElement("TestResult");
            xmlTest.AppendChild(xmlTestResult);

            XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            // Starting at 1 skips the indicator column, so five Column elements are written, the
            // first carrying the empty header of the name column.
            for (int j = 1; j < dataGridView.ColumnCount; j++)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[j].HeaderText);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlTestResult.AppendChild(xmlColumns);
            
            XmlElement xmlResults = xmlDoc.CreateElement("Results");
            xmlResults.SetAttribute("name", "result");
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                XmlElement xmlResult = xmlDoc.CreateElement("Result");
                // Cells[1] holds the row name and must not be null; the other cells fall back to
                // "".
                xmlResult.SetAttribute("name", dataGridView.Rows[i].Cells[1].Value.ToString());
                xmlResult.SetAttribute("exceed1", dataGridView.Rows[i].Cells[2].Value == null ? "" : dataGridView.Rows[i].Cells[2].Value.ToString());
                xmlResult.SetAttribute("exceed2", dataGridView.Rows[i].Cells[3].Value == null ? "" : dataGridView.Rows[i].Cells[3].Value.ToString());
                xmlResult.SetAttribute("deflate", dataGridView.Rows[i].Cells[4].Value == null ? "" : dataGridView.Rows[i].Cells[4].Value.ToString());
                xmlResult.SetAttribute("error", dataGridView.Rows[i].Cells[5].Value == null ? "" : dataGridView.Rows[i].Cells[5].Value.ToString());

                xmlResults.AppendChild(xmlResult);
            }
            xmlTestResult.AppendChild(xmlResults);

            if (playZoneSave)
            {
                // These names must match the ones LoadTestResult looks up.
                string[] names = { "Play Zone Neonatal", "Play Zone Other" };
                for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
                {
                    XmlElement xmlPlayZoneResults = xmlDoc.CreateElement("Results");
                    xmlPlayZoneResults.SetAttribute("name", names[tableIndex]);

                    for (int rowIndex = 0; rowIndex < playZoneData[tableIndex].Count; rowIndex++)
                    {
                        TableData playZoneDataValue = playZoneData[tableIndex][rowIndex];

                        XmlElement xmlPlayZoneResult = xmlDoc.CreateElement("Result");
                        xmlPlayZoneResult.SetAttribute("check", playZoneDataValue.check.ToString());
                        xmlPlayZoneResult.SetAttribute("testName", playZoneDataValue.colValue[0] == null ? "" : playZoneDataValue.colValue[0].ToString());
                        xmlPlayZoneResult.SetAttribute("condition", playZoneDataValue.colValue[1] == null ? "" : playZoneDataValue.colValue[1].ToString());
                        xmlPlayZoneResult.SetAttribute("observedResult", playZoneDataValue.colValue[2] == null ? "" : playZoneDataValue.colValue[2].ToString());

                        xmlPlayZoneResults.AppendChild(xmlPlayZoneResult);
                    }

                    xmlTestResult.AppendChild(xmlPlayZoneResults);
                }
            }

            xmlRoot.AppendChild(xmlTest);

            return true;
        }

        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            // The rows are rebuilt from the XML, so the grid ends with as many result rows as the
            // file contains, in file order.
            dataGridView.Rows.Clear();
            // Selects the Result elements under the Results element named "result", the layout
            // SaveTestResult writes.
            string xpath = String.Format("./TestResult/Results[@name=\"{0}\"]/Result", "result");
            XmlNodeList xmlResults = xmlRoot.SelectNodes(xpath);
            
            if(xmlResults == null)
            {
                return true;
            }

            foreach (XmlElement xmlResult in xmlResults)
            {
                // A row that fails to add is skipped, and the remaining rows still load.
                try
                {
                    // The five values fill the indicator, name and three time columns; the saved
                    // error attribute is not read, because CalculateError recomputes the verdict
                    // from the times.
                    dataGridView.Rows.Add("",
                        xmlResult.GetAttribute("name"),
                        xmlResult.GetAttribute("exceed1"),
                        xmlResult.GetAttribute("exceed2"),
                        xmlResult.GetAttribute("deflate"));
                }
                catch (Exception)
                {

                }
            }

            CalculateError();

            string[] names = { "Play Zone Neonatal", "Play Zone Other" };
            for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
            {
                string xpathPlayZoneResults = String.Format("./TestResult/Results[@name=\"{0}\"]/Result", names[tableIndex]);
                XmlNodeList xmlPlayZoneResults = xmlRoot.SelectNodes(xpathPlayZoneResults);
                if(xmlPlayZoneResults == null)
                {
                    // Returning here also skips the remaining tables and the play-zone reload at
                    // the end.
                    return true;
                }

                // Clearing first means the XML replaces this table's stored rows, and the graph
                // arrays of the old rows are dropped.
                playZoneData[tableIndex].Clear();
                int rowIndex = 0;
                foreach (XmlElement xmlPlayZoneResult in xmlPlayZoneResults)
                {
                    // The list was cleared above, so a new row is added for each row in the XML.
                    List<TableData> rows = playZoneData[tableIndex];
                    if (rows.Count <= rowIndex)
                    {
                        rows.Add(new TableData(PLAY_ZONE_COL_LEN));
                    }

                    TableData data = rows[rowIndex];
                    // bool.Parse throws FormatException when check is missing or is not Boolean
                    // text, and unlike the result rows above, that exception leaves this method.
                    data.check = bool.Parse(xmlPlayZoneResult.GetAttribute("check"));
                    data.colValue[0] = xmlPlayZoneResult.GetAttribute("testName");
                    data.colValue[1] = xmlPlayZoneResult.GetAttribute("condition");
                    data.colValue[2] = xmlPlayZoneResult.GetAttribute("observedResult");

                    rowIndex++;
                }

                // An empty table gets one blank row, the same start state the constructor gives.
                if(xmlPlayZoneResults.Count == 0)
                {
                    playZoneData[tableIndex].Add(new TableData(PLAY_ZONE_COL_LEN));
                }
            }
            // Shows the table at UtilConfig.AssistantNenotal and records it as previous, so the
            // next result-row selection is compared against it.
            LoadPlayZoneTable(UtilConfig.AssistantNenotal);
            previousTableIndex = UtilConfig.AssistantNenotal;

            return true;
        }

        public void ClearAll()
        {
            // Result times and verdicts are blanked on every row, not only the current one.
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colLess10"].Value = "";
                dataGridView.Rows[i].Cells["colMore10"].Value = "";
                dataGridView.Rows[i].Cells["colDeflateTime"].Value = "";
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }

            // With the play-zone grid emptied, the two SavePlayZoneTable calls trim both stored
            // tables to the grid's row count; ClearAllGraph then empties every list, so afterwards
            // each play-zone list holds no rows.
            dataGridViewPlayZone.Rows.Clear();
            SavePlayZoneTable(UtilConfig.AssistantAdult);
            SavePlayZoneTable(UtilConfig.AssistantNenotal);

            ClearAllGraph();
        }

        /// <summary>
        /// The handlers are removed during programmatic rebuilds so that Rows.Clear, Rows.Add and
        /// SetCurrentCell do not re-enter the selection and edit handlers. LoadPlayZoneTable always
        /// calls false before true, so each handler stays subscribed only once.
        /// </summary>
        private void EnableEvents(bool enable)
        {
            if (enable)
            {
                dataGridView.SelectionChanged += onDataGridViewSelectionChanged;
                dataGridViewPlayZone.RemoveCell += onRemoveCell;
                dataGridViewPlayZone.UserDeletingRow += onPlayZoneUserDeletingRow;
                dataGridViewPlayZone.EndEditCell += onEndEditCell;
                dataGridViewPlayZone.SelectionChanged += onPlayZoneDataGridSelectionChanged;
            }
            else
            {
                dataGridView.SelectionChanged -= onDataGridViewSelectionChanged;
                dataGridViewPlayZone.RemoveCell -= onRemoveCell;
                dataGridViewPlayZone.UserDeletingRow -= onPlayZoneUserDeletingRow;
                dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                dataGridViewPlayZone.SelectionChanged -= onPlayZoneDataGridSelectionChanged;
            }
        }
        #endregion ITestSettingViewer Members

        #region PlayZone
        /// <summary>
        /// Clears the check flag on every row of one table so that StartTest can mark a single row.
        /// </summary>
        private void ResetPlayZoneChoosen(int tableIndex)
        {
            foreach (TableData tableData in playZoneData[tableIndex])
            {
                tableData.check = false;
            }
        }
        #endregion PlayZone

        #region GraphResult
        /// <summary>
        /// Resets the curves when the graph form exists, and empties every play-zone list, which
        /// drops all stored curve arrays before GC.Collect runs.
        /// </summary>
        private void ClearAllGraph()
        {
            if(AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ResetAllCurve();
            }

            for(int i = 0; i < playZoneData.Count; i++)
            {
                playZoneData[i].Clear();
            }

            GC.Collect();
        }

        /// <summary>
        /// A row is graded only when all three time cells hold non-empty text; otherwise its
        /// verdict cell keeps its old value. A Pass needs more10 below 3, less10 below 15 and
        /// deflate at most 30: 2.50, 12.00 and 30.00 pass, while 3.00 for more10 fails and turns
        /// the text red.
        /// </summary>
        private void CalculateError()
        {
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                if (dataGridView.Rows[i].Cells["colLess10"].Value != null && dataGridView.Rows[i].Cells["colMore10"].Value != null && dataGridView.Rows[i].Cells["colDeflateTime"].Value != null &&
                    !string.IsNullOrEmpty(dataGridView.Rows[i].Cells["colLess10"].Value.ToString()) && !string.IsNullOrEmpty(dataGridView.Rows[i].Cells["colMore10"].Value.ToString()) && !String.IsNullOrEmpty(dataGridView.Rows[i].Cells["colDeflateTime"].Value.ToString()))
                {
                    if (Convert.ToDouble(dataGridView.Rows[i].Cells["colMore10"].Value) < 3 && 
                        Convert.ToDouble(dataGridView.Rows[i].Cells["colLess10"].Value) < 15 &&
                         Convert.ToDouble(dataGridView.Rows[i].Cells["colDeflateTime"].Value) <= 30)
                    {
                        dataGridView.Rows[i].Cells["colError"].Value = "Pass";
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = SystemColors.ControlText;
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells["colError"].Value = "Fail";
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Red;
                    }
                }
            }
        }

        /// <summary>
        /// Copies curve 0 of the graph form into the given play-zone row. The arrays are
        /// reallocated only when they are missing or shorter than the point count, so a longer
        /// array from an earlier save is reused. Returns false when the form is absent or the count
        /// is negative.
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

            // Both indexes must be in range for playZoneData, or this throws.
            TableData playZoneDataValue = playZoneData[resultTableIndex][playZoneRowIndex];
            if(playZoneDataValue.graphX == null || playZoneDataValue.graphX.Length < count)
            {
                playZoneDataValue.graphX = new double[count];
            }
            if (playZoneDataValue.graphY == null || playZoneDataValue.graphY.Length < count)
            {
                playZoneDataValue.graphY = new double[count];
            }
            
            // The arrays are passed by ref, so GetCurvePoints can replace them as well as fill
            // them.
            AssistantGraphForm.Instance.GetCurvePoints(0, ref playZoneDataValue.graphX, ref playZoneDataValue.graphY);
            

            return true;
        }

        /// <summary>
        /// rowIndex is a result-grid row, so it picks a play-zone table, and the play-zone grid's
        /// current row then picks the entry. An empty table or a missing current cell clears the
        /// curves, a current row past the end of the stored list leaves the graph untouched, and
        /// otherwise TableSelected receives the stored arrays.
        /// </summary>
        private void LoadGraph(int rowIndex)
        {
            List<TableData> dataList = playZoneData[rowIndex];
            if (dataList.Count <= 0)
            {
                if (AssistantGraphForm.Instance != null)
                {
                    AssistantGraphForm.Instance.ResetAllCurve();
                }

                return;
            }
            
            if(dataGridViewPlayZone.CurrentCell == null)
            {
                if (AssistantGraphForm.Instance != null)
                {
                    AssistantGraphForm.Instance.ResetAllCurve();
                }

                return;
            }
            // This happens, for example, when the current grid row has not yet been saved into the
            // table.
            if (dataList.Count <= dataGridViewPlayZone.CurrentCell.RowIndex)
            {
                return;
            }
            
            TableData dataValue = dataList[dataGridViewPlayZone.CurrentCell.RowIndex];
            if (TableSelected != null)
            {
                TableSelected(dataValue.graphX, dataValue.graphY);
            }
        }
        #endregion GraphResult

        #region PlayZoneTable
        /// <summary>
        /// Makes the stored table mirror the grid: the list grows with blank rows or loses rows
        /// from its end until the counts match, and the remaining rows keep their graphX, graphY
        /// and check. With a stored list of three and a grid of two, the last stored row and its
        /// curve are removed. Cell values are then copied, with null becoming "".
        /// </summary>
        private void SavePlayZoneTable(int tableIndex)
        {
            List<TableData> playZoneTable = playZoneData[tableIndex];
            while (playZoneTable.Count != dataGridViewPlayZone.RowCount)
            {
                if (playZoneTable.Count < dataGridViewPlayZone.RowCount)
                {
                    playZoneTable.Add(new TableData(PLAY_ZONE_COL_LEN));
                }
                else
                {
                    playZoneTable.RemoveAt(playZoneTable.Count - 1);
                }
            }

            int colIndex = 0;
            for (int i = 0; i < dataGridViewPlayZone.RowCount; i++)
            {
                // colIndex always equals j, so cell j goes to colValue[j].
                colIndex = 0;
                for (int j = 0; j < playZoneTable[i].colValue.Count(); j++)
                {
                    object value = dataGridViewPlayZone.Rows[i].Cells[j].Value;
                    if (value == null)
                    {
                        playZoneTable[i].colValue[colIndex] = "";
                    }
                    else
                    {
                        playZoneTable[i].colValue[colIndex] = value;
                    }
                    colIndex++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the play-zone grid from playZoneData[tableIndex] with events detached, selects
        /// the last checked row (or row 0 if none is checked) and records it as
        /// prePlayZoneRowIndex. The graph is reloaded only when no test is running.
        /// </summary>
        private void LoadPlayZoneTable(int tableIndex)
        {
            EnableEvents(false);
            dataGridViewPlayZone.Rows.Clear();

            List<TableData> playZoneTable = playZoneData[tableIndex];
            if (playZoneTable.Count != 0)
            {
                while (dataGridViewPlayZone.RowCount != playZoneTable.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }

            // If several rows are checked, the last one wins.
            int beCheckRow = 0;
            for (int i = 0; i < playZoneTable.Count; i++)
            {
                TableData tableData = playZoneTable[i];
                if (tableData.check)
                {
                    beCheckRow = i;
                }
                for (int colIndex = 0; colIndex < tableData.colValue.Count(); colIndex++)
                {
                    dataGridViewPlayZone.Rows[i].Cells[colIndex].Value = tableData.colValue[colIndex];
                }
            }

            dataGridViewPlayZone.SetCurrentCell(beCheckRow, 0);
            prePlayZoneRowIndex = beCheckRow;

            if(!running && dataGridView.CurrentCell != null)
            {
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }

            EnableEvents(true);
        }

        /// <summary>
        /// Skipped during a run. Otherwise a pending edit is trimmed and committed, and then the
        /// grid is rebuilt from the stored table of currentTableIndex.
        /// </summary>
        private void UpadatePlayZoneTable()
        {
            if (running)
            {
                return;
            }
            if (dataGridViewPlayZone.IsCurrentCellDirty)
            {
                if(dataGridViewPlayZone.CurrentCell.Value == null)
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

        /// <summary>
        /// On a table switch, this commits the grid's pending edit and marks the switch as handled
        /// by setting previousTableIndex; in that branch the grid is not copied into playZoneData.
        /// Within one table, the grid is saved into the current table.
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
            else {
                SavePlayZoneTable(currentTableIndex);
            }
        }
        #endregion PlayZoneTable

        #region CalcTimePeriod
        /// <summary>
        /// Returns at once when no sample was taken, leaving the row's cells as they were.
        /// Otherwise it writes colMore10, colLess10 and colDeflateTime on the row chosen by
        /// isAdult, then regrades.
        /// </summary>
        private void CalcTimePeriod()
        {
            if(pressureList.Count == 0 || timeList.Count == 0)
            {
                return;
            }

            // Worked example: Neonatal, Pressure 150, limit 165, samples 5, 100, 160, 170, 168,
            // 150, 100, 4 at 0.0 to 0.7 s, with the peak of 170 at 0.3. timeExceedMax is 0.1, the
            // time of 100, the highest value at or below 150 before the peak;
            // timeExceed10PercentMax is 0.4, the time of 168, the sample nearest 165; timeTo5Cmh2O
            // is 0.7, the time of 4.
            double ExceedValue = Pressure * 1.1;
            // 首次超過max壓力時間
            double timeExceedMax = GetExceedPressureTime(Pressure);
            // 峰值壓力時間
            double timePeakPressure = timeList[pressureList.IndexOf(pressureList.Max())];
            // 首次超過10%max壓力時間
            double timeExceed10PercentMax = timeList[FindClosestIndex(pressureList, ExceedValue)];
            // 最終壓力時間
            double timeTo5Cmh2O = GetPressureTime(threshold);
            double timeMoreThan10Percent = 0;
            double timeLessThan15s = 0; 

            // The row written follows isAdult as the IsAdult getter last set it, not the current
            // selection.
            int rowIndex = isAdult ? 1 : 0;
            // Continuing the example, the rising 165 crossing gives 0.2, the time of 160, and the
            // falling one gives 0.5, the time of 150, the highest value at or below 165 after the
            // peak.
            if (pressureList.Max() > Pressure * 1.1)
            {
                timeMoreThan10Percent = GetExceedPressureTime(Pressure * 1.1);
                timeLessThan15s = GetExceedPressureTime(Pressure * 1.1, false);   
            }
            
            if (pressureList.Max() > ExceedValue)
            {
                // In the example, colMore10 is |0.2 − 0.5| = 0.30, colLess10 is 0.4 − 0.1 = 0.30
                // and colDeflateTime is 0.7 − 0.5 = 0.20.
                dataGridView.Rows[rowIndex].Cells["colMore10"].Value = string.Format("{0:0.00}", Math.Abs(timeMoreThan10Percent - timeLessThan15s));
                dataGridView.Rows[rowIndex].Cells["colLess10"].Value = string.Format("{0:0.00}", timeExceed10PercentMax - timeExceedMax);
                dataGridView.Rows[rowIndex].Cells["colDeflateTime"].Value = string.Format("{0:0.00}", timeTo5Cmh2O - Math.Max(timeMoreThan10Percent, timeLessThan15s));
            }
            else if (pressureList.Max() <= ExceedValue && pressureList.Max() > Pressure)
            {
                // The peak is above Pressure but not above 110 %: no time is spent over the limit,
                // the time over Pressure runs up to the peak, and deflation is timed from the
                // peak.
                dataGridView.Rows[rowIndex].Cells["colMore10"].Value = string.Format("{0:0.00}", 0);
                dataGridView.Rows[rowIndex].Cells["colLess10"].Value = string.Format("{0:0.00}", timePeakPressure - timeExceedMax);
                dataGridView.Rows[rowIndex].Cells["colDeflateTime"].Value = string.Format("{0:0.00}", timeTo5Cmh2O - timePeakPressure);
            }
            else
            {
                // The peak is at or below Pressure: the cells are blanked, so CalculateError
                // leaves this row's verdict as it was.
                dataGridView.Rows[rowIndex].Cells["colMore10"].Value = "";
                dataGridView.Rows[rowIndex].Cells["colLess10"].Value = "";
                dataGridView.Rows[rowIndex].Cells["colDeflateTime"].Value = "";
            }
            CalculateError();
        }

        /// <summary>
        /// With isAfterPeak true, as CalcTimePeriod calls it, this searches the samples from the
        /// peak to the end for the value closest to target without exceeding it, and returns that
        /// sample's time. If no sample at or below target is found, the last recorded time is
        /// returned.
        /// </summary>
        private double GetPressureTime(double target, bool isAfterPeak = true)
        {
            if(pressureList.Count == 0)
            {
                return 0;
            }

            int index_peak_pressure = pressureList.IndexOf(pressureList.Max());
            int offSet = 0;
            List<double> list;
            if (isAfterPeak)
            {
                list = pressureList.GetRange(index_peak_pressure, pressureList.Count - index_peak_pressure);
            }
            else
            {
                list = pressureList.GetRange(1, index_peak_pressure - 1);
            }

            // In the after-peak case the sublist starts at the peak, so adding this offset turns a
            // sublist index back into a pressureList index.
            offSet = pressureList.Count - list.Count;
            
            // Starting at 0 means a value must be closer to target than 0 is, so only values in
            // (0, target] replace it; a sample of exactly 0 is still found by IndexOf below.
            double nearValue = 0;

            foreach (var value in list)
            {
                if (value <= target)
                {
                    // 更新最接近的值
                    if (Math.Abs(target - value) < Math.Abs(target - nearValue))
                    {
                        nearValue = value;
                    }
                }
            }

            // IndexOf returns the first occurrence of that value after the peak, and -1 means no
            // sample was at or below target.
            int resultIndex = list.IndexOf(nearValue);
            if(resultIndex < 0)
            {
                return timeList.Last();
            }

            return timeList[resultIndex + offSet];
        }

        /// <summary>
        /// Finds the time of the largest sample at or below target, searching before the peak when
        /// isPrevious is true, or from the peak up to but not including the last sample otherwise;
        /// for a target below the peak, this is the sample just before the rising crossing or just
        /// after the falling one. Callers reach it only through CalcTimePeriod, which returns early
        /// when there are no samples.
        /// </summary>
        private double GetExceedPressureTime(double target, bool isPrevious = true)
        {
            int index_peak_pressure = pressureList.IndexOf(pressureList.Max());
            int upperBoundIndex = isPrevious ? index_peak_pressure : pressureList.Count - 1;
            int offSet = isPrevious ? 0 : index_peak_pressure;

            // GetRange(offSet, upperBoundIndex − offSet) covers indexes offSet to upperBoundIndex
            // − 1. For a peak at index 3 and a Count of 8, the before-peak search covers 0 to 2
            // and the after-peak search covers 3 to 6.
            List<double> list = pressureList.GetRange(offSet, upperBoundIndex-offSet);
            if(pressureList.Count == 0)
            {
                return 0;
            }
            
            double result = 0;
            foreach (var value in list)
            {
                if (value <= target)
                {
                    // 更新最接近的值
                    if (target - value < target - result)
                    {
                        result = value;
                    }
                }
            }

            // 未超過壓力 (設為峰值壓力)
            if(result == 0)
            {
                // Also reached when every sample in range is above target; the peak time then
                // makes later differences against this value count from the peak.
                return timeList[index_peak_pressure];
            }

            // IndexOf gives the first occurrence in the sublist; only the after-peak search needs
            // the offset, since the before-peak sublist starts at 0.
            int resultIndex = list.IndexOf(result);
            if (!isPrevious)
            {
                resultIndex += offSet;
            }

            return timeList[resultIndex];
        }

        /// <summary>
        /// Returns the index of the value closest to targetValue, the earliest one on ties. Index 0
        /// is the default and is never measured; the starting difference is targetValue itself, so
        /// a later index wins only if it lies strictly closer than that. In the CalcTimePeriod
        /// example, 165 gives differences of 65, 5, 5, 3, 15, 65 and 161 for indexes 1 to 7, so
        /// index 4 is returned.
        /// </summary>
        static int FindClosestIndex(List<double> arrayList, double targetValue)
        {
            // 檢查列表是否為空
            if (arrayList.Count == 0)
            {
                throw new ArgumentException("ArrayList is empty");
            }

            int closestIndex = 0;  // 假設起始位置為最接近的位置
            double minDifference = targetValue;

            // 遍歷 ArrayList 來找到最接近的數字
            for (int i = 1; i < arrayList.Count; i++)
            {
                double currentDifference = Math.Abs(arrayList[i] - targetValue);
                // 如果當前差異比最小差異更小，則更新最接近的數字和位置
                if (currentDifference < minDifference)
                {
                    minDifference = currentDifference;
                    closestIndex = i;
                }
            }

            // 返回最接近數字的位置
            return closestIndex;
        }
        #endregion CalcTimePeriod

        #region Enculosure
        /// <summary>
        /// Sets both ports to the same enable state and then calls UpdateAirPort once; StartTest
        /// passes false and StopTest passes true.
        /// </summary>
        private void SetFastAndSlowPort(bool enable)
        {
            BPA700.EnableAirPort((int)AirPort.FAST, enable);
            BPA700.EnableAirPort((int)AirPort.SLOW, enable);
            BPA700.UpdateAirPort();
        }
        #endregion Enculosure

        #region Event
        private void onMouseWheel(object sender, MouseEventArgs e)
        {
            this.dataGridViewPlayZone.CloseTextBox();
        }

        /// <summary>
        /// Nothing is sampled until pressure first reaches threshold; after that timeCounter is
        /// above 0, so every tick records a sample, including during the deflation below threshold.
        /// Time advances by Period/1000, which is 0.1 s, and both values are rounded to two
        /// decimals, so the times read 0, 0.1, 0.2 and so on.
        /// </summary>
        private void onOutputTimer(object sender, EventArgs e)
        {
            if (MainForm.Instance.Pressure < threshold && timeCounter == 0)
            {
                return;
            }

            timeList.Add(Math.Round(timeCounter, 2));
            pressureList.Add(Math.Round(MainForm.Instance.Pressure, 2));
            timeCounter += timer.Period / 1000.0;
        }

        /// <summary>
        /// Stops the run once pressure has stayed at or below threshold for more than
        /// T_DEFLATION_RUNSPEED seconds after sampling began. Each such tick adds 0.1 s, so roughly
        /// 50 ticks, about 5 s, are needed, and any tick above threshold restarts the count.
        /// </summary>
        private void onAbortDetermination(object sender, EventArgs e)
        {
            int T_DEFLATION_RUNSPEED = 5;
            if (MainForm.Instance.Pressure > threshold)
            {
                abortCounter = 0;
                return;
            }

            // timeCounter == 0 的意思為計時壓力大於threshold， 而不是真實的時間為0 s
            if (timeCounter == 0)
            {
                return;
            }

            if (abortCounter > T_DEFLATION_RUNSPEED)
            {
                // The timer is stopped here so no further ticks fire, and StopTest is posted with
                // BeginInvoke so it runs on the control's thread; BeginInvoke requires the
                // control's handle to exist.
                timer.Stop();
                BeginInvoke(new MethodInvoker(StopTest));
                return;
            }

            abortCounter += timer.Period / 1000.0;
        }

        private void onEndEditCell(object sender, EventArgs e)
        {
            // Raised by the play-zone grid when a cell edit ends; EndEdit decides whether to save
            // the grid or only commit the edit.
            EndEdit();
        }

        // 更新PlayZone的table內容
        private void onDataGridViewSelectionChanged(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell != null)
            {
                currentTableIndex = dataGridView.CurrentCell.RowIndex;
            }

            // On a switch, the curve is saved into the previous table's last selected row, EndEdit
            // commits the pending edit and updates previousTableIndex, and then the new table's
            // rows are loaded.
            if (previousTableIndex != currentTableIndex)
            {
                SaveGraphResult(previousTableIndex, prePlayZoneRowIndex);
                EndEdit();
                LoadPlayZoneTable(currentTableIndex);
            }

            // This runs on every selection change, so after a switch the play zone is loaded a
            // second time; during a run it returns at once.
            UpadatePlayZoneTable();
        }

        // 更新PlayZone選中的Row
        private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {
            // The curve currently in the graph is saved to the row selected before, then
            // prePlayZoneRowIndex advances and the new row's curve is loaded; during a run,
            // nothing happens.
            if(!running)
            {
                if (dataGridView.CurrentCell != null)
                {
                    if (dataGridViewPlayZone.CurrentCell != null)
                    {
                        SaveGraphResult(currentTableIndex, prePlayZoneRowIndex);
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
            // A deleted row whose index is at or past the end of the stored list, such as a row
            // not yet saved, leaves playZoneData unchanged.
            List<TableData> table = playZoneData[currentTableIndex];
            if (e.Row.Index < table.Count)
                table.RemoveAt(e.Row.Index);
        }

        private void onRemoveCell(object sender, EventArgs e)
        {
            // Raised by the play-zone grid when a cell is removed; SavePlayZoneTable then trims or
            // extends the stored table to match the grid and copies the text again.
            SavePlayZoneTable(currentTableIndex);
        }
        #endregion Event
    }
}
