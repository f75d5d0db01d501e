/*
 * Edits and shows two tables of static-pressure test points and scores each row's pressure error
 * as Pass or Fail. The radio buttons choose which table the grid shows, and tableData holds the
 * rows of both tables. SaveValuesTable copies the grid into the current table, and LoadValuesTable
 * copies a table back into the grid, so every table switch must save before it loads. During a
 * test the device callback fills the measured-pressure cells, and checkIndex maps each callback
 * position to a grid row. CalculateError derives the error and verdict columns, and SaveTestResult
 * and LoadTestResult write both tables to and from XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;
using PelbeNor;

namespace MivoZa
{
    public class TestSettingViewer_YY_9706_230_2_30_201_12_1_102 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Grid column positions. A row's stored values sit at one less than the column, so
        /// TEMPERATURE (column 1) is colValue[0] and RESULT_VERDIC (column 7) is colValue[6].
        /// </summary>
        static int ROW_ENABLE = 0;
        static int TEMPERATURE = 1;
        static int HUMIDITY = 2;
        static int ACTUAL_PRESSURE = 3;
        static int MEASURED_PRESSURE = 4;
        static int RESULT_DISPLAY_PRESSURE = 5;
        public static int RESULT_ERROR = 6;
        public static int RESULT_VERDIC = 7;
        /// <summary>
        /// Temperature and humidity put into each new or reset row.
        /// </summary>
        static int DEFAULT_TEMPERATURE = 10;
        static int DEFAULT_HUMIDITY = 15;
        /// <summary>
        /// Number of stored tables, one for each radio button; SaveTestResult and LoadTestResult
        /// loop over this many.
        /// </summary>
        static int TABLE_COUNT = 2;
        /// <summary>
        /// SaveValuesTable and LoadValuesTable copy columns DATA_BEGIN up to but not including
        /// DATA_END, which is columns 1 to 7, skipping the enable checkbox.
        /// </summary>
        static int DATA_BEGIN = 1;
        static int DATA_END = RESULT_VERDIC + 1;

        delegate void UpdateUIEnable(Boolean enable);

        /// <summary>
        /// Index of the table the radio buttons now select; it indexes tableData and
        /// checkAllStatus.
        /// </summary>
        int currentIndex;
        /// <summary>
        /// Index of the table the grid still holds. EndEdit compares it with currentIndex to tell
        /// whether the grid must be saved into the old table before the switch.
        /// </summary>
        int previousTableIndex;

        // 前后表文件内容
        private List<List<TableData>> tableData = new List<List<TableData>>();

        /// <summary>
        /// Raised by StaticPressureHandler when the device reports Finish.
        /// </summary>
        public EventHandler TestCompleted;
        public EventHandler TableChange;

        /// <summary>
        /// Delegate handed out through StaticPressureCallback; it forwards device progress to
        /// StaticPressureHandler.
        /// </summary>
        private StaticPressureExCallback staticPressureExCb;
        private PelbeNor.BPAStatus status;
        /// <summary>
        /// Grid row currently being measured, taken from checkIndex.
        /// </summary>
        private int testingIndex;

        /// <summary>
        /// Grid row numbers of the rows sent for testing, in order. Position n here is the row of
        /// the n-th pressure, so a callback index can be turned into a row.
        /// </summary>
        private List<int> checkIndex = new List<int>();
        /// <summary>
        /// Select-all box drawn over the header of column 0; it stays null until onLoad runs, which
        /// is why most uses check for null first.
        /// </summary>
        private CheckBox checkSelectAll = null;
        /// <summary>
        /// Select-all state kept for each table, so switching tables restores the box as it was
        /// left.
        /// </summary>
        private bool[] checkAllStatus = new bool[2];
        /// <summary>
        /// While true, CalculateError scores only the row that holds the current cell.
        /// </summary>
        private bool IsTesting = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TestSettingViewer_YY_9706_230_2_30_201_12_1_102()
        {
            // Builds the controls first, since every line below uses the grid or the radio
            // buttons.
            this.InitializeComponent();
            staticPressureExCb = new StaticPressureExCallback(this.StaticPressureHandler);
            // Sorting is turned off because row positions must stay in step with tableData and
            // checkIndex, which both index by position.
            foreach (DataGridViewColumn item in dataGridView.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            radioBtnOther.Tag = PrivoTo.UtilConfig.AssistantAdult;
            radioBtnNeonatal.Tag = PrivoTo.UtilConfig.AssistantNenotal;
            // The designer grid starts with one row; give it the default climate values.
            dataGridView[TEMPERATURE, 0].Value = DEFAULT_TEMPERATURE;
            dataGridView[HUMIDITY, 0].Value = DEFAULT_HUMIDITY;
            // These events come from DynamicDataGridView; the handlers keep tableData and the
            // verdicts in step with edits.
            dataGridView.EndEditCell += onEndEditCell;
            dataGridView.RemoveCell += onRemoveCell;
            dataGridView.CellContentClick += onCellContentClick;
            // Creates the two per-table lists. AssistantAdult and AssistantNenotal are used as
            // indexes into this two-item list, so each must be 0 or 1.
            if (this.tableData.Count == 0)
            {
                this.tableData.Add(new List<MivoZa.TableData>());
                this.tableData.Add(new List<MivoZa.TableData>());
            }
            // Copies the initial one-row grid into both tables, so loading either one before any
            // edit finds a matching row.
            SaveValuesTable(PrivoTo.UtilConfig.AssistantAdult);
            SaveValuesTable(PrivoTo.UtilConfig.AssistantNenotal);
        }


        /// <summary>
        /// Before a test starts, the grid is frozen into the current table and checkIndex is
        /// rebuilt. RemoveCell is detached so SaveCheckBox cannot rebuild checkIndex while
        /// callbacks use it.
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
        /// Reverses StartTest: select-all and row removal work again and CalculateError scores
        /// every row.
        /// </summary>
        public void StopTest()
        {
            checkSelectAll.Enabled = true;
            IsTesting = false;
            dataGridView.RemoveCell += onRemoveCell;
        }

        /// <summary>
        /// Blanks the result columns only on rows whose stored check flag is set, then saves.
        /// Looping over the stored count relies on SaveValuesTable keeping it equal to the grid row
        /// count.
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
        /// Ticks the enable box on every grid row and leaves the stored check flags unchanged.
        /// </summary>
        public void EnableAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = true;
            }
        }

        #region ITestSettingViewer 成员

        /// <summary>
        /// Enables or locks the settings that must not change during a test. Calls from another
        /// thread are posted to the UI thread with BeginInvoke and return at once.
        /// </summary>
        public void EnableEditCell(Boolean enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableEditCell), enable);
                return;
            }

            numMeasureTime.Enabled = enable;
            radioBtnNeonatal.Enabled = enable;
            radioBtnOther.Enabled = enable; 
            dataGridView.Columns[ACTUAL_PRESSURE].ReadOnly = !enable;
            dataGridView.Columns[ROW_ENABLE].ReadOnly = !enable;
            labelMeasureTime.Enabled = enable;
            labelTimeUnit.Enabled = enable;
            if (!enable)
            {
                // Grey shows the locked columns, and white shows them again when editing is
                // allowed.
                dataGridView.Columns[ACTUAL_PRESSURE].DefaultCellStyle.BackColor = SystemColors.Control;
                dataGridView.Columns[ROW_ENABLE].DefaultCellStyle.BackColor = SystemColors.Control;
            }
            else
            {
                dataGridView.Columns[ACTUAL_PRESSURE].DefaultCellStyle.BackColor = Color.White;
                dataGridView.Columns[ROW_ENABLE].DefaultCellStyle.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Returns the actual pressures of enabled rows whose value is at least the minimum for the
        /// current unit, in row order, or null when none qualify. Text that does not parse counts
        /// as 0 and is skipped. For example, with a minimum of 5, the values "3", "10" and "abc"
        /// give { 10 }.
        /// </summary>
        public double[] Pressures
        {
            get
            {
                // Clearing the current cell ends any open edit, so the loop reads the value the
                // user just typed.
                dataGridView.CurrentCell = null;
                ArrayList pressuresList = new ArrayList();
                ArrayList idxList = new ArrayList();
                ArrayList zeroIdxs = new ArrayList();
                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    if (dataGridView.Rows[i].Cells[ROW_ENABLE].Value != null && (Boolean)dataGridView.Rows[i].Cells[ROW_ENABLE].Value && dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value != null)
                    {
                        double actualPressure = 0;
                        double.TryParse(dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value.ToString(), out actualPressure);
                        // The minimum is cast to int before the compare, so a fractional minimum
                        // is cut down to its whole part.
                        if (actualPressure < (int)ParametersDefault.StaticPressureMin[PrivoTo.MainForm.Instance.CurrentPressureUnit])
                        {
                            if (actualPressure == 0)
                            {
                                zeroIdxs.Add(i);
                            }
                        }
                        else
                        {
                            pressuresList.Add(actualPressure);
                            idxList.Add(i);
                        }
                    }
                }

                if (pressuresList.Count == 0)
                {
                    return null;
                }

                return (double[])pressuresList.ToArray(typeof(double));
            }
        }

        /// <summary>
        /// True unless the neonatal button is checked; the setter discards its value.
        /// </summary>
        public Boolean IsAdult
        {
            get
            {
                if (radioBtnNeonatal.Checked)
                {
                    return false;
                }
                else
                {
                    return true;
                } 
            }
            set { ; }
        }

        /// <summary>
        /// The text of the measure-time box. The setter needs a string that Convert.ToInt32
        /// accepts, and the designer limits the box to 1 to 999.
        /// </summary>
        public string MeasureTime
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
        /// Appends one test node holding the measure time, the column headers, the radio states and
        /// one Results element per non-empty table. Each Result has the attributes index0 to
        /// index6, taken from colValue 0 to 6. Returns true once the node is appended.
        /// </summary>
        public bool SaveTestResult(ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot, bool playZoneSave=false)
        {
            XmlElement testNode = controller.CreateTestResultNode(xmlDoc);
            XmlElement testResultNode = xmlDoc.CreateElement("TestResult");
            testNode.AppendChild(testResultNode);
            Dictionary<string, string> settings = new Dictionary<string, string>() {
                { "MeasureTime", numMeasureTime.Value.ToString()}
            };
            testResultNode.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));
            XmlElement columnsNode = xmlDoc.CreateElement("Columns");
            // Starts at 1 so the enable checkbox column, which has no header text, is not written.
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement columnNode = xmlDoc.CreateElement("Column");
                columnNode.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                columnsNode.AppendChild(columnNode);
            }
            testResultNode.AppendChild(columnsNode);

            Dictionary<string, string> settings1 = new Dictionary<string, string>() {
                { "Neonatal", radioBtnNeonatal.Checked.ToString() },
                { "Other",radioBtnOther.Checked.ToString() }
            };
            testResultNode.AppendChild(controller.CreateSettingsNode(xmlDoc, settings1));

            // Table i is written under the name of the i-th key of settings1, and LoadTestResult
            // reads it back with the same dictionary, so both sides use the same pairing of index
            // and name.
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                XmlElement resultsNode = xmlDoc.CreateElement("Results");
                resultsNode.SetAttribute("name", settings1.ElementAt(i).Key);                

                if (tableData[i].Count != 0)
                {
                    // Rows without an actual pressure are dropped, and the rest are sorted by
                    // temperature, then humidity (colValue 0 and 1). Only the copy being written
                    // is sorted; tableData[i] keeps the grid's row order.
                    List<TableData> rows = ((((((from x in tableData[i] where x.colValue[ACTUAL_PRESSURE - 1] != null select x)
                    .OrderBy(row => Convert.ToDouble(row.colValue[0])))
                    .ThenBy(row => Convert.ToDouble(row.colValue[1]))))).ToList());

                    for (int j = 0, length = rows.Count; j < length; j++)
                    {                        
                        XmlElement resultNode = xmlDoc.CreateElement("Result");
                        // Writes seven attributes, index0 to index6, one for each stored value; a
                        // null value is written as an empty string.
                        for (int k = 0, length1 = RESULT_VERDIC; k < length1; k++)
                        {
                            if (rows[j] == null)
                            {
                                resultNode.SetAttribute("index" + k, "");
                                continue;
                            }
                            resultNode.SetAttribute("index" + k, rows[j].colValue[k] == null ? "" : rows[j].colValue[k].ToString());
                        }

                        resultsNode.AppendChild(resultNode);
                    }

                    testResultNode.AppendChild(resultsNode);
                }
            }
            xmlRoot.AppendChild(testNode);
            return true;
        }

        /// <summary>
        /// Restores the settings, refills both tables from the Result elements, and shows the table
        /// whose radio button is now checked. A setting that is missing or does not parse keeps the
        /// control's current value. Returns true on every path.
        /// </summary>
        public bool LoadTestResult(ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot)
        {
            XmlNode settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"MeasureTime\"]");
            if (settingNode != null)
            {
                try
                {
                    // decimal.Parse or a value outside the box's range throws, and the empty catch
                    // leaves the control as it was.
                    numMeasureTime.Value = decimal.Parse(settingNode.InnerText);
                }
                catch (Exception) { }
            }
            settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Neonatal\"]");
            if (settingNode != null)
            {
                try
                {
                    radioBtnNeonatal.Checked = bool.Parse(settingNode.InnerText);
                }
                catch (Exception) { }               
            }
            settingNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other\"]");
            if (settingNode != null)
            {
                try
                {
                    radioBtnOther.Checked = bool.Parse(settingNode.InnerText);
                }
                catch (Exception) { }
            }
            // Built after the radio buttons are restored, so the Checked values below reflect the
            // loaded file.
            Dictionary<string, string> settings = new Dictionary<string, string>() {
                { "Neonatal", radioBtnNeonatal.Checked.ToString() },
                { "Other",radioBtnOther.Checked.ToString() }
            };
            // The grid is emptied before any table loads, so a file with no Result rows leaves the
            // grid empty.
            dataGridView.Rows.Clear();
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                string path = String.Format("./TestResult/Results[@name=\"{0}\"]/Result", settings.ElementAt(i).Key);
                XmlNodeList resultNodes = xmlRoot.SelectNodes(path);
                if (resultNodes == null)
                {
                    return true;
                }
                int k = 0;
                foreach (XmlElement resultNode in resultNodes)
                {
                    // Grows the stored table as needed and overwrites rows in place. Rows past
                    // the last loaded one are removed after the loop.
                    if (tableData[i].Count <= k)
                    {
                        tableData[i].Add(new TableData(RESULT_VERDIC));
                    }
                    for (int j = 0, length = RESULT_VERDIC; j < length; j++)
                    {
                        // GetAttribute gives an empty string for a missing attribute, so loaded
                        // values are always strings and never null.
                        tableData[i][k].colValue[j] = resultNode.GetAttribute("index" + j);
                    }
                    k++;
                }
                // Drops stored rows left over from before, so a table never keeps more rows than
                // the file gave it.
                tableData[i].RemoveRange(k, tableData[i].Count - k);
                // Only the table whose radio button is checked becomes current and is drawn in the
                // grid; the other stays in tableData until its button is clicked.
                if (bool.Parse(settings.ElementAt(i).Value))
                {                    
                    currentIndex = i;
                    previousTableIndex = i;
                    LoadValuesTable(i);
                }
            }
            // Recomputes errors and verdicts from the loaded values instead of trusting the stored
            // verdict text.
            this.CalculateError();
            return true;
        }

        /// <summary>
        /// Resets the control to one default row and copies that row into both tables, so all
        /// loaded or typed data in either table is lost.
        /// </summary>
        public void ClearAll()
        {
            dataGridView.CancelEdit();
            dataGridView.Rows.Clear();
            
            checkAllStatus[0] = false;
            checkAllStatus[1] = false;
            // The handler is detached while unchecking so it does not rewrite every row's enable
            // box.
            if (checkSelectAll != null)
            {
                checkSelectAll.CheckedChanged -= this.onSelectAllCheckedChanged;
                checkSelectAll.Checked = false;
                checkSelectAll.CheckedChanged += this.onSelectAllCheckedChanged;
            }
            // Row 0 is the row the grid keeps after Rows.Clear.
            dataGridView.Rows[0].Cells[TEMPERATURE].Value = DEFAULT_TEMPERATURE;
            dataGridView.Rows[0].Cells[HUMIDITY].Value = DEFAULT_HUMIDITY;
            dataGridView.Rows[0].Cells[ACTUAL_PRESSURE].Value = "";
            dataGridView.Rows[0].Cells[MEASURED_PRESSURE].Value = "";
            dataGridView.Rows[0].Cells[RESULT_DISPLAY_PRESSURE].Value = "";
            dataGridView.Rows[0].Cells[RESULT_VERDIC].Value = "";
            SaveValuesTable(PrivoTo.UtilConfig.AssistantAdult);
            SaveValuesTable(PrivoTo.UtilConfig.AssistantNenotal);
        }
        #endregion

        /// <summary>
        /// Makes tableData[index] hold exactly as many rows as the grid, growing with blank rows or
        /// trimming from the end, then copies columns 1 to 7 of each row into colValue 0 to 6. For
        /// example, a 5-row table and a 3-row grid lose the table's last two rows.
        /// </summary>
        private void SaveValuesTable(int index)
        {
            List<TableData> fileRows = this.tableData[index];
            while (fileRows.Count != dataGridView.RowCount)
            {
                if (fileRows.Count < dataGridView.RowCount)
                    fileRows.Add(new TableData(RESULT_VERDIC));
                else
                    fileRows.RemoveAt(fileRows.Count - 1);
            }
            int sum = 0;
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                sum = 0;
                // sum is the colValue slot, always one less than the column j.
                for (int j = DATA_BEGIN; j < DATA_END; j++)
                {
                    fileRows[i].colValue[sum] = dataGridView.Rows[i].Cells[j].Value;
                    sum++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from tableData[index]. EndEditCell is detached while rows are cleared
        /// and added, so these changes do not run onEndEditCell and EndEdit.
        /// </summary>
        private void LoadValuesTable(int index)
        {
            dataGridView.EndEditCell -= this.onEndEditCell;
            dataGridView.Rows.Clear();
            dataGridView.EndEditCell += this.onEndEditCell;
            List<TableData> fileRows = this.tableData[index];
            // An empty table leaves the grid cleared and skips the check-box restore.
            if (fileRows.Count == 0)
            {
                return;
            }
            // When the last stored row has an actual pressure, a blank row with default climate
            // values is appended, so the user always has a free row to type in. The stored table
            // grows by that row too.
            if (fileRows.Last().colValue[ACTUAL_PRESSURE - 1] != null && !String.IsNullOrEmpty(fileRows.Last().colValue[ACTUAL_PRESSURE - 1].ToString()))
            {
                TableData datum = new TableData(RESULT_VERDIC);
                datum.colValue[TEMPERATURE - 1] = DEFAULT_TEMPERATURE;
                datum.colValue[HUMIDITY - 1] = DEFAULT_HUMIDITY;
                fileRows.Add(datum);
            }
            if (fileRows.Count == 0)
            {
                dataGridView[TEMPERATURE, 0].Value = DEFAULT_TEMPERATURE;
                dataGridView[HUMIDITY, 0].Value = DEFAULT_HUMIDITY;
                return;
            }
            dataGridView.EndEditCell -= this.onEndEditCell;
            // Each Rows.Add raises onRowsAdded, which marks the new row's enable box read-only and
            // sets the defaults before the values below overwrite them.
            while (dataGridView.RowCount != fileRows.Count)
            {
                dataGridView.Rows.Add();
            }
            dataGridView.EndEditCell += this.onEndEditCell;
            int sum = 0;

            for (int i = 0; i < fileRows.Count; i++)
            {
                sum = 0;
                double actualPressure;
                for (int j = DATA_BEGIN; j < DATA_END; j++)
                {
                    dataGridView.Rows[i].Cells[j].Value = fileRows[i].colValue[sum];                    
                    // Stored verdict text that contains "Pass" is drawn in black; any other text,
                    // including an empty string, is drawn in red.
                    if (j == RESULT_VERDIC && fileRows[i].colValue[RESULT_VERDIC - 1] != null)
                    {
                        if (fileRows[i].colValue[sum].ToString().Contains("Pass"))
                        {
                            dataGridView.Rows[i].Cells[RESULT_VERDIC].Style.ForeColor = Color.Black;
                        }
                        else
                        {
                            dataGridView.Rows[i].Cells[RESULT_VERDIC].Style.ForeColor = Color.Red;
                        }
                    }
                    sum++;                    
                }

                // An actual pressure that does not parse, such as the empty string from a loaded
                // file, locks that row's enable box.
                if (dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value != null && !double.TryParse(dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value.ToString(), out actualPressure))
                {
                    dataGridView.Rows[i].Cells[ROW_ENABLE].ReadOnly = true;
                }
            }
            // Runs after the values are filled in, because LoadCheckBox reads the actual-pressure
            // cells and the read-only flags set above.
            LoadCheckBox();
        }

        /// <summary>
        /// Stores each grid row's check flag and rebuilds checkIndex from enabled rows whose actual
        /// pressure parses and is at least the unit minimum. A value between 0 and the minimum
        /// leaves the old flag and is not added. The index parameter is not read; currentIndex is
        /// used.
        /// </summary>
        private void SaveCheckBox(int index)
        {
            // Rebuilt from scratch, so its order always follows grid row order.
            checkIndex.Clear();
            
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                if (dataGridView.Rows[i].Cells[ROW_ENABLE].Value != null && (bool)dataGridView.Rows[i].Cells[ROW_ENABLE].Value)
                {
                    double actualPressure;
                    if (dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value != null && double.TryParse(dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value.ToString(), out actualPressure))
                    {
                        // The same integer minimum as in Pressures, so the rows kept here line up
                        // with the pressures that property returns.
                        if (actualPressure < (int)ParametersDefault.StaticPressureMin[MainForm.Instance.CurrentPressureUnit])
                        {
                            if (actualPressure == 0)
                                tableData[currentIndex][i].check = false;
                        }
                        else
                        {
                            tableData[currentIndex][i].check = true;
                            checkIndex.Add(i);
                        }
                    }
                }
                else
                {
                    if (i < tableData[currentIndex].Count)
                    {
                        tableData[currentIndex][i].check = false;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the current table's check boxes. When its select-all state is on, each row is
        /// ticked if it has an actual pressure and an editable enable box; otherwise the stored
        /// flags are copied back.
        /// </summary>
        private void LoadCheckBox()
        {
            if (checkSelectAll != null)
            {
                // The state is set with the handler detached, so restoring it does not trigger a
                // select-all pass.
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
                            // A row whose enable box is read-only stays unticked even under
                            // select-all.
                            dataGridView.Rows[i].Cells[0].Value = !dataGridView.Rows[i].Cells[0].ReadOnly;
                        }
                    }
                    return;
                }
            }
            
            // Indexes grid rows by stored position, so the grid must have at least as many rows as
            // the table.
            for (int i = 0; i < tableData[currentIndex].Count; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = tableData[currentIndex][i].check;
            }
        }

        /// <summary>
        /// When the radio buttons have changed the table, this saves the grid, which still shows
        /// the old table, into previousTableIndex and then moves previousTableIndex forward.
        /// Otherwise the grid is the current table and only the verdicts are recomputed.
        /// </summary>
        private void EndEdit()
        {
            // Must run before LoadValuesTable replaces the grid, or the old table's edits are
            // lost.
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
                        // A dirty cell is trimmed and committed first, so the save below includes
                        // the last keystrokes.
                        dataGridView.CurrentCell.Value = dataGridView.CurrentCell.Value.ToString().Trim();
                    }
                    dataGridView.EndEdit();
                }
                // 保存上一张表的数据
                SaveValuesTable(previousTableIndex);
                previousTableIndex = currentIndex;
            }
            else
            {
                // Same table: every edit that ends refreshes the errors and verdicts.
                this.CalculateError();
            }
        }

        /// <summary>
        /// 用当前数据表格的测量压力和指示压力计算误差
        /// 并判断标签写在“判断”列
        /// </summary>
        private void CalculateError()
        {
            // Device callbacks can arrive off the UI thread, so the call is posted to the UI
            // thread and returns before the work is done.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.CalculateError();
                });
                return;
            }
            // A row is scored only when its displayed, measured and actual pressures are all
            // present and parse; otherwise its verdict is blanked.
            for (int i = 0, count = dataGridView.Rows.Count; i < count; i++)
            {
                if (dataGridView.Rows[i].Cells[RESULT_DISPLAY_PRESSURE].Value != null
                    && dataGridView.Rows[i].Cells[MEASURED_PRESSURE].Value != null
                    && dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value != null)
                {
                    double result_display_pressure;
                    if (!double.TryParse(dataGridView.Rows[i].Cells[RESULT_DISPLAY_PRESSURE].Value.ToString(), out result_display_pressure))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }

                    double measured_pressure;
                    if (!double.TryParse(dataGridView.Rows[i].Cells[MEASURED_PRESSURE].Value.ToString(), out measured_pressure))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }

                    double actual_pressure;
                    if( !double.TryParse(dataGridView.Rows[i].Cells[ACTUAL_PRESSURE].Value.ToString(), out actual_pressure))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }

                    if (string.Concat(result_display_pressure).Equals("") || string.Concat(measured_pressure).Equals(""))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }
                    double display = Convert.ToDouble(result_display_pressure);
                    if (!IsTesting && string.Concat(measured_pressure).Equals(""))
                    {
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "";
                        continue;
                    }
                    // During a test only the row of the current cell is scored; a blank measured
                    // value there clears its verdict.
                    if (IsTesting)
                    {
                        int index = dataGridView.CurrentCell.RowIndex;
                        if (dataGridView.Rows[index].Cells[MEASURED_PRESSURE].Value.ToString().Equals(""))
                        {
                            dataGridView.Rows[index].Cells[RESULT_VERDIC].Value = "";
                            continue;
                        }
                        if (i != index)
                        {
                            continue;
                        }
                    }
                    // 1.显示数字保留1位小数
                    double measured = Math.Round(Convert.ToDouble(measured_pressure) * 10) / 10;
                    // The allowed error is 2% of the rounded measured value but at least 3,
                    // rounded to a whole number with halves going up. For example, 175 gives 3.5
                    // and so 4, while 100 gives 2 and so 3.
                    int maxV = (int)Math.Round(Math.Max(3, measured * 0.02), MidpointRounding.AwayFromZero);
                    // For example, measured 200.04 rounds to 200.0 with a limit of 4; a displayed
                    // 195.5 gives an error of 4.5, which is above 4, so the row fails.
                    double error = Math.Round(Math.Abs(measured - display) * 10) / 10;

                    dataGridView.Rows[i].Cells[RESULT_ERROR].Value = String.Format("{0:0.00}", error);
                    // An error equal to the limit still passes.
                    if (error > maxV)
                    {
                        // 标签为失败
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "Fail";
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Style.ForeColor = Color.Red;
                    }
                    else
                    {
                        // 标签为通过
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Value = "Pass";
                        dataGridView.Rows[i].Cells[RESULT_VERDIC].Style.ForeColor = SystemColors.ControlText;
                    }
                }
            }
            // Saves the new error and verdict cells into the current table.
            SaveValuesTable(currentIndex);
        }

        /// <summary>
        /// Creates the select-all box once the control is loaded and centers it over the header
        /// cell of column 0, at row index -1.
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
            checkSelectAll = new CheckBox();
            Rectangle rect = dataGridView.GetCellDisplayRectangle(0, -1, true);
            checkSelectAll.Size = CheckBoxRenderer.GetGlyphSize(this.CreateGraphics(), System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            Point point = rect.Location;
            point.Offset((rect.Width - checkSelectAll.Size.Width) / 2, (rect.Height - checkSelectAll.Size.Height) / 2);
            checkSelectAll.Location = point;

            checkSelectAll.CheckedChanged += onSelectAllCheckedChanged;
            // Added as a child of the grid so it draws on top of the header.
            dataGridView.Controls.Add(checkSelectAll);
        }

        /// <summary>
        /// Runs when a cell edit ends. An actual pressure outside the unit's min-max range is
        /// cleared and its row locked; for example, with a maximum of 300, typing 350 clears the
        /// cell and shows "Out of range". Zero and text that does not parse count as 0 and are
        /// accepted.
        /// </summary>
        private void onEndEditCell(object sender, EventArgs e)
        {
            double actualPressure = 0;
            int columnIndex = dataGridView.GetCurrentColumnIndex();
            int rowIndex = dataGridView.GetCurrentRowIndex();
            //设定值失去焦点处理
            if (columnIndex == ACTUAL_PRESSURE)
            {
                double.TryParse(Convert.ToString(dataGridView.CurrentCell.Value), out actualPressure);
                if (actualPressure != 0 &&
                    (actualPressure > ParametersDefault.StaticPressureMax[MainForm.Instance.CurrentPressureUnit] ||
                     actualPressure < ParametersDefault.StaticPressureMin[MainForm.Instance.CurrentPressureUnit]))
                {
                    // Detached while the cell is cleared so the clear does not re-enter this
                    // handler.
                    dataGridView.EndEditCell -= this.onEndEditCell;
                    dataGridView.CurrentCell.Value = "";
                    dataGridView.EndEditCell += this.onEndEditCell;
                    dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[ROW_ENABLE].Value = false;
                    dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[ROW_ENABLE].ReadOnly = true;
                    MessageBox.Show("Out of range");
                }
                else
                {
                    // An accepted value unlocks the row's enable box.
                    dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[ROW_ENABLE].ReadOnly = false;
                }
            }
            // Saves or rescores through EndEdit for every column, not just actual pressure.
            this.EndEdit();

        }

        /// <summary>
        /// Removing a cell changes the rows, so the table and checkIndex are refreshed; StartTest
        /// detaches this during a test.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            this.EndEdit();
            SaveCheckBox(currentIndex);
        }

        /// <summary>
        /// Ticks or unticks the enable box of every row with non-empty actual-pressure text, then
        /// stores the state for this table and rebuilds the check flags.
        /// </summary>
        private void onSelectAllCheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                if (dataGridView[ACTUAL_PRESSURE, i].Value != null && !string.IsNullOrEmpty(dataGridView[ACTUAL_PRESSURE, i].Value.ToString()))
                {
                    dataGridView[0, i].Value = checkSelectAll.Checked;
                }
            }

            // Kept per table so LoadCheckBox can restore it after a switch.
            checkAllStatus[currentIndex] = checkSelectAll.Checked;
            SaveCheckBox(currentIndex);
            dataGridView.EndEdit();
        }

        /// <summary>
        /// A click on the enable column is committed at once, because a check-box cell otherwise
        /// keeps its old value until the cell loses focus, and then the select-all box and stored
        /// flags are updated.
        /// </summary>
        private void onCellContentClick(Object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
            {
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);//提交  
                UpdateCheckSelectAllCheckedState();
                SaveCheckBox(currentIndex);
                return;
            }

        }

        /// <summary>
        /// Only ever clears the select-all box: when it is on and any row but the last has an empty
        /// or unticked enable box, it is turned off without firing its handler.
        /// </summary>
        void UpdateCheckSelectAllCheckedState()
        {
            if (checkSelectAll == null)
            {
                return;
            }

            if (checkSelectAll.Checked)
            {
                bool success = true;
                // Stops one short of RowCount, so the last row does not count.
                for (int i = 0; i < dataGridView.RowCount - 1; i++)
                {
                    if (dataGridView[0, i].Value == null)
                    {
                        success = false;
                        break;
                    }
                    if (!(bool)dataGridView[0, i].Value)
                    {
                        success = false;
                        break;
                    }
                }

                if (!success)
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
        /// Device progress callback. index is a position in checkIndex, so the n-th pressure sent
        /// maps to checkIndex[n] in the grid.
        /// </summary>
        private void StaticPressureHandler(PelbeNor.BPAStatus status, double waitTime, int index)
        {
            this.status = status;
            if (status == PelbeNor.BPAStatus.Wait)
            {
                ((AssistantDeviceBPA700)IAssistantDevice.Instance).SetTestWait((int)waitTime);
            }
            testingIndex = checkIndex[index];
            if (status == BPAStatus.Stable)
            {
                // Invoke runs the write on the UI thread and waits for it, so the measured value
                // is set before the callback returns.
                dataGridView.Invoke((MethodInvoker)delegate()
                {
                    dataGridView.Rows[testingIndex].Cells[MEASURED_PRESSURE].Value = string.Format("{0:0.00}",MainForm.Instance.Pressure);
                });

            }
            //测量结束
            if (status == PelbeNor.BPAStatus.Finish)
            {
                // Raised with a null EventArgs.
                TestCompleted(this, null);
            }


        }

        private void onDataGridViewCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        /// <summary>
        /// 设定数据合法性验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The check-box and verdict columns are not validated, and an empty cell is allowed.
            if (e.ColumnIndex == 0 || e.ColumnIndex == RESULT_VERDIC)
            {
                return;
            }

            if (e.FormattedValue.ToString() == "")
            {
                return;
            }
            double pressure;
            // Text that is not a number cancels the edit, which keeps the user in the cell.
            if (!double.TryParse(e.FormattedValue.ToString(), out pressure))
            {
                e.Cancel = true;
                return;
            }
        }
        /// <summary>
        /// A new row starts with a locked enable box and default climate values; onCellValueChanged
        /// unlocks the box once an actual pressure is entered.
        /// </summary>
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridView.Rows[e.RowIndex].Cells[ROW_ENABLE].ReadOnly = true;
            dataGridView[TEMPERATURE, e.RowIndex].Value = DEFAULT_TEMPERATURE;
            dataGridView[HUMIDITY, e.RowIndex].Value = DEFAULT_HUMIDITY;
            UpdateCheckSelectAllCheckedState();
        }
        /// <summary>
        /// Recenters the select-all box over the header cell whenever the grid is resized.
        /// </summary>
        private void onDataGridViewResize(object sender, EventArgs e)
        {
            if (checkSelectAll == null)
                return;
            Rectangle rect = dataGridView.GetCellDisplayRectangle(0, -1, true);
            // The glyph size is taken for the box's current checked state.
            if (!checkSelectAll.Checked)
            {
                checkSelectAll.Size = CheckBoxRenderer.GetGlyphSize(this.CreateGraphics(), System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            }
            else
            {
                checkSelectAll.Size = CheckBoxRenderer.GetGlyphSize(this.CreateGraphics(), System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
            }
            Point point = rect.Location;
            point.Offset((rect.Width - checkSelectAll.Size.Width) / 2, (rect.Height - checkSelectAll.Size.Height) / 2);
            checkSelectAll.Location = point;
        }






        /// <summary>
        /// Keeps a row's enable box in step with its actual pressure: a null value unticks and
        /// locks it and turns select-all off for this table; any other value, even an empty string,
        /// unlocks it.
        /// </summary>
        private void onCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == ACTUAL_PRESSURE && e.RowIndex >= 0)
            {
                // Commits first so the cell value read below is the new one.
                this.dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                if (this.dataGridView[ACTUAL_PRESSURE, e.RowIndex].Value == null)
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
        /// Wired to the Click event of both radio buttons. On a real table change the grid is saved
        /// into the old table by EndEdit and then rebuilt from the new one.
        /// </summary>
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            if (radioBtnOther.Checked)
            {
                IsAdult = true;
                currentIndex = PrivoTo.UtilConfig.AssistantAdult;
            }
            else
            {
                IsAdult = false;
                currentIndex = PrivoTo.UtilConfig.AssistantNenotal;
            }

            if (previousTableIndex != currentIndex)
            {
                // Drops every EndEditCell handler so the current-cell changes and reload below do
                // not trigger EndEdit a second time; it is subscribed again once the new table is
                // shown.
                dataGridView.EndEditCell = null;
                this.EndEdit();
                // Moves the current cell to column 0 of row 1 before and after the reload.
                dataGridView.SetCurrentCell(0, 1);
                LoadValuesTable(currentIndex);
                dataGridView.SetCurrentCell(0, 1);
                dataGridView.EndEditCell += this.onEndEditCell;
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when the method is called from Dispose rather than from
            // a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioBtnOther = new System.Windows.Forms.RadioButton();
            this.radioBtnNeonatal = new System.Windows.Forms.RadioButton();
            this.labelTimeUnit = new System.Windows.Forms.Label();
            this.labelMeasureTime = new System.Windows.Forms.Label();
            this.numMeasureTime = new PrivoTo.SelectableNumericUpDown();
            this.dataGridView = new MivoZa.DynamicDataGridView();
            this.colEnable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColTemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColHumidity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeasured = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDisplay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVerdict = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.radioBtnOther);
            this.panel1.Controls.Add(this.radioBtnNeonatal);
            this.panel1.Controls.Add(this.labelTimeUnit);
            this.panel1.Controls.Add(this.labelMeasureTime);
            this.panel1.Controls.Add(this.numMeasureTime);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(563, 33);
            this.panel1.TabIndex = 2;
            // 
            // radioBtnOther
            // 
            this.radioBtnOther.AutoSize = true;
            this.radioBtnOther.Location = new System.Drawing.Point(93, 0);
            this.radioBtnOther.Name = "radioBtnOther";
            this.radioBtnOther.Size = new System.Drawing.Size(77, 19);
            this.radioBtnOther.TabIndex = 8;
            this.radioBtnOther.TabStop = true;
            this.radioBtnOther.Text = "其他任意";
            this.radioBtnOther.UseVisualStyleBackColor = true;
            this.radioBtnOther.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioBtnNeonatal
            // 
            this.radioBtnNeonatal.AutoSize = true;
            this.radioBtnNeonatal.Checked = true;
            this.radioBtnNeonatal.Location = new System.Drawing.Point(3, 0);
            this.radioBtnNeonatal.Name = "radioBtnNeonatal";
            this.radioBtnNeonatal.Size = new System.Drawing.Size(64, 19);
            this.radioBtnNeonatal.TabIndex = 7;
            this.radioBtnNeonatal.TabStop = true;
            this.radioBtnNeonatal.Text = "新生儿";
            this.radioBtnNeonatal.UseVisualStyleBackColor = true;
            this.radioBtnNeonatal.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // labelTimeUnit
            // 
            this.labelTimeUnit.Location = new System.Drawing.Point(293, -2);
            this.labelTimeUnit.Margin = new System.Windows.Forms.Padding(0);
            this.labelTimeUnit.Name = "labelTimeUnit";
            this.labelTimeUnit.Size = new System.Drawing.Size(59, 23);
            this.labelTimeUnit.TabIndex = 6;
            this.labelTimeUnit.Text = "秒";
            this.labelTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMeasureTime
            // 
            this.labelMeasureTime.Location = new System.Drawing.Point(184, -2);
            this.labelMeasureTime.Margin = new System.Windows.Forms.Padding(0);
            this.labelMeasureTime.Name = "labelMeasureTime";
            this.labelMeasureTime.Size = new System.Drawing.Size(64, 23);
            this.labelMeasureTime.TabIndex = 5;
            this.labelMeasureTime.Text = "量测时间";
            this.labelMeasureTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numMeasureTime
            // 
            this.numMeasureTime.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.numMeasureTime.Location = new System.Drawing.Point(248, 0);
            this.numMeasureTime.Margin = new System.Windows.Forms.Padding(0);
            this.numMeasureTime.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numMeasureTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMeasureTime.Name = "numMeasureTime";
            this.numMeasureTime.Size = new System.Drawing.Size(45, 23);
            this.numMeasureTime.TabIndex = 4;
            this.numMeasureTime.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CausesValidation = false;
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colEnable,
            this.ColTemperature,
            this.ColHumidity,
            this.colActual,
            this.colMeasured,
            this.colDisplay,
            this.ColError,
            this.colVerdict});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 33);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(563, 187);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellValueChanged);
            this.dataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.onRowsAdded);
            this.dataGridView.Resize += new System.EventHandler(this.onDataGridViewResize);
            // 
            // colEnable
            // 
            this.colEnable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colEnable.FillWeight = 4F;
            this.colEnable.Frozen = true;
            this.colEnable.HeaderText = "";
            this.colEnable.MinimumWidth = 8;
            this.colEnable.Name = "colEnable";
            this.colEnable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colEnable.Width = 20;
            // 
            // ColTemperature
            // 
            this.ColTemperature.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColTemperature.FillWeight = 16F;
            this.ColTemperature.HeaderText = "温度 (°C)";
            this.ColTemperature.MinimumWidth = 8;
            this.ColTemperature.Name = "ColTemperature";
            // 
            // ColHumidity
            // 
            this.ColHumidity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColHumidity.FillWeight = 18.3322F;
            this.ColHumidity.HeaderText = "湿度 (%)";
            this.ColHumidity.MinimumWidth = 8;
            this.ColHumidity.Name = "ColHumidity";
            // 
            // colActual
            // 
            this.colActual.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colActual.FillWeight = 18.3322F;
            this.colActual.HeaderText = "实际压力";
            this.colActual.MinimumWidth = 8;
            this.colActual.Name = "colActual";
            // 
            // colMeasured
            // 
            this.colMeasured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeasured.FillWeight = 18.3322F;
            this.colMeasured.HeaderText = "测量压力";
            this.colMeasured.MinimumWidth = 8;
            this.colMeasured.Name = "colMeasured";
            this.colMeasured.ReadOnly = true;
            // 
            // colDisplay
            // 
            this.colDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDisplay.FillWeight = 18.3322F;
            this.colDisplay.HeaderText = "指示压力";
            this.colDisplay.MinimumWidth = 8;
            this.colDisplay.Name = "colDisplay";
            // 
            // ColError
            // 
            this.ColError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColError.FillWeight = 18.33F;
            this.ColError.HeaderText = "误差";
            this.ColError.MinimumWidth = 8;
            this.ColError.Name = "ColError";
            this.ColError.ReadOnly = true;
            // 
            // colVerdict
            // 
            this.colVerdict.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVerdict.FillWeight = 18.3322F;
            this.colVerdict.HeaderText = "判断";
            this.colVerdict.MinimumWidth = 8;
            this.colVerdict.Name = "colVerdict";
            this.colVerdict.ReadOnly = true;
            // 
            // TestSettingViewer_YY_9706_230_2_30_201_12_1_102
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(563, 220);
            this.Name = "TestSettingViewer_YY_9706_230_2_30_201_12_1_102";
            this.Size = new System.Drawing.Size(563, 220);
            this.Load += new System.EventHandler(this.onLoad);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion


        private IContainer components = null;
        /// <summary>
        /// The custom grid whose EndEditCell and RemoveCell events the constructor subscribes to.
        /// </summary>
        private DynamicDataGridView dataGridView;
        private Panel panel1;
        private Label labelTimeUnit;
        private Label labelMeasureTime;
        private SelectableNumericUpDown numMeasureTime;
        private RadioButton radioBtnOther;
        private RadioButton radioBtnNeonatal;
        private DataGridViewCheckBoxColumn colEnable;
        private DataGridViewTextBoxColumn ColTemperature;
        private DataGridViewTextBoxColumn ColHumidity;
        private DataGridViewTextBoxColumn colActual;
        private DataGridViewTextBoxColumn colMeasured;
        private DataGridViewTextBoxColumn colDisplay;
        private DataGridViewTextBoxColumn ColError;
        private DataGridViewTextBoxColumn colVerdict;
    }
}
