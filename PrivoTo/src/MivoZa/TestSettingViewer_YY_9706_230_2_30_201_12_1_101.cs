/*
 * Edits two tables of blood pressure test rows in one grid, one table per radio button, and writes
 * them to or reads them from XML. The tables list holds each table's rows as object arrays, but
 * the grid only ever shows the table the radio buttons select; SaveValuesTable and LoadValuesTable
 * copy rows between the grid and a list. currentIndex is the selected table, and
 * previousTableIndex is the table whose rows the grid still holds. EndEdit saves into
 * previousTableIndex and sets it equal to currentIndex, so on a switch it must run before
 * LoadValuesTable. Cell input is checked by the validating handler and by
 * Utils.CheckAssistantBloodPressure, and the display result column is derived from the two
 * indicated-pressure columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using PelbeNor;
using System.Linq;
using PrivoTo;

namespace MivoZa
{
    public partial class TestSettingViewer_YY_9706_230_2_30_201_12_1_101 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Column index of the read-only marker column; EnableButton and the validating handler
        /// both skip it.
        /// </summary>
        private static int ROW_ENABLE = 0;
        /// <summary>
        /// Columns for indicated systolic and diastolic pressure; a change in either one rederives
        /// the display result in column 8.
        /// </summary>
        private static int DISPLAY_SYS = 6, DISPLAY_DIAS = 7;
        /// <summary>
        /// Combo box columns; SaveValuesTable stores their values as strings, and the validating
        /// handler does not check them.
        /// </summary>
        private static int RESULT_DISPLAY = 8, RESULT_ALARM = 9;
        /// <summary>
        /// Each stored row is an object[DATA_END]. Grid columns DATA_BEGIN to DATA_END-1 (1 to 9)
        /// go to slots 0 to 8, so column k lives at slot k-1. In the shown code, only
        /// LoadTestResult writes slot 9.
        /// </summary>
        private static int TABLE_COUNT = 2,DATA_BEGIN = 1, DATA_END = 10;
        /// <summary>
        /// Default pulse volume per table, indexed by UtilConfig.AssistantAdult or AssistantNenotal
        /// and written into column 3 of each new row.
        /// </summary>
        private static double[] PULSE_VOLUME =
        {
            0.6, 1.1
        };

        /// <summary>
        /// Same strings and order as the ColDisplay combo items; index 1 means no display, and the
        /// value-changed handler relies on this order.
        /// </summary>
        private static string[] DISPLAY_ITEM =
        {
            "显示", "无显示"
        };


        /// <summary>
        /// Written into columns 4 and 5 of grid row 0 at construction and of the row onRowsAdded
        /// reports.
        /// </summary>
        private static double envelopeSysDefault = 0;
        private static double envelopeDiasDefault = 0;
        
        /// <summary>
        /// Created once in the constructor and returned by BloodPressureCallback.
        /// </summary>
        private BPTestCallback bloodPressureCb;

        private int currentIndex;
        /// <summary>
        /// Differs from currentIndex only between a radio click and the EndEdit that saves the old
        /// rows.
        /// </summary>
        private int previousTableIndex;
        private List<List<object[]>> tables = new List<List<object[]>>();

        /// <summary>
        /// Holds Neonatal first, then Other; ClearAll indexes this list with currentIndex.
        /// </summary>
        private List<RadioButton> radioButtons = new List<RadioButton>();

        /// <summary>
        /// Lets EnableButton post itself back onto the UI thread through BeginInvoke.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);
        public event EventHandler TestCompleted;
        public event EventHandler TableChange;


        public TestSettingViewer_YY_9706_230_2_30_201_12_1_101()
        {
            InitializeComponent();

            bloodPressureCb = new BPTestCallback(this.BPTestHandler);

            // With sorting off, grid row order always matches slot order in the stored tables.
            foreach (DataGridViewColumn c in dataGridView.Columns)
            {
                c.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // The tags carry each button's table index, which ClearAll reads back.
            radioBtnOther.Tag = UtilConfig.AssistantAdult;
            radioBtnNeonatal.Tag = UtilConfig.AssistantNenotal;
            radioButtons.Add(radioBtnNeonatal);
            radioButtons.Add(radioBtnOther);

            // Always true here, since tables starts empty; each table gets one empty row to match
            // the grid's single starting row.
            if (tables.Count == 0)
            {
                tables.Add(new List<object[]>());
                tables.Add(new List<object[]>());
                tables[0].Add(new object[DATA_END]);
                tables[1].Add(new object[DATA_END]);

            }
            
            // Relies on the grid already holding a row 0 after InitializeComponent.
            dataGridView[4, 0].Value = envelopeSysDefault;
            dataGridView[5, 0].Value = envelopeDiasDefault;
            dataGridView[0, 0].ReadOnly = true;
            // The row is saved with the adult pulse volume into the adult table, then overwritten
            // with the neonatal value and saved again. The grid therefore ends up matching the
            // Neonatal button, which starts checked.
            dataGridView[3, 0].Value = PULSE_VOLUME[UtilConfig.AssistantAdult];
            SaveValuesTable(tables[UtilConfig.AssistantAdult]);

            dataGridView[3, 0].Value = PULSE_VOLUME[UtilConfig.AssistantNenotal];
            SaveValuesTable(tables[UtilConfig.AssistantNenotal]);




            // Hooked last, so the setup writes above do not trigger the range check and save in
            // onEndEditCell.
            dataGridView.EndEditCell += this.onEndEditCell;
            dataGridView.RemoveCell += onRemoveCell;
        }

        public BPTestCallback BloodPressureCallback
        {
            get { return bloodPressureCb; }
        }

      
        /// <summary>
        /// Every state other than Neonatal checked counts as adult.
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
        }

        public int CurrentRow
        {
            get
            {
                return dataGridView.CurrentCell.RowIndex;
            }

            set
            {
                // Moves the current cell to column 0 of the given row; an index outside Rows
                // throws.
                dataGridView.CurrentCell = dataGridView.Rows[value].Cells[0];
            }
        }

        #region ITestViewer成员

        /// <summary>
        /// Reads column 1 of the current row. A null cell yields an empty string, so after
        /// LoadTestResult the text returned is the string stored in the XML.
        /// </summary>
        public string Systolic
        {
            get
            {
                object obj =  dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[1].Value;
                if (obj == null)
                {
                    return "";
                }
                return obj.ToString();

            }
        }

        public string Diastolic
        {
            get
            {
                object obj = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[2].Value;
                if (obj == null)
                {
                    return "";
                }
                return obj.ToString();
            }
        }

        /// <summary>
        /// Column 4 holds envelopeSysDefault unless it has been edited or loaded.
        /// </summary>
        public string EnvelopeSys
        {
            get
            {
                object obj = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[4].Value;
                if (obj == null)
                {
                    return "";
                }
                return obj.ToString();
            }
        }

        public string EnvelopeDia
        {
            get
            {
                object obj = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[5].Value;
                if (obj == null)
                {
                    return "";
                }
                return obj.ToString();
            }
        }



        /// <summary>
        /// Column 3, which onRowsAdded seeds from PULSE_VOLUME according to the checked radio
        /// button.
        /// </summary>
        public string PulseVolume
        {
            get
            {
                object obj = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[3].Value;
                if (obj == null)
                {
                    return "";
                }
                return obj.ToString();
            }
        }

        /// <summary>
        /// When not running, clears the marker on every row; when running, marks only the current
        /// row with an asterisk.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if (!running)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells["colIndicate"].Value = "";
                }
                return;
            }

            dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells["colIndicate"].Value = "*";
        }

        /// <summary>
        /// When called off the UI thread, the call is posted asynchronously and returns before the
        /// controls change.
        /// </summary>
        public void EnableButton(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableButton), new object[] { enable });
                return;
            }
            numSystolicMax.Enabled = enable;
            numSystolicMin.Enabled = enable;
            numDiastolicMax.Enabled = enable;
            numDiastolicMin.Enabled = enable;
            radioBtnOther.Enabled = enable;
            radioBtnNeonatal.Enabled = enable;
            labelSysRange.Enabled = enable;
            labelDIasRange.Enabled = enable;

            // Only columns 1 to 5 toggle read-only. Column 0 stays read-only, and columns 6 to 9
            // stay editable in both states.
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                for (int j = 0; j < dataGridView.ColumnCount; j++)
                {
                    if (j == ROW_ENABLE || j > 5)
                        continue;
                    dataGridView.Rows[i].Cells[j].ReadOnly = !enable;
                }
            }
        }

        /// <summary>
        /// Expects a current row. The blanked result cells are saved into the current table so they
        /// persist across table switches.
        /// </summary>
        public void ClearResult()
        {
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells[RESULT_DISPLAY].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells[RESULT_ALARM].Value = "";
            SaveValuesTable(tables[currentIndex]);
        }

        public string DisplayResult
        {
            get
            {
                object obj = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[RESULT_DISPLAY].Value;
                if (obj == null)
                {
                    return "";
                }
                return obj.ToString();
            }
        }
        public string AlarmPressure
        {
            get
            {
                object obj = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[RESULT_ALARM].Value;
                if (obj == null)
                {
                    return "";
                }
                return obj.ToString();
            }
        }

        /// <summary>
        /// Detaches saving on cell removal for the duration of a test. Each StopTest adds one more
        /// subscription, so calls must alternate starting with StartTest, or EndEdit runs more than
        /// once per removal.
        /// </summary>
        public void StartTest()
        {
            dataGridView.RemoveCell -= onRemoveCell;
        }

        public void StopTest()
        {
            dataGridView.RemoveCell += onRemoveCell;
        }

        /// <summary>
        /// Builds the controller's test node, with a TestResult child holding the range settings,
        /// the column headers, the radio states and one Results node per non-empty table. The
        /// playZoneSave argument is not read.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot,
            bool playZoneSave = false)
        {
            XmlElement xmlTestNode = controller.CreateTestResultNode(xmlDoc);

            XmlElement xmlResultNode = xmlDoc.CreateElement("TestResult");
            xmlTestNode.AppendChild(xmlResultNode);

            Dictionary<string, string> settings = new Dictionary<string, string>
            {
                {"SystolicMin", numSystolicMin.Value.ToString()},
                {"SystolicMax",numSystolicMax.Value.ToString()},
                {"DiastolicMin", numDiastolicMin.Value.ToString()},
                {"DiastolicMax", numDiastolicMax.Value.ToString()}
            };

            xmlResultNode.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            // 添加列
            XmlElement colsNode = xmlDoc.CreateElement("Columns");
            // Starts at 1 to leave out the marker column, which gives 9 Column entries, one per
            // saved slot.
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement colNode = xmlDoc.CreateElement("Column");
                colNode.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                colsNode.AppendChild(colNode);
            }
            xmlResultNode.AppendChild(colsNode);


            Dictionary<string, string> settings1 = new Dictionary<string, string>
            {
                {"Neonatal",radioBtnNeonatal.Checked.ToString() },
                {"Other",radioBtnOther.Checked.ToString() }
            };

            xmlResultNode.AppendChild(controller.CreateSettingsNode(xmlDoc, settings1));

            // Table i is written under the i-th key of settings1 (Neonatal, then Other), and
            // LoadTestResult reads the tables back using the same key order.
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                XmlElement resultsNode = xmlDoc.CreateElement("Results");
                resultsNode.SetAttribute("name", settings1.ElementAt(i).Key);


                // A table with no rows gets no Results node.
                if (tables[i].Count != 0)
                {
                    for (int j = 0; j < tables[i].Count; j++)
                    {
                        XmlElement resultNode = xmlDoc.CreateElement("Result");

                        // If all 10 slots of a row are null, count drops to 9 and attributes
                        // index0 to index8 are written. Otherwise index0 to index9 are written,
                        // and slot 9 normally gives an empty value.
                        int count = DATA_END;
                        int null_count = 0;
                        for (int k = 0; k < DATA_END; k++)
                        {
                            if (tables[i][j][k] == null)
                            {
                                null_count++;
                            }

                        }
                        if (null_count == count)
                        {
                            count--;
                        }

                        for (int k = 0; k < count; k++)
                        {
                            if (tables[i][j] == null)
                            {
                                resultNode.SetAttribute("index" + k, "");
                                continue;
                            }
                            // Null slots become empty strings, so a reloaded row holds empty text
                            // where the saved row held null.
                            resultNode.SetAttribute("index" + k, tables[i][j][k] == null ? "" : tables[i][j][k].ToString());
                        }

                        resultsNode.AppendChild(resultNode);
                    }
                    xmlResultNode.AppendChild(resultsNode);

                }

            }


            // The node is attached only once fully built; every path returns true.
            xmlRoot.AppendChild(xmlTestNode);

            return true;
        }

        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode node;
            // Each setting is applied only if its node exists and parses. A parse failure, or a
            // value outside the controls' 30 to 400 range, which makes the Value setter throw, is
            // swallowed and leaves the previous value.
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"SystolicMin\"]");
            if (node != null)
            {
                try
                {
                    numSystolicMin.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception)
                {
                }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"SystolicMax\"]");
            if (node != null)
            {
                try
                {
                    numSystolicMax.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception)
                {
                }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"DiastolicMin\"]");
            if (node != null)
            {
                try
                {
                    numDiastolicMin.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception)
                {
                }
            }


            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"DiastolicMax\"]");
            if (node != null)
            {
                try
                {
                    numDiastolicMax.Value = decimal.Parse(node.InnerText);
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

            // Checking a radio button unchecks the other one in the panel. Other is applied last,
            // so if both were saved as true, Other wins. Setting Checked in code raises no Click,
            // so the table switch handler does not run.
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
            // Rebuilt from the radio states just loaded, so it decides which table is shown in the
            // grid.
            Dictionary<string, string> settings1 = new Dictionary<string, string>
            {
                {"Neonatal",radioBtnNeonatal.Checked.ToString() },
                {"Other",radioBtnOther.Checked.ToString() }
            };


            dataGridView.Rows.Clear();
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                string xpath = string.Format("./TestResult/Results[@name=\"{0}\"]/Result", settings1.ElementAt(i).Key);
                XmlNodeList results = xmlRoot.SelectNodes(xpath);
                if (results == null)
                {
                    // Returning here skips any later table.
                    return true;
                }
                int j = 0;
                foreach (XmlElement resultNode in results)
                {
                    // Existing row arrays are reused; a new one is appended only when the file has
                    // more rows.
                    if (tables[i].Count <= j)
                    {
                        tables[i].Add(new object[DATA_END]);
                    }
                    for (int k = 0; k < DATA_END; k++)
                    {
                        // All 10 slots receive strings; GetAttribute returns an empty string for a
                        // missing attribute, so numbers come back as text.
                        tables[i][j][k] = resultNode.GetAttribute("index" + k);
                    }
                    j++;
                }
                // Removes old rows beyond those in the file. When the file has no rows for this
                // table (j is 0), the old rows are kept.
                if (j > 0 && tables[i].Count > j)
                {
                    tables[i].RemoveRange(j, tables[i].Count - j);
                }

                // Only the checked table is put in the grid; setting both indices to i leaves no
                // switch pending.
                if (bool.Parse(settings1.ElementAt(i).Value))
                {
                    LoadValuesTable(tables[i]);
                    currentIndex = previousTableIndex = i;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Checks each button in turn, without a Click, so currentIndex is unchanged. For each one
        /// it cuts the grid down to a single blanked row carrying that button's pulse volume and
        /// saves it into the table named by the button's tag. Afterwards it restores the pulse
        /// volume and button for the table that was current.
        /// </summary>
        public void ClearAll()
        {
            dataGridView.CancelEdit();

            int cur = currentIndex;
            foreach (RadioButton bt in radioButtons)
            {
                bt.Checked = true;

                // Counts down from Rows.Count-2, so the last row survives and removals do not
                // shift the rows still to go; for 4 rows it removes 2, 1, then 0.
                for (int i = dataGridView.Rows.Count - 2; i >= 0; --i)
                {
                    dataGridView.Rows.RemoveAt(i);
                }

                dataGridView.Rows[0].Cells["ColSystolic"].Value = "";
                dataGridView.Rows[0].Cells["ColDiastolic"].Value = "";

                dataGridView.Rows[0].Cells[DISPLAY_SYS].Value = "";
                dataGridView.Rows[0].Cells[DISPLAY_DIAS].Value = "";
                dataGridView.Rows[0].Cells[RESULT_DISPLAY].Value = "";
                dataGridView.Rows[0].Cells[RESULT_ALARM].Value = "";

                dataGridView.Rows[0].Cells["ColPulseVolume"].Value = PULSE_VOLUME[(int)bt.Tag];

                SaveValuesTable(tables[(int)bt.Tag]);
            }

            dataGridView.Rows[0].Cells["ColPulseVolume"].Value = PULSE_VOLUME[cur];
            radioButtons[cur].Checked = true;
        }

        #region 自定义方法

        /// <summary>
        /// Resizes the list to match the grid before copying. With 3 grid rows and 5 list rows, the
        /// last two list rows are removed; with 3 grid rows and 1 list row, two empty arrays are
        /// added. Column k is copied to slot k-1, so the pulse volume in column 3 lands in slot 2.
        /// </summary>
        private void SaveValuesTable(List<object[]> values)
        {
            while (values.Count != dataGridView.RowCount)
            {
                if (values.Count < dataGridView.RowCount)
                {
                    values.Add(new object[DATA_END]);

                }
                else
                {
                    values.RemoveAt(values.Count - 1);
                }
            }

            int j = 0;
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                j = 0;
                for (int k = DATA_BEGIN; k < DATA_END; j++, k++)
                {
                    object obj = dataGridView.Rows[i].Cells[k].Value;

                    if (obj != null && (k == RESULT_DISPLAY || k == RESULT_ALARM))
                    {
                        values[i][j] = obj.ToString();
                    }

                    else
                    {
                        values[i][j] = obj;
                    }
                }
            }

        }

        private void LoadValuesTable(List<object[]> values)
        {
            // EndEditCell is detached so that clearing the grid is not saved back into a table. An
            // empty list leaves the grid cleared.
            dataGridView.EndEditCell -= this.onEndEditCell;
            dataGridView.Rows.Clear();
            dataGridView.EndEditCell += this.onEndEditCell;
            if (values.Count == 0)
            {
                return;
            }

            dataGridView.EndEditCell -= this.onEndEditCell;
            // This loop only adds rows, so it relies on the cleared grid holding no more rows than
            // values. Each added row gets onRowsAdded defaults, which the copy below then
            // overwrites in columns 1 to 9.
            while (dataGridView.RowCount != values.Count)
            {
                dataGridView.Rows.Add();
            }
            dataGridView.EndEditCell += this.onEndEditCell;

            int j = 0;
            for (int i = 0; i < values.Count; i++)
            {
                j = 0;
                for (int k = DATA_BEGIN; k < DATA_END; k++)
                {
                    dataGridView.Rows[i].Cells[k].Value = values[i][j];
                    j++;
                }
            }

            // Leaves column 1 of row 0 current and row 0 selected.
            dataGridView.CurrentCell = dataGridView[1, 0];
            dataGridView.Rows[0].Selected = true;
        }

        private void EndEdit()
        {
            if (previousTableIndex != currentIndex)
            {
                // A half-typed value is trimmed and committed first, so it lands in the table
                // being left.
                if (dataGridView.IsCurrentCellDirty)
                {
                    // 数据规格化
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
                // At this point the grid still holds the old table's rows. Saving them into
                // previousTableIndex and updating it keeps LoadValuesTable from discarding them.
                SaveValuesTable(tables[previousTableIndex]);
                previousTableIndex = currentIndex;
                return;
            }
            // With no switch pending, this simply saves the grid into the current table.
            SaveValuesTable(tables[currentIndex]);
        }

        /// <summary>
        /// Gives false with value 0 for null or non-numeric input; parsing uses the current
        /// culture.
        /// </summary>
        private bool DoubleParse(object obj, out double value)
        {
            value = 0;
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
        #endregion

        #region 事件处理
        private void onLoad(object sender, EventArgs e)
        {
        }

        private void BPTestHandler(BPAStatus status,
            double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
        }

        // 当指示 收缩压 或 舒张压 变化时，触发相应的判定
        private void onDataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is the header, which is excluded. Both indicated cells empty gives
            // DISPLAY_ITEM[1]; either one filled gives DISPLAY_ITEM[0]. For example, systolic
            // empty with diastolic 80 yields DISPLAY_ITEM[0].
            if ((e.ColumnIndex == DISPLAY_SYS && e.RowIndex >= 0) ||
                (e.ColumnIndex == DISPLAY_DIAS && e.RowIndex >= 0))
            {
                if (dataGridView.Rows[e.RowIndex].Cells[DISPLAY_SYS].Value == null || dataGridView.Rows[e.RowIndex].Cells[DISPLAY_SYS].Value.ToString() == "")
                {
                    if (dataGridView.Rows[e.RowIndex].Cells[DISPLAY_DIAS].Value == null || dataGridView.Rows[e.RowIndex].Cells[DISPLAY_DIAS].Value.ToString() == "")
                    {
                        dataGridView.Rows[e.RowIndex].Cells[RESULT_DISPLAY].Value = DISPLAY_ITEM[1];
                    }
                    else
                    {
                        dataGridView.Rows[e.RowIndex].Cells[RESULT_DISPLAY].Value = DISPLAY_ITEM[0];
                    }
                }
                else
                {
                    dataGridView.Rows[e.RowIndex].Cells[RESULT_DISPLAY].Value = DISPLAY_ITEM[0];
                }
            }

            // 当修改为 无显示 时，清空当前行的指示值
            if (e.ColumnIndex == RESULT_DISPLAY && e.RowIndex >= 0 &&
                    Convert.ToString(dataGridView.Rows[e.RowIndex].Cells[RESULT_DISPLAY].Value) == DISPLAY_ITEM[1])
            {
                // Choosing DISPLAY_ITEM[1] blanks both indicated pressures. Convert.ToString turns
                // a null cell into an empty string, which never matches.
                dataGridView.Rows[e.RowIndex].Cells[DISPLAY_SYS].Value = "";
                dataGridView.Rows[e.RowIndex].Cells[DISPLAY_DIAS].Value = "";
            }
        }

        private void onDataGridViewCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // 不检查 显示或无显示、警报或无警报     
            if (e.ColumnIndex >= RESULT_DISPLAY)
                return;
            // 允许不填写任何值

            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
                return;

            // 首列固定可用
            if (e.ColumnIndex == ROW_ENABLE)
                return;

            // Columns 1, 2, 4 and 5 need an integer, while columns 3, 6 and 7 accept any number.
            // For example, 0.6 passes in column 3, but 120.5 cancels in column 1 and keeps the
            // user in the cell.
            int value;

            if (e.ColumnIndex != 3 && e.ColumnIndex != DISPLAY_SYS
                    && e.ColumnIndex != DISPLAY_DIAS && !int.TryParse(e.FormattedValue.ToString(), out value))
            {
                e.Cancel = true;
            }
            double v;
            if (!double.TryParse(e.FormattedValue.ToString(), out v))
            {
                e.Cancel = true;
            }
        }

        private void onDataGridViewCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        /// <summary>
        /// Saves through EndEdit whenever the grid raises RemoveCell, except between StartTest and
        /// StopTest.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            EndEdit();
        }
        // 手动修改单元格内容的及时保存
        private void onEndEditCell(object sender, EventArgs e)
        {
            double v = 0;
            // Re-checks columns 1 to 5 of the current row after an edit. Cells that fail to parse
            // count as 0.
            int currentColumn = dataGridView.GetCurrentColumnIndex();
            int currentRow = dataGridView.GetCurrentRowIndex();
            if (currentColumn >= 1 && currentColumn <= 5)
            {
                int isadult = 1;
                double systoMin = 0, diastoMin = 0;
                double pulseV = 0, envelopeSys = 0, envelopeDia = 0;
                DoubleParse(dataGridView.Rows[currentRow].Cells[1].Value, out systoMin);
                DoubleParse(dataGridView.Rows[currentRow].Cells[2].Value, out diastoMin);
                DoubleParse(dataGridView.Rows[currentRow].Cells[3].Value, out pulseV);
                DoubleParse(dataGridView.Rows[currentRow].Cells[4].Value, out envelopeSys);
                DoubleParse(dataGridView.Rows[currentRow].Cells[5].Value, out envelopeDia);


                // A zero or empty systolic or diastolic value is passed to the range check as -1.
                systoMin = systoMin == 0 ? -1 : systoMin;
                diastoMin = diastoMin == 0 ? -1 : diastoMin;

                // isadult is fixed at 1, so this branch runs for every column from 1 to 5.
                if (isadult != 0 || dataGridView.GetCurrentColumnIndex() == 3)
                {
                    if (dataGridView.CurrentCell.Value != null &&
                        double.TryParse(dataGridView.CurrentCell.Value.ToString(), out v))
                    {
                        // The range check runs only on a numeric current value, and its first
                        // argument is the column index. On failure, the cell is blanked with the
                        // handler detached so the write does not re-enter this method.
                        if (!Utils.CheckAssistantBloodPressure(dataGridView.GetCurrentColumnIndex(),
                                0, systoMin, diastoMin, pulseV,envelopeSys,envelopeDia))
                        {
                            dataGridView.EndEditCell -= this.onEndEditCell;
                            dataGridView.CurrentCell.Value = "";
                            dataGridView.EndEditCell += this.onEndEditCell;
                            MessageBox.Show("Out of range");
                        }
                    }
                }
            }
            // Saves into the current table, then EndEdit either saves again or, if a switch is
            // pending, saves into the previous table.
            SaveValuesTable(tables[currentIndex]);
            EndEdit();
        }

      

        /// <summary>
        /// Only the row at e.RowIndex gets defaults; its pulse volume follows whichever radio
        /// button is checked when it is added.
        /// </summary>
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridView[0, e.RowIndex].ReadOnly = true;
            dataGridView[4, e.RowIndex].Value = envelopeSysDefault;
            dataGridView[5, e.RowIndex].Value = envelopeDiasDefault;

            if (radioBtnOther.Checked)
            {
                dataGridView[3, e.RowIndex].Value = PULSE_VOLUME[UtilConfig.AssistantAdult];
            }
            else
            {
                dataGridView[3, e.RowIndex].Value = PULSE_VOLUME[UtilConfig.AssistantNenotal];
            }
        }

        private void onCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Combo box choices commit at once, so the value-changed logic and the save run when
            // the user picks, not when the cell is left.
            if (dataGridView.GetCurrentColumnIndex() == RESULT_ALARM || dataGridView.GetCurrentColumnIndex() == RESULT_DISPLAY)
            {
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                EndEdit();
            }
        }

        /// <summary>
        /// Wired to Click, so Checked changes made in code do not switch tables. Other maps to the
        /// AssistantAdult table, and anything else to AssistantNenotal.
        /// </summary>
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            if (radioBtnOther.Checked)
            {
                currentIndex = UtilConfig.AssistantAdult;

            }
            else
            {
                currentIndex = UtilConfig.AssistantNenotal;

            }

            // Clicking the already-selected button does nothing. On a switch, EndEdit must save
            // the grid into the old table before LoadValuesTable replaces it. EndEditCell stays
            // detached so that edits committed during the switch are not saved into the newly
            // selected table.
            if (previousTableIndex != currentIndex)
            {
                dataGridView.EndEditCell -= this.onEndEditCell;
                EndEdit();
                dataGridView.SetCurrentCell(0, 1);
                LoadValuesTable(tables[currentIndex]);
                dataGridView.SetCurrentCell(0, 1);
                dataGridView.EndEditCell += this.onEndEditCell;
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        #endregion 


    }

}
