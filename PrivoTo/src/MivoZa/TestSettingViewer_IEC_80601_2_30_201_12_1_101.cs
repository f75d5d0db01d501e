/*
 * Provides a WinForms control for editing a blood-pressure test setting: systolic and diastolic
 * limits, a Neonatal/Other choice, and a grid of rows. Each row holds target pressures, pulse
 * volume, two shifts, indicated readings, and the expected display and alarm results. Each radio
 * choice owns its own row list in tables, and the grid shows only the list picked by currentIndex.
 * Every edit, row removal or combo choice copies the grid back through SaveValuesTable. A radio
 * switch first saves the grid into previousTableIndex's list and then loads the new list with
 * LoadValuesTable. SaveTestResult and LoadTestResult turn the limits, the radio state and both row
 * lists into XML and back, while test code reads the current row through the string properties and
 * brackets a run with StartTest and StopTest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
    public class TestSettingViewer_IEC_80601_2_30_201_12_1_101 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Grid column indices: 0 row marker, 1 systolic, 2 diastolic, 3 pulse volume, 4 and 5
        /// shifts, 6 and 7 indicated readings, 8 display result, 9 alarm result. They follow the
        /// column order given in InitializeComponent.
        /// </summary>
        static int ROW_ENABLE = 0;
        static int DISPLAY_SYS = 6;
        static int DISPLAY_DIAS = 7;
        static int RESULT_DISPLAY = 8;
        static int RESULT_ALARM = 9;
        /// <summary>
        /// Values 1 to 5 equal the grid columns of the setup inputs, so onEndEditCell compares a
        /// column index against this range directly.
        /// </summary>
        enum TARGET_COLUMN_INDEX { SYSTOLIC = 1, DIASTOLIC, PULSE_VOLUME, ENVELOPE_SYS, ENVELOPE_DIAS }

        //資料庫分兩表格，每表格（有幾列数据）
        static int TABLE_COUNT = 2;
        /// <summary>
        /// Slot j of a stored row holds grid column j + DATA_BEGIN, so column 0, the row marker, is
        /// never stored.
        /// </summary>
        static int DATA_BEGIN = 1;
        //不包含第一個勾選的Data
        static int DATA_END = 10;

        /// <summary>
        /// Default pulse volume per radio choice, indexed by the int value of the UtilConfig
        /// constant kept in each radio button's Tag.
        /// </summary>
        static double[] PULSE_VOLUME = new double[] { 0.6, 1.1 };
        /// <summary>
        /// Texts written to the display-result column; they match the items of the ColDisplay combo
        /// box.
        /// </summary>
        static string[] DISPLAY_ITEM = new string[] { "Display", "No Display" };

        /// <summary>
        /// Index into tables of the list the grid currently shows. previousTableIndex lags behind
        /// it until EndEdit has saved the grid into the old list.
        /// </summary>
        private int currentIndex = 0;
        private int previousTableIndex = 0;

        /// <summary>
        /// Static, so shared by every instance; each new row gets these as its shift values.
        /// </summary>
        private static double envelopeSysDefault = 0;
        private static double envelopeDiasDefault = 0;

        public EventHandler TestCompleted;
        public EventHandler TableChange;

        //全局血压回调函数
        PelbeNor.BPTestCallback bloodPressureCb;
        /// <summary>
        /// Returns the delegate created in the constructor, the same instance on every call.
        /// </summary>
        public PelbeNor.BPTestCallback BloodPressureCallback
        {
            get { return bloodPressureCb; }
        }


        //   成人：true/初生婴幼儿：false
        public bool IsAdult
        {
            // True whenever the neonatal choice is not checked.
            get { return (!radioBtnNeonatal.Checked); }
        }

        // 当前执行的行数，只有在执行测试时设置,
        public int CurrentRow
        {
            get { return dataGridView.CurrentCell.RowIndex; }
            // Making column 0 of the row current moves the selection there; value must be a valid
            // row index.
            set { dataGridView.CurrentCell = dataGridView.Rows[value].Cells[0]; }
        }

        public string Systolic
        {
            get
            {
                // Column 1 of the current row. An empty cell reads as an empty string; any other
                // value, including strings loaded from XML, comes back through ToString.
                object val = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[1].Value;
                if (val == null) return "";
                return val.ToString();
            }
        }

        public string Diastolic
        {
            get
            {
                object val = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[2].Value;
                if (val == null) return "";
                return val.ToString();
            }
        }

        public string EnvelopeSys
        {
            get
            {
                // Reads column 4, headed Systolic shift.
                object val = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[4].Value;
                if (val == null) return "";
                return val.ToString();
            }
        }

        public string EnvelopeDia
        {
            get
            {
                // Reads column 5, headed Diastolic shift.
                object val = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[5].Value;
                if (val == null) return "";
                return val.ToString();
            }
        }

        // 脉压
        public string PulseVolume
        {
            get
            {
                // Reads column 3, which each added row receives from PULSE_VOLUME.
                object val = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[3].Value;
                if (val == null) return "";
                return val.ToString();
            }
        }

        // 每行起任
        public void IndicateTest(bool running)
        {
            // Passing false clears the marker on every row; passing true only adds one to the
            // current row and leaves marks on other rows as they are.
            if (!running)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells["colIndicate"].Value = "";
                }
                return;
            }
            this.dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells["colIndicate"].Value = "*";
        }

        // InBP 测试中，控件禁用
        private delegate void UpdateUIEnable(bool enable);
        public void EnableButton(bool enable)
        {
            // Called off the UI thread, the call is queued with BeginInvoke and returns before the
            // controls change.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableButton), new object[] { enable });
                return;
            }
            this.numSystolicMax.Enabled = enable;
            this.numSystolicMin.Enabled = enable;
            this.numDiastolicMax.Enabled = enable;
            this.numDiastolicMin.Enabled = enable;

            this.radioBtnOther.Enabled = enable;
            this.radioBtnNeonatal.Enabled = enable;
            this.labelSysRange.Enabled = enable;
            this.labelDIasRange.Enabled = enable;

            for (int row = 0; row < this.dataGridView.RowCount; row++)
            {
                for (int column = 0; column < this.dataGridView.ColumnCount; column++)
                {
                    // Only columns 1 to 5, the setup inputs, are locked, so the indicated readings
                    // and result columns stay editable during a test. Example: with enable false,
                    // cell [row, 3] becomes read-only, [row, 8] does not.
                    if ((column != ROW_ENABLE) && (column <= 5))
                    {
                        this.dataGridView.Rows[row].Cells[column].ReadOnly = !enable;
                    }
                }
            }
        }

        public void ClearResult()
        {
            // Blanks both result cells of the selected row, then copies the whole grid into the
            // current choice's list so the cleared values survive a radio switch or a save.
            this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells[RESULT_DISPLAY].Value = "";
            this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells[RESULT_ALARM].Value = "";
            SaveValuesTable(tables[currentIndex]);
        }

        public string DisplayResult
        {
            get
            {
                object val = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[RESULT_DISPLAY].Value;
                if (val == null) return "";
                return val.ToString();
            }
        }

        public string AlarmPressure
        {
            get
            {
                object val = dataGridView.Rows[dataGridView.GetCurrentRowIndex()].Cells[RESULT_ALARM].Value;
                if (val == null) return "";
                return val.ToString();
            }
        }

        // 测试开始时，不再响应移除行
        public void StartTest()
        {
            // StartTest detaches and StopTest reattaches the handler attached in the constructor,
            // so the two are expected to alternate, starting with StartTest.
            dataGridView.RemoveCell -= onRemoveCell;
        }

        public void StopTest()
        {
            dataGridView.RemoveCell += onRemoveCell;
        }

        //保存当前测试协议的信息
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            // The controller builds the test node; it is attached to xmlRoot only at the end, once
            // all children are in place.
            XmlElement testNode = controller.CreateTestResultNode(xmlDoc);
            XmlElement result = xmlDoc.CreateElement("TestResult");
            testNode.AppendChild(result);

            // 保存血压上限，下限
            Dictionary<string, string> pressures = new Dictionary<string, string>{
                { "SystolicMin", numSystolicMin.Value.ToString() },
                { "SystolicMax", numSystolicMax.Value.ToString() },
                { "DiastolicMin", numDiastolicMin.Value.ToString() },
                { "DiastolicMax",numDiastolicMax .Value.ToString()}                
            };
            result.AppendChild(controller.CreateSettingsNode(xmlDoc, pressures));

            // 保存列的名称与位置
            XmlElement columns = xmlDoc.CreateElement("Columns");
            // Starts at 1 to leave out the header of the marker column.
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement columnNode = xmlDoc.CreateElement("Column");
                columnNode.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                columns.AppendChild(columnNode);
            }
            result.AppendChild(columns);

            //保存测试用成人和婴幼儿
            Dictionary<string, string> radioNames = new Dictionary<string, string> {
                { "Neonatal", radioBtnNeonatal.Checked.ToString()},
                { "Other", radioBtnOther.Checked.ToString()}
            };
            result.AppendChild(controller.CreateSettingsNode(xmlDoc, radioNames));

            // i is both the table index and the position in radioNames, so Neonatal is written
            // from tables[0] and Other from tables[1]. A list with no rows produces no Results
            // element.
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                XmlElement tableElement = xmlDoc.CreateElement("Results");
                tableElement.SetAttribute("name", radioNames.ElementAt(i).Key);
                if (tables[i].Count != 0)
                {
                    for (int j = 0; j < tables[i].Count; j++)
                    {
                        XmlElement xmlNode = xmlDoc.CreateElement("Result");
                        int end = DATA_END;
                        int count = 0;
                        // Counts null slots among all DATA_END slots of the row.
                        for (int k = 0; k < DATA_END; k++)
                        {
                            if (tables[i][j][k] == null)
                            {
                                count++;
                            }
                        }
                        // A row with every slot null, such as a freshly seeded one, writes index0
                        // to index8 as empty strings; any other row writes index0 to index9.
                        // SaveValuesTable fills only slots 0 to 8, so for grid-saved rows index9
                        // is empty.
                        if (count == end) end--;
                        for (int k = 0; k < end; k++)
                        {
                            if (tables[i][j] == null)
                            {
                                xmlNode.SetAttribute("index" + k.ToString(), "");
                            }
                            else
                            {
                                // Null slots become empty attribute values, so after a reload they
                                // come back as empty strings rather than null.
                                xmlNode.SetAttribute("index" + k.ToString(), tables[i][j][k] == null ? "" : tables[i][j][k].ToString());
                            }
                        }
                        tableElement.AppendChild(xmlNode);
                    }
                    result.AppendChild(tableElement);
                }
            }
            xmlRoot.AppendChild(testNode);
            return true;
        }

        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            // 加载血压值
            XmlNode sysMin = xmlRoot.SelectSingleNode(@"./TestResult/Settings/Setting[@name=""SystolicMin""]");
            // Each setting is optional, and a missing node leaves the control as it is. A value
            // that fails to parse or that the control rejects throws and is ignored, keeping the
            // previous value.
            if (sysMin != null)
            {
                try
                {
                    this.numSystolicMin.Value = decimal.Parse(sysMin.InnerText);
                }
                catch (Exception) { }
            }
            sysMin = xmlRoot.SelectSingleNode(@"./TestResult/Settings/Setting[@name=""SystolicMax""]");
            if (sysMin != null)
            {
                try
                {
                    this.numSystolicMax.Value = decimal.Parse(sysMin.InnerText);
                }
                catch (Exception) { }
            }
            sysMin = xmlRoot.SelectSingleNode(@"./TestResult/Settings/Setting[@name=""DiastolicMin""]");
            if (sysMin != null)
            {
                try
                {
                    this.numDiastolicMin.Value = decimal.Parse(sysMin.InnerText);
                }
                catch (Exception) { }
            }
            sysMin = xmlRoot.SelectSingleNode(@"./TestResult/Settings/Setting[@name=""DiastolicMax""]");
            if (sysMin != null)
            {
                try
                {
                    this.numDiastolicMax.Value = decimal.Parse(sysMin.InnerText);
                }
                catch (Exception) { }
            }
            //加载婴幼儿与成人
            sysMin = xmlRoot.SelectSingleNode(@"./TestResult/Settings/Setting[@name=""Neonatal""]");
            if (sysMin != null)
            {
                try
                {
                    // The two radio flags are read separately. onRadioBtnCheckedChange is wired to
                    // Click, so setting Checked here does not switch the grid; the loop below does
                    // that instead.
                    this.radioBtnNeonatal.Checked = bool.Parse(sysMin.InnerText);
                }
                catch (Exception) { }
            }
            sysMin = xmlRoot.SelectSingleNode(@"./TestResult/Settings/Setting[@name=""Other""]");
            if (sysMin != null)
            {
                try
                {
                    this.radioBtnOther.Checked = bool.Parse(sysMin.InnerText);
                }
                catch (Exception) { }
            }

            //加载成人婴幼儿设置
            Dictionary<string, string> radioNames = new Dictionary<string, string> {
                { "Neonatal", radioBtnNeonatal.Checked.ToString()},
                { "Other", radioBtnOther.Checked.ToString()}
            };
            //加载数据库
            this.dataGridView.Rows.Clear();
            //加载婴幼儿在前，成人在后
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                // Builds a path such as ./TestResult/Results[@name="Neonatal"]/Result for table i.
                string strTarget = string.Format(@"./TestResult/Results[@name=""{0}""]/Result", radioNames.ElementAt(i).Key);
                XmlNodeList results = xmlRoot.SelectNodes(strTarget);
                if (results == null) return true;
                int index = 0;
                foreach (XmlElement result in results)
                {
                    // Existing row arrays are reused and extra ones are added as needed.
                    // GetAttribute yields an empty string for a missing attribute, so every slot
                    // ends up a string.
                    if (tables[i].Count <= index) { tables[i].Add(new object[DATA_END]); }
                    for (int j = 0; j < DATA_END; ++j)
                    {
                        tables[i][index][j] = result.GetAttribute("index" + j.ToString());
                    }
                    ++index;
                }
                // Trims rows left over from earlier content: a list of 5 rows read against 3
                // results keeps 3. With no results, index stays 0 and the list keeps its old rows.
                if (index > 0 && tables[i].Count > index) { tables[i].RemoveRange(index, tables[i].Count - index); }
                // Only the table whose radio was checked in the file is shown. Both indices are
                // set to it, so the next EndEdit does not treat it as a switch.
                if (bool.Parse(radioNames.ElementAt(i).Value))
                {
                    LoadValuesTable(tables[i]);
                    this.currentIndex = this.previousTableIndex = i;
                }
            }
            return true;
        }

        public void ClearAll()
        {
            // Discards a pending cell edit so it is not saved into a list about to be cleared.
            this.dataGridView.CancelEdit();
            int index = currentIndex;
            // For each choice in turn: check it, cut the grid back to its last row, blank that row
            // and give it the choice's default pulse volume. That row is then saved as the
            // choice's only row. Radio state is set directly, so currentIndex is not changed by
            // this loop.
            foreach (RadioButton rb in radioButtons)
            {
                rb.Checked = true;                
                for (int j = this.dataGridView.Rows.Count - 2; j >= 0; j--)
                {
                    this.dataGridView.Rows.RemoveAt(j);
                }
                this.dataGridView.Rows[0].Cells["ColSystolic"].Value = "";
                this.dataGridView.Rows[0].Cells["ColDiastolic"].Value = "";
                this.dataGridView.Rows[0].Cells[DISPLAY_SYS].Value = "";
                this.dataGridView.Rows[0].Cells[DISPLAY_DIAS].Value = "";                
                this.dataGridView.Rows[0].Cells[RESULT_DISPLAY].Value = "";
                this.dataGridView.Rows[0].Cells[RESULT_ALARM].Value = "";
                this.dataGridView.Rows[0].Cells["ColPulseVolume"].Value = PULSE_VOLUME[(int)rb.Tag];
                SaveValuesTable(tables[(int)rb.Tag]);
            }
            // Restores the pulse volume of the choice that was current on entry and rechecks it;
            // the grid then shows that choice's cleared row.
            this.dataGridView.Rows[0].Cells["ColPulseVolume"].Value = PULSE_VOLUME[index];
            this.radioButtons[index].Checked = true;
        }

#region table
        /// <summary>
        /// One list of rows per radio choice, each row an object[DATA_END]. The constructor creates
        /// both lists with a single empty row.
        /// </summary>
        List<List<object[]>> tables = new List<List<object[]>>();

        private void SaveValuesTable(List<object[]> values)
        {
            // Resizes the list to the grid's row count by appending empty arrays or dropping the
            // last ones, so grid row i always maps to element i.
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
                for (int n = DATA_BEGIN; n < DATA_END; j++, n++)
                {
                    object o = dataGridView.Rows[i].Cells[n].Value;
                    // Result columns 8 and 9 are stored as strings; other cells are stored as the
                    // objects they hold.
                    if (o != null && (n == RESULT_DISPLAY || n == RESULT_ALARM))
                    {
                        values[i][j] = o.ToString();
                    }
                    else
                    {
                        values[i][j] = o;
                    }
                }
            }
        }
        private void LoadValuesTable(List<object[]> values)
        {
            // Detaching onEndEditCell around Clear and Add keeps its SaveValuesTable call from
            // copying a half-built grid over tables[currentIndex].
            this.dataGridView.EndEditCell -= onEndEditCell;
            this.dataGridView.Rows.Clear();
            this.dataGridView.EndEditCell += onEndEditCell;
            // An empty list leaves the grid cleared. Otherwise at least one row exists, which the
            // CurrentCell assignment at the end relies on.
            if (values.Count == 0) return;
            dataGridView.EndEditCell -= onEndEditCell;
            while (dataGridView.RowCount != values.Count)
            {
                // Each added row first gets defaults from onRowsAdded, which the copy loop then
                // overwrites.
                dataGridView.Rows.Add();
            }
            dataGridView.EndEditCell += onEndEditCell;
            int j = 0;
            for (int i = 0; i < values.Count; i++)
            {
                j = 0;
                for (int n = DATA_BEGIN; n < DATA_END; n++)
                {
                    dataGridView.Rows[i].Cells[n].Value = values[i][j];
                    j++;
                }
            }
            // Makes the systolic cell of the first row current and selects that row.
            dataGridView.CurrentCell = dataGridView[1, 0];
            this.dataGridView.Rows[0].Selected = true;
        }

        private void EndEdit()
        {
            // A switch is pending: commit the edited cell, trimming text values, then store the
            // grid into the old list before previousTableIndex catches up. onRadioBtnCheckedChange
            // calls this after changing currentIndex and before loading the new list. Reversing
            // that order would overwrite the new list with the old rows.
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
                this.SaveValuesTable(this.tables[previousTableIndex]);
                this.previousTableIndex = this.currentIndex;                
            }
            else
            {
                this.SaveValuesTable(tables[this.currentIndex]);
            }

        }
        #endregion

        //判断是否为双浮点数
        private bool DoubleParse(object obj, out double value)
        {
            // Leaves value at 0 for null or non-numeric input, which callers read as an empty
            // cell.
            value = 0;
            if (obj != null && double.TryParse(obj.ToString(), out value))
            {
                return true;
            }
            return false;
        }

        private void onLoad(object sender, EventArgs e)
        {
            
        }
        //血压自动测试时，当测试结果已经拿到调用这个函数
        //结构体为：BPAStatus，获取到的信息列表：峰值，开始启动时间，充气时间，放气时间
        private void BPTestHandler(PelbeNor.BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
        }//BPTestHandler

        List<RadioButton> radioButtons = new List<RadioButton>();

        public TestSettingViewer_IEC_80601_2_30_201_12_1_101()
        {
            InitializeComponent();
            // bloodPressureCb is what BloodPressureCallback hands out; its target BPTestHandler
            // has an empty body.
            bloodPressureCb = new PelbeNor.BPTestCallback(BPTestHandler);
            foreach (DataGridViewColumn column in this.dataGridView.Columns)
            {
                // Disabling sorting keeps the grid's row order equal to the list order that
                // SaveValuesTable and LoadValuesTable assume.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // Each radio's Tag is its table index and its PULSE_VOLUME index; radioButtons holds
            // Neonatal first, then Other.
            radioBtnOther.Tag = UtilConfig.AssistantAdult;
            radioBtnNeonatal.Tag = UtilConfig.AssistantNenotal;
            radioButtons.Add(radioBtnNeonatal);
            radioButtons.Add(radioBtnOther);

            // 第一次初始化
            if (tables.Count == 0)
            {
                // Seeds both lists with one empty row each.
                tables.Add(new List<object[]>());
                tables.Add(new List<object[]>());
                tables[0].Add(new object[DATA_END]);
                tables[1].Add(new object[DATA_END]);
            }
            // Gives the first grid row its shift defaults, then saves it twice with different
            // pulse volumes, so each list starts with a row carrying its own choice's pulse
            // volume. The two handlers are attached only afterwards, so these setup writes do not
            // reach them.
            dataGridView[4, 0].Value = envelopeSysDefault;
            dataGridView[5, 0].Value = envelopeDiasDefault;
            dataGridView[0, 0].ReadOnly = true;
            dataGridView[3, 0].Value = PULSE_VOLUME[(int)UtilConfig.AssistantAdult];
            SaveValuesTable(tables[(int)UtilConfig.AssistantAdult]);
            dataGridView[3, 0].Value = PULSE_VOLUME[(int)UtilConfig.AssistantNenotal];
            SaveValuesTable(tables[(int)UtilConfig.AssistantNenotal]);
            this.dataGridView.EndEditCell += onEndEditCell;
            this.dataGridView.RemoveCell += onRemoveCell;
        }

        // 显示值变化时，更新显示结果
        private void onDataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // When either indicated reading changes, the display result follows it: both empty
            // gives No Display, any value gives Display. Example: Indicated SYS 120 with Indicated
            // DIAS empty gives Display.
            if (e.ColumnIndex == DISPLAY_SYS && e.RowIndex >= 0 ||
                    e.ColumnIndex == DISPLAY_DIAS && e.RowIndex >= 0)
            {
                if ((dataGridView.Rows[e.RowIndex].Cells[DISPLAY_SYS].Value == null || dataGridView.Rows[e.RowIndex].Cells[DISPLAY_SYS].Value.ToString() == "") &&
                        (dataGridView.Rows[e.RowIndex].Cells[DISPLAY_DIAS].Value == null || dataGridView.Rows[e.RowIndex].Cells[DISPLAY_DIAS].Value.ToString() == ""))
                {
                    dataGridView.Rows[e.RowIndex].Cells[RESULT_DISPLAY].Value = DISPLAY_ITEM[1];
                }
                else {
                    dataGridView.Rows[e.RowIndex].Cells[RESULT_DISPLAY].Value = DISPLAY_ITEM[0];
                }
            }

            // Choosing No Display blanks both indicated readings; those writes come back through
            // the branch above.
            if (e.ColumnIndex == RESULT_DISPLAY && (e.RowIndex >= 0) && this.dataGridView.Rows[e.RowIndex].Cells[RESULT_DISPLAY].Value != null && this.dataGridView.Rows[e.RowIndex].Cells[RESULT_DISPLAY].Value.ToString() == DISPLAY_ITEM[1])
            {
                dataGridView.Rows[e.RowIndex].Cells[DISPLAY_SYS].Value = "";
                dataGridView.Rows[e.RowIndex].Cells[DISPLAY_DIAS].Value = "";
            }
        }

        private void onDataGridViewCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only columns below the result columns are checked. An empty entry is accepted so a
            // cell can be cleared, and column 0 is never checked.
            if (e.ColumnIndex < RESULT_DISPLAY)
            {
                if(e.FormattedValue.ToString()==""||e.FormattedValue.ToString()==null)
                    return;
                if (e.ColumnIndex == ROW_ENABLE) return;
                int v;
                // 仅允许输入数值,displayResult
                if (e.ColumnIndex != (int)TARGET_COLUMN_INDEX.PULSE_VOLUME && e.ColumnIndex != DISPLAY_SYS && e.ColumnIndex != DISPLAY_DIAS && !int.TryParse(e.FormattedValue.ToString(), out v))
                {
                    // Columns 1, 2, 4 and 5 need a whole number, while pulse volume and the
                    // indicated readings also accept decimals: 0.6 passes in column 3 but is
                    // rejected in column 1.
                    e.Cancel = true;
                }
                double vold;
                // Every checked column must also parse as a double.
                if (!double.TryParse(e.FormattedValue.ToString(), out vold))
                {
                    e.Cancel = true;
                }
            }
        }

        private void onDataGridViewCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        // 结束修改数值时
        private void onRemoveCell(object sender, EventArgs e)
        {
            // Removing a row stores the grid, completing any pending radio switch through EndEdit.
            EndEdit();
        }

        // 结束修改数值时
        private void onEndEditCell(object sender, EventArgs e)
        {
            // 检测编辑的数据是否超出血压限定范围
            double fValue = 0;

            int column = dataGridView.GetCurrentColumnIndex();
            int row = dataGridView.GetCurrentRowIndex();
            // Only edits in columns 1 to 5 are range-checked; edits in other columns are just
            // saved.
            if (column >= (int)TARGET_COLUMN_INDEX.SYSTOLIC && column <= (int)TARGET_COLUMN_INDEX.ENVELOPE_DIAS)
            {
                int checkbox = 1;
                double systolic = 0, diastolic = 0, pulseVolume = 0, es = 0, ed = 0;
                DoubleParse(dataGridView.Rows[row].Cells[(int)TARGET_COLUMN_INDEX.SYSTOLIC].Value, out systolic);
                DoubleParse(dataGridView.Rows[row].Cells[(int)TARGET_COLUMN_INDEX.DIASTOLIC].Value, out diastolic);
                DoubleParse(dataGridView.Rows[row].Cells[(int)TARGET_COLUMN_INDEX.PULSE_VOLUME].Value, out pulseVolume);
                DoubleParse(dataGridView.Rows[row].Cells[(int)TARGET_COLUMN_INDEX.ENVELOPE_SYS].Value, out es);
                DoubleParse(dataGridView.Rows[row].Cells[(int)TARGET_COLUMN_INDEX.ENVELOPE_DIAS].Value, out ed);
                // An empty or zero systolic or diastolic value is passed as -1. Example: systolic
                // blank and diastolic 80 gives -1 and 80.
                systolic = systolic == 0 ? -1 : systolic;
                diastolic = diastolic == 0 ? -1 : diastolic;
                if (checkbox != 0 || dataGridView.GetCurrentColumnIndex() == (int)TARGET_COLUMN_INDEX.PULSE_VOLUME)
                {
                    // The check runs only when the edited cell holds a number. If
                    // CheckAssistantBloodPressure rejects the row, the cell is blanked with this
                    // handler detached so the blanking does not re-enter it, and a message is
                    // shown.
                    if (double.TryParse(dataGridView.CurrentCell.Value.ToString(), out fValue))
                    {
                        if (!Utils.CheckAssistantBloodPressure(dataGridView.GetCurrentColumnIndex(), 0,
                                systolic, diastolic,
                                pulseVolume, es, ed))
                        {
                            dataGridView.EndEditCell -= onEndEditCell;
                            dataGridView.CurrentCell.Value = "";
                            dataGridView.EndEditCell += onEndEditCell;
                            MessageBox.Show("Out of range");
                        }
                    }
                }
            }
            // Saves into the current list, then runs EndEdit, which saves again or completes a
            // pending switch.
            SaveValuesTable(this.tables[currentIndex]);
            EndEdit();
        }        

        // 当添加新的行的时候
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // New rows get a read-only marker cell, the shift defaults and the pulse volume of the
            // checked choice.
            dataGridView[0, e.RowIndex].ReadOnly = true;
            dataGridView[4, e.RowIndex].Value = envelopeSysDefault;
            dataGridView[5, e.RowIndex].Value = envelopeDiasDefault;
            if (this.radioBtnOther.Checked)
            {
                dataGridView[3, e.RowIndex].Value = PULSE_VOLUME[(int)UtilConfig.AssistantAdult];
            }
            else
            {
                dataGridView[3, e.RowIndex].Value = PULSE_VOLUME[(int)UtilConfig.AssistantNenotal];
            }
        }  

        // 选择下拉框时提交更改
        private void onCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Choices in the combo-box result columns are committed and saved as soon as they are
            // picked, instead of waiting for the cell to lose focus.
            if (this.dataGridView.GetCurrentColumnIndex() == RESULT_ALARM || this.dataGridView.GetCurrentColumnIndex() == RESULT_DISPLAY)
            {
                this.dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                EndEdit();
            }
        }

        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            // Maps the checked radio to a table index; nothing more happens unless it differs from
            // previousTableIndex.
            if (this.radioBtnOther.Checked)
            {//成人
                currentIndex = UtilConfig.AssistantAdult;                
            }
            else//初生婴幼儿
            {
                currentIndex =UtilConfig.AssistantNenotal;
            }
            if (previousTableIndex != currentIndex)
            {
                // With onEndEditCell detached, EndEdit saves the grid into the old list and
                // LoadValuesTable then shows the new one. The handler is reattached only after
                // loading.
                dataGridView.EndEditCell -= onEndEditCell;                
                EndEdit();
                dataGridView.SetCurrentCell(0, 1);
                LoadValuesTable(this.tables[currentIndex]);
                dataGridView.SetCurrentCell(0, 1);
                dataGridView.EndEditCell += onEndEditCell;
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components when disposing is true, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The column order in the AddRange below fixes the indices used by the constants at the
        /// top. Both radios raise onRadioBtnCheckedChange on Click, and Neonatal starts checked.
        /// All four limits range from 30 to 400, with defaults of 60 to 230 systolic and 40 to 130
        /// diastolic.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioBtnOther = new System.Windows.Forms.RadioButton();
            this.radioBtnNeonatal = new System.Windows.Forms.RadioButton();
            this.numDiastolicMax = new PrivoTo.SelectableNumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.numDiastolicMin = new PrivoTo.SelectableNumericUpDown();
            this.labelDIasRange = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelSysRange = new System.Windows.Forms.Label();
            this.numSystolicMax = new PrivoTo.SelectableNumericUpDown();
            this.numSystolicMin = new PrivoTo.SelectableNumericUpDown();
            this.dataGridView = new DynamicDataGridView();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPulseVolume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSystolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDiastolicShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplaySys = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplayDIas = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplay = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colAlarm = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.radioBtnOther);
            this.panel1.Controls.Add(this.radioBtnNeonatal);
            this.panel1.Controls.Add(this.numDiastolicMax);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.numDiastolicMin);
            this.panel1.Controls.Add(this.labelDIasRange);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.labelSysRange);
            this.panel1.Controls.Add(this.numSystolicMax);
            this.panel1.Controls.Add(this.numSystolicMin);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 65);
            this.panel1.TabIndex = 1;
            // 
            // radioBtnOther
            // 
            this.radioBtnOther.AutoSize = true;
            this.radioBtnOther.Location = new System.Drawing.Point(96, 0);
            this.radioBtnOther.Name = "radioBtnOther";
            this.radioBtnOther.Size = new System.Drawing.Size(55, 19);
            this.radioBtnOther.TabIndex = 8;
            this.radioBtnOther.TabStop = true;
            this.radioBtnOther.Text = "Other";
            this.radioBtnOther.UseVisualStyleBackColor = true;
            this.radioBtnOther.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioBtnNeonatal
            // 
            this.radioBtnNeonatal.AutoSize = true;
            this.radioBtnNeonatal.Checked = true;
            this.radioBtnNeonatal.Location = new System.Drawing.Point(8, 0);
            this.radioBtnNeonatal.Name = "radioBtnNeonatal";
            this.radioBtnNeonatal.Size = new System.Drawing.Size(73, 19);
            this.radioBtnNeonatal.TabIndex = 7;
            this.radioBtnNeonatal.TabStop = true;
            this.radioBtnNeonatal.Text = "Neonatal";
            this.radioBtnNeonatal.UseVisualStyleBackColor = true;
            this.radioBtnNeonatal.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // numDiastolicMax
            // 
            this.numDiastolicMax.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numDiastolicMax.Location = new System.Drawing.Point(401, 29);
            this.numDiastolicMax.Margin = new System.Windows.Forms.Padding(0);
            this.numDiastolicMax.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.numDiastolicMax.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numDiastolicMax.Name = "numDiastolicMax";
            this.numDiastolicMax.Size = new System.Drawing.Size(42, 23);
            this.numDiastolicMax.TabIndex = 6;
            this.numDiastolicMax.Value = new decimal(new int[] { 130, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(373, 28);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 23);
            this.label1.TabIndex = 5;
            this.label1.Text = "~";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numDiastolicMin
            // 
            this.numDiastolicMin.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numDiastolicMin.Location = new System.Drawing.Point(330, 29);
            this.numDiastolicMin.Margin = new System.Windows.Forms.Padding(0);
            this.numDiastolicMin.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.numDiastolicMin.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numDiastolicMin.Name = "numDiastolicMin";
            this.numDiastolicMin.Size = new System.Drawing.Size(42, 23);
            this.numDiastolicMin.TabIndex = 4;
            this.numDiastolicMin.Value = new decimal(new int[] { 40, 0, 0, 0 });
            // 
            // labelDIasRange
            // 
            this.labelDIasRange.AutoSize = true;
            this.labelDIasRange.Location = new System.Drawing.Point(235, 32);
            this.labelDIasRange.Name = "labelDIasRange";
            this.labelDIasRange.Size = new System.Drawing.Size(91, 15);
            this.labelDIasRange.TabIndex = 3;
            this.labelDIasRange.Text = "Diastolic Range:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(145, 29);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "~";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelSysRange
            // 
            this.labelSysRange.Location = new System.Drawing.Point(5, 29);
            this.labelSysRange.Margin = new System.Windows.Forms.Padding(0);
            this.labelSysRange.Name = "labelSysRange";
            this.labelSysRange.Size = new System.Drawing.Size(89, 23);
            this.labelSysRange.TabIndex = 2;
            this.labelSysRange.Text = "Systolic Range:";
            this.labelSysRange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSystolicMax
            // 
            this.numSystolicMax.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numSystolicMax.Location = new System.Drawing.Point(172, 29);
            this.numSystolicMax.Margin = new System.Windows.Forms.Padding(0);
            this.numSystolicMax.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.numSystolicMax.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numSystolicMax.Name = "numSystolicMax";
            this.numSystolicMax.Size = new System.Drawing.Size(42, 23);
            this.numSystolicMax.TabIndex = 1;
            this.numSystolicMax.Value = new decimal(new int[] { 230, 0, 0, 0 });
            // 
            // numSystolicMin
            // 
            this.numSystolicMin.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numSystolicMin.Location = new System.Drawing.Point(101, 29);
            this.numSystolicMin.Margin = new System.Windows.Forms.Padding(0);
            this.numSystolicMin.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.numSystolicMin.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numSystolicMin.Name = "numSystolicMin";
            this.numSystolicMin.Size = new System.Drawing.Size(42, 23);
            this.numSystolicMin.TabIndex = 1;
            this.numSystolicMin.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndicate,
            this.ColSystolic,
            this.ColDiastolic,
            this.ColPulseVolume,
            this.ColSystolicShift,
            this.ColDiastolicShift,
            this.ColDisplaySys,
            this.ColDisplayDIas,
            this.ColDisplay,
            this.colAlarm});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 65);
            this.dataGridView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(626, 185);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.onDataGridViewCellValueChanged);
            this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.onCurrentCellDirtyStateChanged);
            this.dataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.onRowsAdded);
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
            // ColSystolic
            // 
            this.ColSystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColSystolic.FillWeight = 11.11F;
            this.ColSystolic.HeaderText = "Systolic";
            this.ColSystolic.MinimumWidth = 8;
            this.ColSystolic.Name = "ColSystolic";
            // 
            // ColDiastolic
            // 
            this.ColDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDiastolic.FillWeight = 11.11F;
            this.ColDiastolic.HeaderText = "Diastolic";
            this.ColDiastolic.MinimumWidth = 8;
            this.ColDiastolic.Name = "ColDiastolic";
            // 
            // ColPulseVolume
            // 
            this.ColPulseVolume.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColPulseVolume.FillWeight = 11.11F;
            this.ColPulseVolume.HeaderText = "Pulse volume";
            this.ColPulseVolume.MinimumWidth = 8;
            this.ColPulseVolume.Name = "ColPulseVolume";
            // 
            // ColSystolicShift
            // 
            this.ColSystolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColSystolicShift.FillWeight = 11.11F;
            this.ColSystolicShift.HeaderText = "Systolic shift";
            this.ColSystolicShift.MinimumWidth = 8;
            this.ColSystolicShift.Name = "ColSystolicShift";
            // 
            // ColDiastolicShift
            // 
            this.ColDiastolicShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDiastolicShift.FillWeight = 11.11F;
            this.ColDiastolicShift.HeaderText = "Diastolic shift";
            this.ColDiastolicShift.MinimumWidth = 8;
            this.ColDiastolicShift.Name = "ColDiastolicShift";
            // 
            // ColDisplaySys
            // 
            this.ColDisplaySys.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplaySys.FillWeight = 11.11F;
            this.ColDisplaySys.HeaderText = "Indicated SYS";
            this.ColDisplaySys.Name = "ColDisplaySys";
            // 
            // ColDisplayDIas
            // 
            this.ColDisplayDIas.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplayDIas.FillWeight = 11.11F;
            this.ColDisplayDIas.HeaderText = "Indicated DIAS";
            this.ColDisplayDIas.Name = "ColDisplayDIas";
            // 
            // ColDisplay
            // 
            this.ColDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplay.FillWeight = 11.11F;
            this.ColDisplay.HeaderText = "Display / No display";
            this.ColDisplay.Items.AddRange(new object[] {
            "Display",
            "No Display"});
            this.ColDisplay.MinimumWidth = 8;
            this.ColDisplay.Name = "ColDisplay";
            // 
            // colAlarm
            // 
            this.colAlarm.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAlarm.FillWeight = 11.11F;
            this.colAlarm.HeaderText = "Alarm / No alarm";
            this.colAlarm.Items.AddRange(new object[] {
            "Alarm",
            "No Alarm"});
            this.colAlarm.MinimumWidth = 8;
            this.colAlarm.Name = "colAlarm";
            // 
            // TestSettingViewer_IEC_80601_2_30_201_12_1_101
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(546, 200);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_12_1_101";
            this.Size = new System.Drawing.Size(626, 250);
            this.Load += new System.EventHandler(this.onLoad);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DynamicDataGridView dataGridView;
        private System.Windows.Forms.Panel panel1;
        private PrivoTo.SelectableNumericUpDown numSystolicMax;
        private PrivoTo.SelectableNumericUpDown numSystolicMin;
        private System.Windows.Forms.Label labelSysRange;
        private System.Windows.Forms.Label label2;
        private PrivoTo.SelectableNumericUpDown numDiastolicMax;
        private System.Windows.Forms.Label label1;
        private PrivoTo.SelectableNumericUpDown numDiastolicMin;
        private System.Windows.Forms.Label labelDIasRange;
        private System.Windows.Forms.RadioButton radioBtnOther;
        private System.Windows.Forms.RadioButton radioBtnNeonatal;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColSystolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDiastolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPulseVolume;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColSystolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDiastolicShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDisplaySys;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDisplayDIas;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColDisplay;
        private System.Windows.Forms.DataGridViewComboBoxColumn colAlarm;
    }
}
