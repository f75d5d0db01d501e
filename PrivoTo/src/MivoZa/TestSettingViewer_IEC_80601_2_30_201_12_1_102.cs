/*
 * Edits and runs a static-pressure accuracy table in a grid. Each row holds a temperature, a
 * humidity and an actual pressure set point, and a run fills in the measured and indicated
 * pressures, an error and a Pass/Fail verdict. Two tables are kept in tableData, one per radio
 * button, and only one is shown at a time: SaveValuesTable copies grid columns 1–7 into a table
 * and LoadValuesTable copies them back, so every table switch, edit end and recalculation passes
 * through one of them. StartTest builds checkIndex, which StaticPressureHandler uses to place each
 * stable reading in its grid row. CalculateError turns the readings into error and verdict, and
 * SaveTestResult and LoadTestResult move both tables and the settings to and from XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.Drawing;

using PelbeNor;
using PrivoTo;
using PrivoTo.Properties;

namespace MivoZa
{
    public partial class TestSettingViewer_IEC_80601_2_30_201_12_1_102 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Grid column indexes. A stored row's colValue slot is the column index minus one, because
        /// column 0, the enable checkbox, is not stored; for example HUMIDITY (2) is kept in
        /// colValue[1].
        /// </summary>
        private static int ROW_ENABLE = 0;
        private static int TEMPERATURE = 1;
        private static int HUMIDITY = 2;
        private static int ACTUAL_PRESSURE = 3;
        private static int MEASURED_PRESSURE = 4;
        private static int RESULT_DISPLAY_PRESSURE = 5;
        public static int RESULT_ERROR = 6;
        public static int RESULT_VERDIC = 7;

        /// <summary>
        /// Defaults written into every new row and into the entry row after a clear or a table
        /// switch.
        /// </summary>
        private static int DEFAULT_TEMPERATURE = 10;
        private static int DEFAULT_HUMIDITY = 15;

        private static int TABLE_COUNT = 2;

        /// <summary>
        /// SaveValuesTable and LoadValuesTable copy columns DATA_BEGIN up to but not including
        /// DATA_END, that is columns 1 through 7, into colValue[0] through colValue[6].
        /// </summary>
        private static int DATA_BEGIN = 1;
        private static int DATA_END = RESULT_VERDIC + 1;

        /// <summary>
        /// currentIndex is the table picked by the radio buttons; previousTableIndex is the table
        /// whose data the grid still holds. They differ only between a radio click and the EndEdit
        /// call that saves the old table.
        /// </summary>
        private int currentIndex = 0;
        private int previousTableIndex = 0;

        /// <summary>
        /// One list per table, indexed by currentIndex. Entry i mirrors grid row i, so rows must
        /// keep their positions while a table is shown.
        /// </summary>
        private List<List<TableData>> tableData = new List<List<TableData>>();

        /// <summary>
        /// Used by EnableEditCell to re-invoke itself on the UI thread.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);

        public EventHandler TestCompleted;
        public EventHandler TableChange;
        private StaticPressureExCallback staticPressureExCb;
        private BPAStatus status;

        /// <summary>
        /// Grid row that the last StaticPressureHandler call refers to, looked up through
        /// checkIndex.
        /// </summary>
        private int testingIndex;

        /// <summary>
        /// checkIndex holds the grid row of each row that SaveCheckBox counts as selected for the
        /// run, in grid order; checkAllStatus remembers the header select-all state separately for
        /// each of the two tables.
        /// </summary>
        private List<int> checkIndex = new List<int>();
        private bool[] checkAllStatus = new bool[2];
        /// <summary>
        /// Header checkbox over the enable column. It is created in onLoad, so it is null before
        /// the control loads; most users check for null, but StartTest and StopTest do not.
        /// </summary>
        private CheckBox checkSelectAll;

        /// <summary>
        /// Set only between StartTest and StopTest; CalculateError uses it to evaluate just the row
        /// being measured.
        /// </summary>
        private bool IsTesting = false;

        public TestSettingViewer_IEC_80601_2_30_201_12_1_102()
        {
            InitializeComponent();

            staticPressureExCb = new StaticPressureExCallback(StaticPressureHandler);

            // Sorting is turned off because tableData and checkIndex address rows by position; a
            // sorted grid would pair stored values and readings with the wrong rows.
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            radioBtnOther.Tag = UtilConfig.AssistantAdult;
            radioBtnNeonatal.Tag = UtilConfig.AssistantNenotal;

            // Row 0 here is the grid's entry row, so the first row the user types into already
            // shows the defaults.
            dataGridView[TEMPERATURE, 0].Value = DEFAULT_TEMPERATURE;
            dataGridView[HUMIDITY, 0].Value = DEFAULT_HUMIDITY;

            dataGridView.EndEditCell += new EventHandler(onEndEditCell);
            dataGridView.RemoveCell += new EventHandler(onRemoveCell);
            dataGridView.CellContentClick += onCellContentClick;

            // Both tables start as copies of the single default row, so each has at least one
            // entry before any switch.
            if (tableData.Count == 0)
            {
                tableData.Add(new List<TableData>());
                tableData.Add(new List<TableData>());
            }
            SaveValuesTable(UtilConfig.AssistantAdult);
            SaveValuesTable(UtilConfig.AssistantNenotal);
        }

        /// <summary>
        /// Must be called after the control has loaded, because checkSelectAll is used without a
        /// null check. The grid is saved and checkIndex rebuilt before the run starts, so
        /// StaticPressureHandler maps readings onto the rows that were selected at this moment.
        /// RemoveCell is detached so removing cells during the run does not rebuild that map.
        /// </summary>
        public void StartTest()
        {
            checkSelectAll.Enabled = false;
            IsTesting = true;
            SaveValuesTable(currentIndex);
            SaveCheckBox(currentIndex);
            dataGridView.RemoveCell -= onRemoveCell;
        }

        /// <summary>
        /// Re-enables the header checkbox and attaches RemoveCell again; it pairs with a preceding
        /// StartTest.
        /// </summary>
        public void StopTest()
        {
            checkSelectAll.Enabled = true;
            IsTesting = false;
            dataGridView.RemoveCell += new EventHandler(onRemoveCell);
        }

        /// <summary>
        /// Blanks the measured, indicated, error and verdict cells only in rows whose stored check
        /// flag is set, then saves the grid so the stored table matches it. Row i of the table is
        /// assumed to be row i of the grid.
        /// </summary>
        public void ClearResult()
        {
            for (int i = 0; i < tableData[currentIndex].Count; i++)
            {
                if (tableData[currentIndex][i].check)
                {
                    dataGridView.Rows[i].Cells[MEASURED_PRESSURE].Value = "";
                    dataGridView.Rows[i].Cells[RESULT_DISPLAY_PRESSURE].Value = "";
                    dataGridView.Rows[i].Cells[RESULT_ERROR].Value = "";
                    dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                }
            }
            SaveValuesTable(currentIndex);
        }

        /// <summary>
        /// Ticks column 0 in every grid row, the entry row included, without changing the stored
        /// check flags or checkIndex.
        /// </summary>
        public void EnableAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = true;
            }
        }


        /// <summary>
        /// May be called from any thread; off the UI thread it queues itself with BeginInvoke and
        /// returns at once, so the change happens later. Only the actual pressure and enable
        /// columns are locked, and their background turns to the control colour while locked.
        /// </summary>
        public void EnableEditCell(bool enable)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateUIEnable(EnableEditCell), enable);
                return;
            }
            this.numMeasureTime.Enabled = enable;
            this.radioBtnNeonatal.Enabled = enable;
            this.radioBtnOther.Enabled = enable;
            this.dataGridView.Columns[ACTUAL_PRESSURE].ReadOnly = !enable;
            this.dataGridView.Columns[ROW_ENABLE].ReadOnly = !enable;

            this.labelMeasureTime.Enabled = enable;
            this.labelTimeUnit.Enabled = enable;
            if (!enable)
            {
                this.dataGridView.Columns[ACTUAL_PRESSURE].DefaultCellStyle.BackColor = SystemColors.Control;
                this.dataGridView.Columns[ROW_ENABLE].DefaultCellStyle.BackColor = SystemColors.Control;
            }
            else
            {
                this.dataGridView.Columns[ACTUAL_PRESSURE].DefaultCellStyle.BackColor = Color.White;
                this.dataGridView.Columns[ROW_ENABLE].DefaultCellStyle.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Setting CurrentCell to null ends any edit in progress first, so a value still being
        /// typed is included. Rows that are ticked and have an actual pressure are taken in grid
        /// order; text that does not parse reads as 0. Values below the minimum are skipped, and
        /// the minimum is cut to an int first, so with a minimum of 2.5 a value of 2.2 is still
        /// kept. Returns null, not an empty array, when nothing qualifies.
        /// </summary>
        public double[] Pressures
        {
            get
            {
                dataGridView.CurrentCell = null;
                ArrayList al = new ArrayList();
                ArrayList idx = new ArrayList();
                ArrayList zeroIdx = new ArrayList();
                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    if (dataGridView.Rows[i].Cells[ROW_ENABLE].Value != null && (bool)dataGridView.Rows[i].Cells[ROW_ENABLE].Value)
                    {
                        if (dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value != null)
                        {
                            double value = 0;
                            double.TryParse(dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value.ToString(), out value);
                            if (value < (int)ParametersDefault.StaticPressureMin[MainForm.Instance.CurrentPressureUnit])
                            {
                                if (value == 0)
                                {
                                    zeroIdx.Add(i);
                                }
                                continue;
                            }
                            al.Add(value);
                            idx.Add(i);
                        }
                    }
                }
                if (al.Count == 0)
                {
                    return null;
                }

                return (double[])al.ToArray(typeof(double));
            }
        }

        /// <summary>
        /// True unless the Neonatal button is checked.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (radioBtnNeonatal.Checked)
                {
                    return false;
                }
                return true;
            }
            set { }
        }

        /// <summary>
        /// The getter returns the spinner value as text. The setter converts with Convert.ToInt32,
        /// so text that is not a whole number throws, and the spinner accepts only 1 to 999 as set
        /// in the designer.
        /// </summary>
        public String MeasureTime
        {
            get
            {
                return numMeasureTime.Value.ToString();
            }
            set
            {
                numMeasureTime.Value = Convert.ToInt32(value);
            }
        }

        public StaticPressureExCallback StaticPressureCallback
        {
            get { return staticPressureExCb; }
        }

        /// <summary>
        /// Writes a TestResult element holding the measure time, the header text of every column
        /// after the checkbox column, the radio button states and a Results element per table.
        /// Table index 0 is written under the name of the dictionary's first entry, Neonatal, and
        /// index 1 under Other. A table with no stored rows writes no Results element. Each row is
        /// written as attributes index0 to index6, the same order as colValue. Always returns true.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement xmlController = controller.CreateTestResultNode(xmlDoc);
            XmlElement xmlTemp = xmlDoc.CreateElement("TestResult");
            xmlController.AppendChild(xmlTemp);

            Dictionary<string, string> dctNames = new Dictionary<string, string>
            {
                {"MeasureTime", numMeasureTime.Value.ToString()}
            };
            xmlTemp.AppendChild(controller.CreateSettingsNode(xmlDoc, dctNames));

            XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            // Starts at 1 to leave out the enable checkbox column, matching colValue, which also
            // skips it.
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlTemp.AppendChild(xmlColumns);

            dctNames = new Dictionary<string, string>
            {
                {"Neonatal", radioBtnNeonatal.Checked.ToString()},
                {"Other", radioBtnOther.Checked.ToString()}
            };

            xmlTemp.AppendChild(controller.CreateSettingsNode(xmlDoc, dctNames));

            // Both tables are written, not only the one shown, so the grid must already have been
            // saved into tableData; StartTest, CalculateError and EndEdit do that.
            for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
            {
                XmlElement xmlResults = xmlDoc.CreateElement("Results");
                xmlResults.SetAttribute("name", dctNames.ElementAt(tableIndex).Key);

                if (tableData[tableIndex].Count == 0)
                {
                    continue;
                }

                // Rows with no actual pressure are dropped and the rest are sorted by temperature,
                // then humidity. Only the rows written are sorted; the stored list keeps the
                // grid's row order.
                List<TableData> rows = tableData[tableIndex].Where(x => x.colValue[ACTUAL_PRESSURE - 1] != null)
                    .OrderBy(row => Convert.ToDouble(row.colValue[0])).ThenBy(row => Convert.ToDouble(row.colValue[1])).ToList();

                for (int i = 0; i < rows.Count; i++)
                {
                    XmlElement xmlResult = xmlDoc.CreateElement("Result");
                    // RESULT_VERDIC is 7, so j runs over colValue[0] through colValue[6], verdict
                    // included.
                    for (int j = 0; j < RESULT_VERDIC ; j++)
                    {
                        if (rows[i] == null)
                        {
                            xmlResult.SetAttribute("index" + j, "");
                        }
                        else
                        {
                            xmlResult.SetAttribute("index" + j, rows[i].colValue[j] == null ? "" : rows[i].colValue[j].ToString());
                        }
                    }
                    xmlResults.AppendChild(xmlResult);
                }
                xmlTemp.AppendChild(xmlResults);
            }

            xmlRoot.AppendChild(xmlController);
            return true;
        }

        /// <summary>
        /// Reverses SaveTestResult. The measure time and radio states are restored first, and a
        /// value that does not parse is ignored, leaving the current setting. The radio states are
        /// read back into dctNames so that the table whose button is now checked is the one loaded
        /// into the grid. Stored rows are reused, new ones added as needed and extra ones removed,
        /// so each table ends with exactly one entry per Result element. Values come back as
        /// strings, with missing attributes read as empty text. Always returns true.
        /// </summary>
        public bool LoadTestResult(ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot)
        {
            // Load Test Setting
            XmlNode node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"MeasureTime\"]");
            if (node != null)
            {
                try
                {
                    numMeasureTime.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception)
                {
                }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Neonatal\"]");
            if (node != null)
            {
                try
                {
                    radioBtnNeonatal.Checked = Boolean.Parse(node.InnerText);
                }
                catch (Exception)
                {
                }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other\"]");
            if (node != null)
            {
                try
                {
                    radioBtnOther.Checked = Boolean.Parse(node.InnerText);
                }
                catch (Exception)
                {
                }
            }

            Dictionary<string, string> dctNames = new Dictionary<string, string>
            {
                {"Neonatal", radioBtnNeonatal.Checked.ToString()},
                {"Other", radioBtnOther.Checked.ToString()}
            };

            // The grid is cleared before either table is read, so a table whose button is not
            // checked is only restored into tableData and is not shown.
            dataGridView.Rows.Clear();

            for (int tableIndex = 0; tableIndex < TABLE_COUNT; tableIndex++)
            {
                // Load Test Results
                string strXPath = string.Format("./TestResult/Results[@name=\"{0}\"]/Result", dctNames.ElementAt(tableIndex).Key);
                XmlNodeList nodes = xmlRoot.SelectNodes(strXPath);
                if (nodes == null)
                {
                    return true;
                }
                int i = 0;
                foreach (XmlElement element in nodes)
                {
                    if (tableData[tableIndex].Count <= i)
                    {
                        tableData[tableIndex].Add(new TableData(TestSettingViewer_IEC_80601_2_30_201_12_1_102.RESULT_VERDIC));
                    }
                    for(int j = 0; j < RESULT_VERDIC; j++)
                    {
                        tableData[tableIndex][i].colValue[j] = element.GetAttribute("index" + j);
                    }
                    ++i;
                }
                // Drops stored rows beyond those in the file. For example, with 5 stored rows and
                // 3 Result elements, i ends at 3 and rows 3 and 4 are removed.
                tableData[tableIndex].RemoveRange(i, tableData[tableIndex].Count - i);

                if (bool.Parse(dctNames.ElementAt(tableIndex).Value))
                {
                    // Both indexes are set together, so the next EndEdit does not treat the load
                    // as a table switch and save the grid over another table.
                    previousTableIndex = currentIndex = tableIndex;
                    LoadValuesTable(tableIndex);
                }
            }

            // Recomputes error and verdict from the loaded strings and saves the shown table back.
            CalculateError();

            return true;
        }

        /// <summary>
        /// Resets the grid to its single entry row with default temperature and humidity. The
        /// header checkbox is cleared with its handler detached, so the clear does not try to tick
        /// every row. Both tables are then overwritten from that one row, which discards all stored
        /// data for both tables.
        /// </summary>
        public void ClearAll()
        {
            dataGridView.CancelEdit();
            dataGridView.Rows.Clear();
            checkAllStatus[0] = false;
            checkAllStatus[1] = false;

            if (checkSelectAll != null)
            {
                checkSelectAll.CheckedChanged -= onSelectAllCheckedChanged;
                checkSelectAll.Checked = false;
                checkSelectAll.CheckedChanged += onSelectAllCheckedChanged;
            }

            // After Rows.Clear the grid still holds its entry row, which is the row addressed here
            // as row 0.
            dataGridView.Rows[0].Cells[TEMPERATURE].Value = DEFAULT_TEMPERATURE;
            dataGridView.Rows[0].Cells[HUMIDITY].Value = DEFAULT_HUMIDITY;

            dataGridView.Rows[0].Cells[ACTUAL_PRESSURE].Value = "";
            dataGridView.Rows[0].Cells[MEASURED_PRESSURE].Value = "";
            dataGridView.Rows[0].Cells[RESULT_DISPLAY_PRESSURE].Value = "";
            dataGridView.Rows[0].Cells[RESULT_VERDIC].Value = "";
            SaveValuesTable(UtilConfig.AssistantAdult);
            SaveValuesTable(UtilConfig.AssistantNenotal);
        }

        /// <summary>
        /// Resizes the stored list to RowCount, which counts the entry row, adding blank entries or
        /// removing from the end. For example, with 5 stored entries and 3 grid rows, the last two
        /// entries are dropped. It then copies cell values from columns 1–7 into colValue[0..6].
        /// The check flags are not touched here.
        /// </summary>
        private void SaveValuesTable(int index)
        {
            var v = tableData[index];
            while (v.Count != dataGridView.RowCount)
            {
                if (v.Count < dataGridView.RowCount)
                {
                    v.Add(new TableData(TestSettingViewer_IEC_80601_2_30_201_12_1_102.RESULT_VERDIC));
                }
                else
                {
                    v.RemoveAt(v.Count - 1);
                }
            }

            int count = 0;
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                count = 0;
                for (int j = DATA_BEGIN; j < DATA_END; j++)
                {
                    v[i].colValue[count] = dataGridView.Rows[i].Cells[j].Value;
                    count++;
                }
            }
        }

        /// <summary>
        /// EndEditCell is detached around the clear so that emptying the grid does not run
        /// onEndEditCell and EndEdit on rows that are being removed.
        /// </summary>
        private void LoadValuesTable(int index)
        {
            dataGridView.EndEditCell -= onEndEditCell;

            dataGridView.Rows.Clear();

            dataGridView.EndEditCell += onEndEditCell;

            var v = tableData[index];

            if (v.Count == 0)
            {
                return;
            }

            // When the last stored row has an actual pressure, a blank row with default
            // temperature and humidity is appended to the stored table. The stored rows then fill
            // the grid and the blank one ends up in its last, entry position.
            if (v.Last().colValue[ACTUAL_PRESSURE - 1] != null && !string.IsNullOrEmpty(v.Last().colValue[ACTUAL_PRESSURE - 1].ToString()))
            {
                TableData value = new TableData(TestSettingViewer_IEC_80601_2_30_201_12_1_102.RESULT_VERDIC);
                value.colValue[TEMPERATURE - 1] = DEFAULT_TEMPERATURE;
                value.colValue[HUMIDITY - 1] = DEFAULT_HUMIDITY;
            
                v.Add(value);
            }

            if (v.Count == 0)
            {
                dataGridView[TEMPERATURE, 0].Value = DEFAULT_TEMPERATURE;
                dataGridView[HUMIDITY, 0].Value = DEFAULT_HUMIDITY;
                return;
            }
            dataGridView.EndEditCell -= onEndEditCell;
            // RowCount counts the entry row, so rows are added until the grid has exactly one row
            // per stored entry.
            while (dataGridView.RowCount != v.Count)
            {
                dataGridView.Rows.Add();
            }
            dataGridView.EndEditCell += onEndEditCell;

            int count = 0;
            for (int j = 0; j < v.Count; j++)
            {
                count = 0;
                for (int k = DATA_BEGIN; k < DATA_END; k++)
                {
                    dataGridView.Rows[j].Cells[k].Value = v[j].colValue[count];
                    // A verdict containing "Pass" is shown in black and any other non-null verdict
                    // in red, matching what CalculateError set before the table was saved.
                    if (k == RESULT_VERDIC && v[j].colValue[TestSettingViewer_IEC_80601_2_30_201_12_1_102.RESULT_VERDIC - 1] != null)
                    {
                        if (v[j].colValue[count].ToString().Contains("Pass"))
                        {
                            dataGridView.Rows[j].Cells[RESULT_VERDIC].Style.ForeColor = Color.Black;
                        }
                        else
                        {
                            dataGridView.Rows[j].Cells[RESULT_VERDIC].Style.ForeColor = Color.Red;
                        }
                    }
                    count++;
                }

                // A row whose actual pressure is not a number, such as empty text read from a
                // file, has its enable box locked.
                if (dataGridView.Rows[j].Cells[ACTUAL_PRESSURE].Value != null)
                {
                    double value;
                    if (!double.TryParse(dataGridView.Rows[j].Cells[ACTUAL_PRESSURE].Value.ToString(), out value))
                    {
                        dataGridView.Rows[j].Cells[ROW_ENABLE].ReadOnly = true;
                    }
                }
            }
            // Ticks are restored after the values, because LoadCheckBox decides on the select-all
            // path from the actual pressure cells.
            LoadCheckBox();
        }

        /// <summary>
        /// Rebuilds checkIndex and the check flags of the current table, the one named by
        /// currentIndex. A ticked row counts only when its actual pressure parses and is at least
        /// the minimum cut to an int. A ticked row with a value of 0 has its flag cleared, while a
        /// ticked row below the minimum but not 0 keeps its old flag and is left out of checkIndex.
        /// An unticked row has its flag cleared.
        /// </summary>
        private void SaveCheckBox(int index)
        {
            checkIndex.Clear();
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                if (dataGridView.Rows[i].Cells[ROW_ENABLE].Value != null && (bool)dataGridView.Rows[i].Cells[ROW_ENABLE].Value)
                {
                    double output;
                    if (dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value != null && double.TryParse(dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value.ToString(), out output))
                    {
                        if (output < (int)ParametersDefault.StaticPressureMin[MainForm.Instance.CurrentPressureUnit])
                        {
                            if (output == 0)
                            {
                                tableData[currentIndex][i].check = false;
                            }
                        }
                        else
                        {
                            tableData[currentIndex][i].check = true;
                            checkIndex.Add(i);
                        }
                    }
                }
                else if (i < tableData[currentIndex].Count)
                {
                    tableData[currentIndex][i].check = false;
                }
            }
        }

        /// <summary>
        /// When select-all was on for this table, it ticks every row that has an actual pressure
        /// and whose box is not locked, and leaves the stored flags alone. Otherwise it copies the
        /// stored flags into column 0. The header state is set with its handler detached so that
        /// setting it does not overwrite the rows.
        /// </summary>
        private void LoadCheckBox()
        {
            if (checkSelectAll != null)
            {
                checkSelectAll.CheckedChanged -= onSelectAllCheckedChanged;
                checkSelectAll.Checked = checkAllStatus[currentIndex];
                checkSelectAll.CheckedChanged += onSelectAllCheckedChanged;

                if (checkAllStatus[currentIndex])
                {
                    checkSelectAll.Checked = checkAllStatus[currentIndex];
                    for (int i = 0; i < dataGridView.RowCount; i++)
                    {
                        if (dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value == null)
                        {
                            dataGridView.Rows[i].Cells[0].Value = false;
                        }
                        else
                        {
                            dataGridView.Rows[i].Cells[0].Value = !dataGridView.Rows[i].Cells[0].ReadOnly;
                        }
                    }
                    return;
                }
            }

            for (int i = 0; i < tableData[currentIndex].Count; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = tableData[currentIndex][i].check;
            }
        }

        /// <summary>
        /// After a table switch this saves the grid into the old table before anything reloads the
        /// grid. A pending edit is committed first, with its text trimmed, so the typed value is
        /// kept. Without a switch it recalculates the verdicts, which also saves the current table.
        /// </summary>
        private void EndEdit()
        {
            if (previousTableIndex != currentIndex)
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
                SaveValuesTable(previousTableIndex);
                previousTableIndex = currentIndex;
            }
            else
            {
                CalculateError();
            }
        }

        /// <summary>
        /// Off the UI thread it queues itself with BeginInvoke and returns at once. A row is
        /// evaluated only when its indicated, measured and actual cells all hold numbers; otherwise
        /// its verdict is cleared.
        /// </summary>
        private void CalculateError()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(CalculateError));
                return;
            }

            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                if (dataGridView.Rows[i].Cells[RESULT_DISPLAY_PRESSURE].Value != null && dataGridView.Rows[i].Cells[MEASURED_PRESSURE].Value != null
                    && dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value != null)
                {
                    double displayPressure;
                    if (!double.TryParse(dataGridView.Rows[i].Cells[RESULT_DISPLAY_PRESSURE].Value.ToString(), out displayPressure))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }
                    double actualPressure;
                    if (!double.TryParse(dataGridView.Rows[i].Cells[MEASURED_PRESSURE].Value.ToString(), out actualPressure))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }

                    double controlExp;
                    if (!double.TryParse(dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value.ToString(), out controlExp))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }

                    if (displayPressure.ToString().Equals("") || actualPressure.ToString().Equals(""))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }

                    double val = Convert.ToDouble(displayPressure);
                    if (!IsTesting && actualPressure.ToString().Equals(""))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                    }
                    else
                    {
                        // During a run only the row holding the current cell is evaluated, and
                        // when that row has no measured value yet its verdict is cleared.
                        if (IsTesting)
                        {
                            int cRow = dataGridView.CurrentCell.RowIndex;

                            if (dataGridView.Rows[cRow].Cells[MEASURED_PRESSURE].Value.ToString().Equals(""))
                            {
                                dataGridView.Rows[cRow].Cells[RESULT_VERDIC].Value = "";
                                continue;
                            }

                            if (i != cRow)
                            {
                                continue;
                            }
                        }

                        // The measured value is rounded to 0.1. The allowed error is the larger of
                        // 3 and 2% of that value, rounded away from zero to a whole number; for
                        // example, 175 gives 3.5, which rounds to 4, and 100 gives 2, so 3 is
                        // used. The error is |measured − indicated| rounded to 0.1. With measured
                        // 200.04, which rounds to 200.0, the limit is 4: an indicated value of 196
                        // gives an error of 4.0 and a Pass, while 195.9 gives 4.1 and a Fail.
                        double measuredPressure = Math.Round(Convert.ToDouble(actualPressure) * 10) / 10;              
                        int pressureError = (int)Math.Round(Math.Max(3, measuredPressure * 0.02), MidpointRounding.AwayFromZero);
                        double errorValue = Math.Round(Math.Abs((measuredPressure - val)) * 10) / 10;

                        dataGridView.Rows[i].Cells[RESULT_ERROR].Value = string.Format("{0:0.00}", errorValue);

                        if (errorValue > pressureError)
                        {
                            dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "Fail";
                            dataGridView.Rows[i].Cells[RESULT_VERDIC].Style.ForeColor = Color.Red;
                        }
                        else
                        {
                            dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "Pass";
                            dataGridView.Rows[i].Cells[RESULT_VERDIC].Style.ForeColor = SystemColors.ControlText;
                        }
                    }
                }
            }
            // Saves the new errors and verdicts into the shown table, so a later switch or save
            // keeps them.
            SaveValuesTable(currentIndex);
        }

        /// <summary>
        /// Acts only while select-all is on. It checks every row except the last, the entry row,
        /// and if any row is unticked it clears the header with its handler detached, so the
        /// remaining rows keep their ticks, and records the state for the current table.
        /// </summary>
        private void UpdateCheckSelectAllCheckedState()
        {
            if (checkSelectAll == null)
            {
                return;
            }
            if (checkSelectAll.Checked)
            {
                bool isAllChecked = true;

                for (int i = 0; i < this.dataGridView.RowCount - 1; ++i)
                {
                    if (this.dataGridView[0, i].Value == null)
                    {
                        isAllChecked = false;
                        break;
                    }

                    if (!(bool)this.dataGridView[0, i].Value)
                    {
                        isAllChecked = false;
                        break;
                    }
                }

                if (!isAllChecked)
                {
                    if (checkSelectAll != null)
                    {
                        checkSelectAll.CheckedChanged -= onSelectAllCheckedChanged;
                        checkSelectAll.Checked = false;
                        checkSelectAll.CheckedChanged += onSelectAllCheckedChanged;
                    }
                    checkAllStatus[currentIndex] = false;
                }
            }
        }

        /// <summary>
        /// Called with a device status and an index into the run's list of pressures. checkIndex,
        /// built by StartTest, turns that index into a grid row. The grid write is marshalled with
        /// Invoke, so it blocks until the UI thread has run it. A Stable status records the
        /// pressure currently reported by MainForm, with two decimals, as the measured value.
        /// </summary>
        private void StaticPressureHandler(BPAStatus status, double waitTime, int index)
        {
            this.status = status;
            if (status == BPAStatus.Wait)
            {
                ((AssistantDeviceBPA700)IAssistantDevice.Instance).SetTestWait((int)waitTime);
            }
            testingIndex = checkIndex[index];
            if (status == BPAStatus.Stable)
            {
                dataGridView.Invoke(new MethodInvoker(() =>
                {
                    dataGridView.Rows[testingIndex].Cells[MEASURED_PRESSURE].Value = string.Format("{0:0.00}", MainForm.Instance.Pressure);
                }));
            }
            if (status == BPAStatus.Finish)
            {
                TestCompleted(this, null);
            }
        }

        /// <summary>
        /// The header checkbox is created here rather than in the constructor because the header
        /// cell rectangle and graphics are needed to size it and centre it over column 0's header.
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
            checkSelectAll = new CheckBox();
            Rectangle rect = dataGridView.GetCellDisplayRectangle(0, -1, true);
            checkSelectAll.Size = CheckBoxRenderer.GetGlyphSize(this.CreateGraphics(),
                System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            Point checkPoint = rect.Location;
            checkPoint.Offset((rect.Width - checkSelectAll.Size.Width) / 2, (rect.Height - checkSelectAll.Size.Height) / 2);
            checkSelectAll.Location = checkPoint;
            checkSelectAll.CheckedChanged += onSelectAllCheckedChanged;
            dataGridView.Controls.Add(checkSelectAll);
        }

        /// <summary>
        /// For the actual pressure column, a non-zero value outside the minimum to maximum range is
        /// cleared, its row is unticked and locked, and a message is shown. Text that does not
        /// parse reads as 0 and is let through. The clear is done with this handler detached so
        /// that clearing does not run it again. Then EndEdit saves or recalculates.
        /// </summary>
        private void onEndEditCell(object sender, EventArgs e)
        {
            double temp = 0;
            int col = dataGridView.GetCurrentColumnIndex();
            int row = dataGridView.GetCurrentRowIndex();
            if (col == ACTUAL_PRESSURE)
            {
                double.TryParse(Convert.ToString(dataGridView.CurrentCell.Value), out temp);
                if (temp != 0 &&
                    (temp > ParametersDefault.StaticPressureMax[MainForm.Instance.CurrentPressureUnit] ||
                     temp < ParametersDefault.StaticPressureMin[MainForm.Instance.CurrentPressureUnit]))
                {
                    dataGridView.EndEditCell -= onEndEditCell;
                    dataGridView.CurrentCell.Value = "";
                    dataGridView.EndEditCell += onEndEditCell;
                    dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[ROW_ENABLE].Value = false;
                    dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[ROW_ENABLE].ReadOnly = true;

                    MessageBox.Show("Out of range");
                }
                else
                {
                    dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[ROW_ENABLE].ReadOnly = false;
                }
            }

            EndEdit();
        }

        /// <summary>
        /// Rebuilds the check flags after a cell is removed. This is detached during a run so that
        /// checkIndex stays fixed.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            EndEdit();
            SaveCheckBox(currentIndex);
        }

        /// <summary>
        /// Ticks or unticks only rows whose actual pressure is not empty, so blank rows are never
        /// selected. The state is then remembered for this table and the flags are rebuilt.
        /// </summary>
        private void onSelectAllCheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                if (dataGridView[ACTUAL_PRESSURE, i].Value != null && !string.IsNullOrEmpty(dataGridView[ACTUAL_PRESSURE, i].Value.ToString()))
                {
                    dataGridView[0,i].Value = checkSelectAll.Checked;
                }
            }
            checkAllStatus[currentIndex] = checkSelectAll.Checked;
            SaveCheckBox(currentIndex);
            dataGridView.EndEdit();
        }

        /// <summary>
        /// A checkbox cell only updates its Value once the edit is committed, so the commit comes
        /// before the header is checked and the flags are rebuilt from the grid.
        /// </summary>
        private void onCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
            {
                this.dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                UpdateCheckSelectAllCheckedState();
                SaveCheckBox(currentIndex);
            }
        }

        private void onDataGridViewCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// Cancelling keeps focus in the cell until the text is empty or parses as a number. The
        /// enable and verdict columns are skipped.
        /// </summary>
        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The checkbox and verdict columns are not validated
            if (e.ColumnIndex == 0 || e.ColumnIndex == RESULT_VERDIC)
            {
                return;
            }

            // Empty value is allowed
            if (e.FormattedValue.ToString() == "")
            {
                return;
            }

            double value;
            if (!double.TryParse(e.FormattedValue.ToString(), out value))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A new row starts with its enable box locked until an actual pressure is entered, which
        /// onCellValueChanged unlocks, and with the default temperature and humidity.
        /// </summary>
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridView.Rows[e.RowIndex].Cells[ROW_ENABLE].ReadOnly = true;
            dataGridView[TEMPERATURE, e.RowIndex].Value = DEFAULT_TEMPERATURE;
            dataGridView[HUMIDITY, e.RowIndex].Value = DEFAULT_HUMIDITY;
            UpdateCheckSelectAllCheckedState();
        }

        /// <summary>
        /// Moves the header checkbox back to the centre of column 0's header cell after the grid
        /// resizes, sizing it from the glyph for its current state.
        /// </summary>
        private void onDataGridViewResize(object sender, EventArgs e)
        {
            if (checkSelectAll == null)
                return;
            Rectangle rect = dataGridView.GetCellDisplayRectangle(0, -1, true);

            if (!checkSelectAll.Checked)
            {
                checkSelectAll.Size = CheckBoxRenderer.GetGlyphSize(this.CreateGraphics(),
                    System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            }
            else
            {
                checkSelectAll.Size = CheckBoxRenderer.GetGlyphSize(this.CreateGraphics(),
                    System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
            }
            Point checkPoint = rect.Location;
            checkPoint.Offset((rect.Width - checkSelectAll.Size.Width) / 2, (rect.Height - checkSelectAll.Size.Height) / 2);
            checkSelectAll.Location = checkPoint;
        }

        /// <summary>
        /// Clearing an actual pressure unticks and locks that row and turns select-all off for this
        /// table, with the header's handler detached so the other rows keep their ticks. Any other
        /// value unlocks the box.
        /// </summary>
        private void onCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == ACTUAL_PRESSURE && e.RowIndex >= 0)
            {
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                if (dataGridView[ACTUAL_PRESSURE, e.RowIndex].Value == null)
                {
                    dataGridView[ROW_ENABLE, e.RowIndex].Value = false;
                    dataGridView[ROW_ENABLE, e.RowIndex].ReadOnly = true;
                    if (checkSelectAll != null)
                    {
                        checkSelectAll.CheckedChanged -= onSelectAllCheckedChanged;
                        checkAllStatus[currentIndex] = checkSelectAll.Checked = false;
                        checkSelectAll.CheckedChanged += onSelectAllCheckedChanged;
                    }
                }
                else
                {
                    dataGridView[ROW_ENABLE, e.RowIndex].ReadOnly = false;
                }
            }
        }

        /// <summary>
        /// Wired to Click on both radio buttons; Other selects the adult table and Neonatal the
        /// neonatal one. On a switch, setting EndEditCell to null removes every handler, and
        /// EndEdit then saves the old table while previousTableIndex still names it. The new table
        /// is then loaded and onEndEditCell is attached again. Clicking the button that is already
        /// selected does nothing.
        /// </summary>
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            if (radioBtnOther.Checked)
            {
                IsAdult = true;
                currentIndex = UtilConfig.AssistantAdult;
            }
            else
            {
                IsAdult = false;
                currentIndex = UtilConfig.AssistantNenotal;
            }
            if (previousTableIndex != currentIndex)
            {
                dataGridView.EndEditCell = null;
                EndEdit();
                dataGridView.SetCurrentCell(0, 1);
                LoadValuesTable(currentIndex);
                dataGridView.SetCurrentCell(0, 1);
                dataGridView.EndEditCell += onEndEditCell;
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}
