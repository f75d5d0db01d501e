/*
 * Records blood pressure readings in four tables (B start, A start, A end, B end). Each table is
 * kept as an 88-slot flat array and shown one at a time in a four-row grid of 20 test columns plus
 * mean and deviation. Checking a radio button swaps the grid contents; finishing an edit
 * recalculates the row, copies the grid back into the checked table's array and re-evaluates
 * whether any verdict group is complete. Verdict figures come from the stored arrays rather than
 * the grid and are judged against fixed limits. BPTestHandler receives device status reports,
 * colouring and advancing the current test column, and the tables, radios and offsets can be
 * written to and restored from XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

using PelbeNor;
using PrivoTo;
using System.ComponentModel;

namespace MivoZa
{
    /// <summary>
    /// The grid shows the array of the checked radio; edits reach that array only when
    /// SaveValuesTable copies the grid back.
    /// </summary>
    public class TestSettingViewer_YY_9706_230_2_30_201_12_1_107 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Values 0 to 3 follow the order the arrays are added to tables in the constructor, so a
        /// radio's Tag read back as int is its index into tables and the value stored in
        /// currentIndex.
        /// </summary>
        private enum RadioIndex
        {
            radioBStart,
            radioAStart,
            radioAEnd,
            radioBEnd
        }
        /// <summary>
        /// Signature used to re-post EnableButton onto the UI thread through BeginInvoke.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);
        #region Members for main test
        /// <summary>
        /// Two-element pairs indexed by UtilConfig.AssistantAdult or UtilConfig.AssistantNenotal;
        /// the choice between them comes from the cached isAdult flag.
        /// </summary>
        private static int[] sys = new int[] { 70, 120 };
        private static int[] dia = new int[] { 40, 80 };
        private static int[] hr = new int[] { 140, 80 };
        private static double[] pulseVol = new double[] { 0.6, 1.1 };
        /// <summary>
        /// Created once in the constructor and handed out through BloodPressureCallback, so device
        /// status reports reach BPTestHandler.
        /// </summary>
        private PelbeNor.BPTestCallback bloodPressureCb;
        /// <summary>
        /// Cached mode, refreshed only by the IsAdult getter or setter; the parameter getters and
        /// the colouring and clearing methods read it directly without refreshing.
        /// </summary>
        private bool isAdult;
        /// <summary>
        /// Set by a Busy report and cleared by the following Finish, so repeated Busy reports
        /// colour the column once and each Finish advances testColIndex by exactly one.
        /// </summary>
        private bool isNext;
        /// <summary>
        /// True between CellBeginEdit and the end of CellEndEdit; UpdateTestBackColor uses it to
        /// discard an open edit before repainting.
        /// </summary>
        private bool isEditing;
        /// <summary>
        /// Last result of IsTablesFilled; CheckTablesFilled raises TableFilled only when a new
        /// result differs from it, and EnableVerdictTable uses it as the verdict panel's
        /// visibility.
        /// </summary>
        private bool bPreFilled;

        private int currentIndex;           //当前哪一个表格被选中
        private int previousTableIndex;     //上一个表格是哪个
        /// <summary>
        /// 1-based test number; test n lives in grid column n + 2, so test 1 is column 3.
        /// </summary>
        private int testColIndex;           //当前第几次测试

        /// <summary>
        /// TableFilled is wired in the constructor to show or hide the verdict grid.
        /// SaveValuesTable invokes TableChange directly, so TableChange needs a subscriber before
        /// any save runs.
        /// </summary>
        public EventHandler TableFilled;
        public EventHandler TableChange;
        public EventHandler ControlSizeChange;
        #endregion

        #region Members for caculation result

        /// <summary>
        /// Grid row numbers per mode: rows 0 and 1 are neonatal systolic and diastolic, rows 2 and
        /// 3 the other mode.
        /// </summary>
        private static int[] neonatalRows = new int[] { 0, 1 };
        private static int[] otherRows = new int[] { 2, 3 };

        /// <summary>
        /// Holds the neonatal rows at index 0 and the other rows at index 1, and is looked up with
        /// the UtilConfig mode constants.
        /// </summary>
        private static List<int[]> rowType = new List<int[]>() { neonatalRows, otherRows };

        //每一个数据在一维数组里的位置
        private static int[] meanSys = new int[] { 20, 64 };
        /// <summary>
        /// Each grid row takes 22 slots in a table array (20 tests, then mean, then deviation), so
        /// row r starts at r × 22, with its mean at offset 20 and its deviation at 21. Example: row
        /// 1 starts at 22, so its mean is at 42 and its deviation at 43.
        /// </summary>
        private static int[] meanDias = new int[] { 42, 86 };
        private static int[] stdSys = new int[] { 21, 65 };
        private static int[] stdDias = new int[] { 43, 87 };
        /// <summary>
        /// First test slot of each row: rows 0 and 1 start at 0 and 22, rows 2 and 3 at 44 and 66.
        /// IsRangeFilled scans 20 slots from each of these.
        /// </summary>
        private static int[] rowNeonatal = new int[] { 0, 22 };
        private static int[] rowOther = new int[] { 44, 66 };

        /// <summary>
        /// Count of test columns and of the slots IsRangeFilled checks; BPTestHandler ends the run
        /// once testColIndex passes it.
        /// </summary>
        private static int testNumber = 20;      //测试次数
        /// <summary>
        /// DATA_BEGIN is the colIndex01 column. DATA_END, which is exclusive, stops after
        /// colIndex20 (column 22) and bounds the values averaged. DATA_CAL_END, also exclusive,
        /// extends the range to colMeans (23) and colStandardDeviation (24); that wider range is
        /// what gets copied to and from the table arrays.
        /// </summary>
        private static int DATA_BEGIN = 3;
        private static int DATA_END = 23;
        private static int DATA_CAL_END = 25;

        /// <summary>
        /// Per-mode flags rewritten by IsTablesFilled: both B start rows complete, both B end rows
        /// complete, and all A start and A end rows complete. CalculateFinalResult shows or clears
        /// each verdict column from these flags.
        /// </summary>
        private bool[] isBStartSD = new bool[] { true, true };    //B初始值标准差是否填满
        private bool[] isBEndSD = new bool[] { true, true };      //B结尾值标准差是否填满
        private bool[] isAMeanDiff = new bool[] { true, true };   //A特定几个值均值是否填满

        //开始测试之前保存四个表格的相应数据
        private object[] startValuesA = new object[88];
        /// <summary>
        /// 4 rows × 22 columns gives 88 slots, filled row by row by SaveValuesTable and
        /// LoadTestResult.
        /// </summary>
        private object[] startValuesB = new object[88];
        private object[] endValuesA = new object[88];
        private object[] endValuesB = new object[88];
        /// <summary>
        /// Ordered B start, A start, A end, B end to match RadioIndex; IsTablesFilled,
        /// CalculateFinalResult and SaveTestResult address tables[0] to tables[3] by that order.
        /// </summary>
        private List<object[]> tables = new List<object[]>();

        #endregion

        /// <summary>
        /// Builds the four fixed rows and the two verdict rows, numbers the test column headers 1
        /// to 20, and links each radio to its table index through Tag. It also hooks TableFilled so
        /// the verdict panel's visibility follows the fill state.
        /// </summary>
        public TestSettingViewer_YY_9706_230_2_30_201_12_1_107()
        {
            InitializeComponent();
            bloodPressureCb = new BPTestCallback(BPTestHandler);

            //设置表格各列属性
            foreach (DataGridViewColumn col in dataGridView.Columns)
                col.SortMode = DataGridViewColumnSortMode.NotSortable;

            // Only the 20 colIndex columns contain "colIndex", so their headers become 1 to 20 in
            // grid order.
            int i = 1;
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                if (col.Name.Contains("colIndex"))
                {
                    col.HeaderText = i.ToString();
                    col.Width = 50;
                    i++;
                }
            }

            //设置表格的各行信息
            dataGridView.Rows.Add("", "新生儿模式", "收缩压");
            dataGridView.Rows.Add("", "新生儿模式", "舒张压");
            dataGridView.Rows.Add("", "其他任意模式", "收缩压");
            dataGridView.Rows.Add("", "其他任意模式", "舒张压");

            verdictGridView.Rows.Add("新生儿模式");
            verdictGridView.Rows.Add("其他任意模式");

            //初始化被选中的表格，用RadioButton的tag标记为第几个表格
            tables.Add(startValuesB);
            tables.Add(startValuesA);
            tables.Add(endValuesA);
            tables.Add(endValuesB);
            // Tags hold boxed RadioIndex values, which the handlers unbox with an int cast to
            // index tables.
            radioBStart.Tag = RadioIndex.radioBStart;
            radioAStart.Tag = RadioIndex.radioAStart;
            radioAEnd.Tag = RadioIndex.radioAEnd;
            radioBEnd.Tag = RadioIndex.radioBEnd;


            // CheckTablesFilled invokes TableFilled directly, and this subscription supplies its
            // handler.
            TableFilled += onDynamicVerdictTable;
        }

        #region Property of the test setting
        public BPTestCallback BloodPressureCallback
        {
            get { return bloodPressureCb; }
        }

        /// <summary>
        /// Derives the mode from the selected grid row (rows 0 and 1 give false, rows 2 and 3 give
        /// true) and caches it in isAdult. Reading this property is therefore what refreshes
        /// Systolic, Diastolic, HeartRate and PulseVolume. The setter only stores the flag. The
        /// getter needs a current row.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (dataGridView.CurrentRow.Index == 0 || dataGridView.CurrentRow.Index == 1)
                    isAdult = false;
                else
                    isAdult = true;
                return isAdult;
            }
            set
            {
                isAdult = value;
            }
        }

        /// <summary>
        /// Reads the cached isAdult without refreshing it.
        /// </summary>
        public int Systolic
        {
            get
            {
                return isAdult ?
                    sys[UtilConfig.AssistantAdult] : sys[UtilConfig.AssistantNenotal];
            }
        }

        public int Diastolic
        {
            get
            {
                return isAdult ?
                    dia[UtilConfig.AssistantAdult] : dia[UtilConfig.AssistantNenotal];
            }
        }

        /// <summary>
        /// Both offsets come from spin boxes limited to -20 to 20 in InitializeComponent;
        /// NumericUpDown throws ArgumentOutOfRangeException when the setter is given a value
        /// outside that range.
        /// </summary>
        public int EnvelopeSys
        {
            get { return Convert.ToInt32(numEnvelopSystolic.Value); }
            set { numEnvelopSystolic.Value = Convert.ToInt32(value); }
        }
        public int EnvelopeDia
        {
            get { return Convert.ToInt32(numEnvelopDiastolic.Value); }
            set { numEnvelopDiastolic.Value = Convert.ToInt32(value); }
        }

        public int HeartRate
        {
            get
            {
                return isAdult ?
                     hr[UtilConfig.AssistantAdult] : hr[UtilConfig.AssistantNenotal];
            }
        }

        public double PulseVolume
        {
            get
            {
                return isAdult ?
                     pulseVol[UtilConfig.AssistantAdult] : pulseVol[UtilConfig.AssistantNenotal];
            }
        }

        /// <summary>
        /// Index 0 to 3 of the table on screen, in RadioIndex order.
        /// </summary>
        public int TableNumber
        {
            get { return currentIndex; }
        }

        /// <summary>
        /// Maps the current cell's column to a test number clamped to 1..20 and stores it in
        /// testColIndex, so the following Busy and Finish reports continue from there. Examples:
        /// column 3 gives 1 and column 10 gives 8; label column 1 gives -1, raised to 1; column 24
        /// gives 22, lowered to 20.
        /// </summary>
        public int TestIndex
        {
            get
            {
                testColIndex = Math.Min(Math.Max(1, dataGridView.CurrentCell.ColumnIndex - 2), 20);

                Console.WriteLine(String.Format("get:{0}", testColIndex));

                return testColIndex;
            }
        }

        #endregion

        #region Mathods for main test

        /// <summary>
        /// While running, marks the active mode's systolic row (0 or 2) with an asterisk,
        /// refreshing isAdult through IsAdult. When stopped, clears both markers and copies the
        /// grid into the checked table, so measured values survive a table switch.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if (!running)
            {
                dataGridView.Rows[0].Cells["colIndicate"].Value = "";
                dataGridView.Rows[2].Cells["colIndicate"].Value = "";

                foreach (RadioButton radio in panel1.Controls.OfType<RadioButton>())
                {
                    if (radio.Checked)
                    {
                        SaveValuesTable(tables[(int)radio.Tag]);
                    }
                }
            }
            else
            {
                int age = IsAdult ? 2 : 0;
                dataGridView.Rows[age].Cells["colIndicate"].Value = "*";
            }
        }

        /// <summary>
        /// May be called from another thread; in that case it re-posts itself with BeginInvoke and
        /// returns, so the controls are touched only on the UI thread.
        /// </summary>
        public void EnableButton(bool enable)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateUIEnable(EnableButton), new object[] { enable });
                return;
            }

            radioBStart.Enabled = enable;
            radioAStart.Enabled = enable;
            radioAEnd.Enabled = enable;
            radioBEnd.Enabled = enable;

            numEnvelopSystolic.Enabled = enable;
            numEnvelopDiastolic.Enabled = enable;
            textEnvelopeSys.Enabled = enable;
            textEnvelopeDias.Enabled = enable;
            textArrow1.Enabled = enable;
            textArrow2.Enabled = enable;
            textArrow3.Enabled = enable;
        }

        /// <summary>
        /// Undoes the run colouring for the current mode: columns testColIndex + 1 and + 2 go back
        /// to white, and the second is blanked. Example: testColIndex 4 affects columns 5 and 6,
        /// which hold tests 3 and 4.
        /// </summary>
        public void ResetCellBackColor()
        {
            isNext = false;
            foreach (int index in rowType[isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal])
            {
                dataGridView.Rows[index].Cells[testColIndex + 1].Style.BackColor = Color.White;
                dataGridView.Rows[index].Cells[testColIndex + 2].Style.BackColor = Color.White;
                dataGridView.Rows[index].Cells[testColIndex + 2].Value = "";
            }
            dataGridView.Invalidate();
        }

        /// <summary>
        /// 清除判断表格对应行
        /// </summary>
        public void ClearVerdictTable()
        {
            // Row 1 when isAdult is set, otherwise row 0; the loop starts at 1 so column 0 keeps
            // the mode label.
            int type = isAdult ? 1 : 0;
            for (int col = 1; col < verdictGridView.ColumnCount; col++)
            {
                verdictGridView.Rows[type].Cells[col].Value = null;
            }
        }


        /// <summary>
        /// Recomputes mean and deviation for both rows of the current mode (refreshing isAdult
        /// through IsAdult), then saves the grid into the checked table so the stored array matches
        /// the screen.
        /// </summary>
        public void ClearMeanSTD()
        {
            int rowIndex = IsAdult ? 2 : 0;
            CalculateResult(rowIndex);
            CalculateResult(rowIndex + 1);
            foreach (RadioButton radio in panel1.Controls.OfType<RadioButton>())
            {
                if (radio.Checked)
                {
                    SaveValuesTable(tables[(int)radio.Tag]);
                }
            }
        }

        #endregion

        #region Methods for xml

        /// <summary>
        /// Appends one test node under xmlRoot holding the column headers, the radio and offset
        /// settings, one Results group per table with all 88 slots, and the verdict grid contents.
        /// Returns true.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement node_test = controller.CreateTestResultNode(xmlDoc);

            XmlElement node_test_result = xmlDoc.CreateElement("TestResult");
            node_test.AppendChild(node_test_result);

            //SaveColumns
            XmlElement columns = xmlDoc.CreateElement("Columns");
            // Starts at 1, skipping the indicator column.
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement column = xmlDoc.CreateElement("Column");
                column.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                columns.AppendChild(column);
            }
            node_test_result.AppendChild(columns);

            //SaveSettings
            Dictionary<string, string> settings = new Dictionary<string, string>()
            {
                {"B starting values",radioBStart.Checked.ToString() },
                {"A starting values",radioAStart.Checked.ToString() },
                {"A ending values",radioAEnd.Checked.ToString() },
                {"B ending values",radioBEnd.Checked.ToString() },
                {"EnvSys",numEnvelopSystolic.Value.ToString()},
                {"EnvDias",numEnvelopDiastolic.Value.ToString() }
            };
            node_test_result.AppendChild(controller.CreateSettingsNode(xmlDoc,settings));

            //SaveResults
            for (int i = 0; i < 4;++i)
            {
                XmlElement results = xmlDoc.CreateElement("Results");
                // The first four keys, in the order they were added, name the groups for tables[0]
                // to tables[3]; this is the same B start, A start, A end, B end order that
                // LoadTestResult looks up.
                results.SetAttribute("name", settings.ElementAt(i).Key);
                int index = 0;
                for (int j = 0; j < dataGridView.RowCount; j++)
                {
                    XmlElement result = xmlDoc.CreateElement("Result");
                    result.SetAttribute("name", dataGridView.Rows[j].Cells[1].Value.ToString());
                    result.SetAttribute("type", dataGridView.Rows[j].Cells[2].Value.ToString());
                    // k runs over columns 3 to 24, so the attributes are index1 to index22, with
                    // index21 and index22 carrying the stored mean and deviation. index keeps
                    // counting across rows and reaches 88 after four rows.
                    for(int k = DATA_BEGIN;k < DATA_CAL_END;++k)
                    {
                        // Null slots are written as empty strings.
                        result.SetAttribute("index" + (k - 2).ToString(), tables[i][index] == null ? "" : tables[i][index].ToString());
                        index++;
                    }
                    results.AppendChild(result);
                }
                node_test_result.AppendChild(results);
            }

            //SaveVerdictColumns
            XmlElement verdictColumns = xmlDoc.CreateElement("VerdictColumns");
            for(int i = 0;i < verdictGridView.ColumnCount; ++i)
            {
                XmlElement column = xmlDoc.CreateElement("VerdictColumn");
                column.SetAttribute("name", verdictGridView.Columns[i].HeaderText);
                verdictColumns.AppendChild(column);
            }
            node_test_result.AppendChild(verdictColumns);

            //SaveVerdictResult
            XmlElement verdictResults = xmlDoc.CreateElement("VerdictResults");
            for (int i = 0; i < verdictGridView.RowCount; ++i)
            {
                XmlElement verdictResult = xmlDoc.CreateElement("VerdictResult");
                // Each row is named by its colType label, and empty verdict cells are written as
                // empty strings.
                verdictResult.SetAttribute("name", verdictGridView.Rows[i].Cells["colType"].Value.ToString());
                verdictResult.SetAttribute("stdBStartSys", verdictGridView.Rows[i].Cells["colStdOfBStartSys"].Value == null ? "" : verdictGridView.Rows[i].Cells["colStdOfBStartSys"].Value.ToString());
                verdictResult.SetAttribute("stdBStartDias", verdictGridView.Rows[i].Cells["colStdOfBStartDias"].Value == null ? "" : verdictGridView.Rows[i].Cells["colStdOfBStartDias"].Value.ToString());
                verdictResult.SetAttribute("stdBEndSys", verdictGridView.Rows[i].Cells["colStdOfBEndSys"].Value == null ? "" : verdictGridView.Rows[i].Cells["colStdOfBEndSys"].Value.ToString());
                verdictResult.SetAttribute("stdBEndDias", verdictGridView.Rows[i].Cells["colStdOfBEndDias"].Value == null ? "" : verdictGridView.Rows[i].Cells["colStdOfBEndDias"].Value.ToString());
                verdictResult.SetAttribute("meanBSys", verdictGridView.Rows[i].Cells["colMeanOfBSys"].Value == null ? "" : verdictGridView.Rows[i].Cells["colMeanOfBSys"].Value.ToString());
                verdictResult.SetAttribute("meanBDias", verdictGridView.Rows[i].Cells["colMeanofBDias"].Value == null ? "" : verdictGridView.Rows[i].Cells["colMeanofBDias"].Value.ToString());
                verdictResult.SetAttribute("meanASys", verdictGridView.Rows[i].Cells["colMeanOfASys"].Value == null ? "" : verdictGridView.Rows[i].Cells["colMeanOfASys"].Value.ToString());
                verdictResult.SetAttribute("meanADias", verdictGridView.Rows[i].Cells["colMeanofADias"].Value == null ? "" : verdictGridView.Rows[i].Cells["colMeanofADias"].Value.ToString());
                verdictResults.AppendChild(verdictResult);
            }
            node_test_result.AppendChild(verdictResults);
            xmlRoot.AppendChild(node_test);
            return true;
        }

        /// <summary>
        /// Restores radios and offsets, rebuilds the four fixed rows, refills the four arrays from
        /// the Results groups, shows the table saved as checked, and re-evaluates the verdict. A
        /// setting that is missing or fails to parse is skipped, leaving the control's current
        /// value.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"B starting values\"]");
            if (node != null)
            {
                try
                {
                    // Setting Checked raises onRadioBtnCheckedChange, which may load the old array
                    // into the grid; that content is discarded when the rows are rebuilt below.
                    radioBStart.Checked = bool.Parse(node.InnerText);
                }catch(Exception) {}
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"A starting values\"]");
            if (node != null)
            {
                try
                {
                    radioAStart.Checked = bool.Parse(node.InnerText);
                }catch(Exception) { }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"A ending values\"]");
            if (node != null)
            {
                try
                {
                    radioAEnd.Checked = bool.Parse(node.InnerText);
                }catch(Exception) { }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"B ending values\"]");
            if (node != null)
            {
                try
                {
                    radioBEnd.Checked = bool.Parse(node.InnerText);
                }catch(Exception) { }
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            if (node != null)
            {
                try
                {
                    numEnvelopSystolic.Value = decimal.Parse(node.InnerText);
                }catch(Exception) {}
            }

            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (node != null)
            {
                try
                {
                    numEnvelopDiastolic.Value = decimal.Parse(node.InnerText);
                }catch(Exception) { }
            }

            // Built after the radios are restored, so each Value tells which loaded table goes on
            // screen.
            Dictionary<string, string> settings = new Dictionary<string, string>()
            {
                {"B starting values",radioBStart.Checked.ToString() },
                {"A starting values",radioAStart.Checked.ToString() },
                {"A ending values",radioAEnd.Checked.ToString() },
                {"B ending values",radioBEnd.Checked.ToString() }
            };

            // Clearing and re-adding the rows drops every cell value, including mean and deviation
            // text, before the arrays are loaded back.
            dataGridView.Rows.Clear();
            dataGridView.Rows.Add("", "新生儿模式", "收缩压");
            dataGridView.Rows.Add("", "新生儿模式", "舒张压");
            dataGridView.Rows.Add("", "其他任意模式", "收缩压");
            dataGridView.Rows.Add("", "其他任意模式", "舒张压");

            for (int i = 0; i < 4; ++i)
            {
                string strFind = "./TestResult/Results[@name=\"{0}\"]/Result";
                string find = string.Format(strFind, settings.ElementAt(i).Key);
                XmlNodeList nodeList = xmlRoot.SelectNodes(find);
                if (nodeList == null) return true;
                // Slots fill in document order of the Result elements, 22 per element.
                // GetAttribute yields an empty string for an absent attribute, and fewer than four
                // elements leave the remaining slots with their earlier contents.
                int index = 0;      //列序号
                foreach(XmlElement child in nodeList)
                {
                    for(int col = DATA_BEGIN;col < DATA_CAL_END;++col)
                    {
                        tables[i][index] = child.GetAttribute("index" + (col - 2).ToString());
                        index++;
                    }
                }

                // Only the checked table is copied to the grid. Setting both currentIndex and
                // previousTableIndex makes the next EndEdit treat it as the same table.
                if (bool.Parse(settings.ElementAt(i).Value))
                {
                    //恢复原来被选中的表格
                    LoadValuesTable(tables[i]);
                    previousTableIndex = currentIndex = i;
                }
            }
            // Runs once after all four arrays are loaded, so the flags and verdict figures reflect
            // the loaded data.
            CheckTablesFilled();

            return true;
        }

        #endregion

        /// <summary>
        /// Blanks the test, mean and deviation cells in every row, then copies the empty grid into
        /// all four arrays, raising TableChange four times. It then clears both verdict rows and
        /// rechecks the fill state, which hides the verdict panel if it was showing.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < dataGridView.RowCount; ++i)
            {
                for (int j = DATA_BEGIN; j < DATA_END; ++j)
                {
                    dataGridView.Rows[i].Cells[j].Value = "";
                }
                dataGridView.Rows[i].Cells["colMeans"].Value = "";
                dataGridView.Rows[i].Cells["colStandardDeviation"].Value = "";
            }
            SaveValuesTable(startValuesA);
            SaveValuesTable(startValuesB);
            SaveValuesTable(endValuesA);
            SaveValuesTable(endValuesB);
            ClearVerdictTable(UtilConfig.AssistantNenotal);
            ClearVerdictTable(UtilConfig.AssistantAdult);
            CheckTablesFilled();
        }


        #region Calculation result Functions

        /// <summary>
        /// 计算均值和标准差
        /// </summary>
        /// <param name="rowIndex"></param>
        private void CalculateResult(int rowIndex)
        {
            //四舍五入的小数点数目
            int roundDigits = 4;
            //存放一行的非空单元格的值
            List<Double> values = new List<double>();
            //从Col3-Col22对值求和
            for (int j = DATA_BEGIN; j < DATA_END; j++)
            {
                // Null and empty cells are skipped, so the mean covers only the tests entered;
                // when values are typed in, CellValidating admits only non-negative integers.
                if (dataGridView.Rows[rowIndex].Cells[j].Value != null && (string)dataGridView.Rows[rowIndex].Cells[j].Value != "")
                {
                    values.Add(Convert.ToDouble(dataGridView.Rows[rowIndex].Cells[j].Value));
                }
            }
            double sum = 0;
            for (int i = 0; i < values.Count; i++)
            {
                sum += values[i];
            }
            // Example: 120, 122 and 124 sum to 366 over 3 values, giving a mean of "122.0000";
            // with no values the mean cell is cleared.
            dataGridView.Rows[rowIndex].Cells["colMeans"].Value = values.Count == 0 ? null : Math.Round((sum / (double)values.Count), roundDigits).ToString("0.0000");
            // At least two values are needed because CalcStandardDeviation divides by count minus
            // one; with a single value the deviation cell is cleared.
            if (values.Count > 1)
            {
                dataGridView.Rows[rowIndex].Cells["colStandardDeviation"].Value = Math.Round(CalcStandardDeviation(values), roundDigits).ToString("0.0000");
                return;
            }
            dataGridView.Rows[rowIndex].Cells["colStandardDeviation"].Value = null;
        }

        /// <summary>
        /// 根据一行数据计算标准差
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private Double CalcStandardDeviation(List<Double> values)
        {
            // Sample deviation: squared distances from the mean are divided by n − 1. Example:
            // 120, 122 and 124 have mean 122 and squares 4, 0 and 4; 8 / 2 = 4, whose root is 2.
            Double sum = 0;
            Double avg = 0;
            Double stdDev = 0;
            int size = values.Count;
            //求和
            for (int i = 0; i < size; i++)
            {
                sum += values[i];
            }
            avg = sum / size;

            //平方求和
            for (int i = 0; i < size; i++)
            {
                stdDev += Math.Pow(values[i] - avg, 2);
            }
            //平方根
            stdDev = Math.Sqrt(stdDev / (size - 1));
            return stdDev;
        }

        /// <summary>
        /// 保存data gridview里的数据到指定一维数组
        /// </summary>
        /// <param name="values"></param>
        private void SaveValuesTable(object[] values)
        {
            // Copies columns 3 to 24 of each row in turn into the 88-slot array, storing the cell
            // values themselves, then raises TableChange.
            int index = 0;
            for (int rowIndex = 0; rowIndex < dataGridView.RowCount; rowIndex++)
            {
                for (int colIndex = DATA_BEGIN; colIndex < DATA_CAL_END; colIndex++)
                {
                    values[index] = dataGridView.Rows[rowIndex].Cells[colIndex].Value;
                    index += 1;
                }
            }
            TableChange.Invoke(this, null);
        }

        /// <summary>
        /// 从一维数组里恢复值到datagridview里去
        /// </summary>
        /// <param name="values"></param>
        private void LoadValuesTable(object[] values)
        {
            // Reverses SaveValuesTable over the same 22 columns per row. The eight mean and
            // deviation slots are parsed and reformatted to four decimals, so an empty or
            // non-numeric slot there shows as "0.0000"; every other slot goes back as stored.
            int index = 0;
            for (int rowIndex = 0; rowIndex < dataGridView.RowCount; rowIndex++)
            {
                for (int colIndex = DATA_BEGIN; colIndex < DATA_CAL_END; colIndex++)
                {
                    // Stops at the 88-slot array length.
                    if (index >= startValuesB.Length) break;
                    if (index == meanSys[0] || index == meanDias[0] || index == stdSys[0] || index == stdDias[0]
                        || index == meanSys[1] || index == meanDias[1] || index == stdSys[1] || index == stdDias[1])
                    {
                        dataGridView.Rows[rowIndex].Cells[colIndex].Value = DoubleParse(values[index]).ToString("0.0000");
                        index += 1;
                    }
                    else
                    {
                        dataGridView.Rows[rowIndex].Cells[colIndex].Value = values[index];
                        index += 1;
                    }
                }
            }
        }

        /// <summary>
        /// 结束编辑，重新计算均值和标准差
        /// </summary>
        private void EndEdit()
        {
            // When the table has just changed, it only commits the pending cell text, trimmed, and
            // records the new table as previous, with no recalculation. Otherwise it recomputes
            // the current row, saves the grid into the checked table and rechecks the verdict.
            if (dataGridView.CurrentRow == null) return;
            if (previousTableIndex != currentIndex)      //如果选中的是不同的一个表格
            {
                if (dataGridView.IsCurrentCellDirty)      //如果当前页面数值发生了变化
                {
                    //修改此次结果，适用于复制粘贴情况
                    if (dataGridView.CurrentCell.Value == null)
                        dataGridView.CurrentCell.Value = null;
                    else
                        dataGridView.CurrentCell.Value = dataGridView.CurrentCell.Value.ToString().Trim();
                    // Commits the edit to the grid before onRadioBtnCheckedChange overwrites the
                    // grid with the new table's array.
                    dataGridView.EndEdit();
                }
                previousTableIndex = currentIndex;
                return;
            }

            // Only the current row is recomputed; the other rows keep their mean and deviation
            // text.
            CalculateResult(dataGridView.CurrentRow.Index);
            foreach (RadioButton radio in panel1.Controls.OfType<RadioButton>())
            {
                if (radio.Checked)
                {
                    SaveValuesTable(tables[(int)radio.Tag]);
                }
            }
            CheckTablesFilled();
        }

        /// <summary>
        /// 更改测试表格的颜色以具体某个血压计测试
        /// </summary>
        private void UpdateTestBackColor()
        {
            // When called off the UI thread while a cell is being edited, it posts one action per
            // row of the current mode that discards the open cell's value, ends the edit and
            // repaints. Execution then falls through to the marshalling below.
            if (isEditing && dataGridView.InvokeRequired)
            {
                int[] displayRows = rowType[isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal];
                for (int i = 0; i < displayRows.Length; ++i)
                {
                    int index = displayRows[i];
                    dataGridView.BeginInvoke(new Action(
                        () => {
                            dataGridView.CurrentCell.Value = null;
                            dataGridView.EndEdit();
                            dataGridView.Rows[index].Cells[testColIndex + 1].Style.BackColor = Color.White;
                            dataGridView.Rows[index].Cells[testColIndex + 2].Style.BackColor = SystemColors.Control;
                            dataGridView.Rows[index].Cells[testColIndex + 2].Value = null;
                        }
                    ));
                }
            }
            // Re-posts the whole method to the UI thread and returns. On the UI thread, the
            // current mode's column testColIndex + 1 turns white and column testColIndex + 2 takes
            // the control colour and is blanked, marking the test in progress. Example:
            // testColIndex 1 marks column 3, test 1.
            if (dataGridView.InvokeRequired)
            {
                dataGridView.BeginInvoke(new Action(UpdateTestBackColor));
                return;
            }
            foreach (int index in rowType[isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal])
            {
                dataGridView.Rows[index].Cells[testColIndex + 1].Style.BackColor = Color.White;
                dataGridView.Rows[index].Cells[testColIndex + 2].Style.BackColor = SystemColors.Control;
                dataGridView.Rows[index].Cells[testColIndex + 2].Value = null;
            }
            dataGridView.Invalidate();

        }

        /// <summary>
        /// 判断表格是否有可计算判断结果的数据
        /// </summary>
        private bool IsTablesFilled()
        {
            // Returns true when at least one of the six flags is set, so a single complete group
            // is enough to show the verdict panel; the flags are rewritten on every call.
            foreach (object[] t in tables)
            {
                if (t == null || t.Length == 0) return false;
            }

            //计算各项判断实数值是否能够计算
            isBStartSD[UtilConfig.AssistantNenotal] = IsRangeFilled(tables[0], rowNeonatal[0]) && IsRangeFilled(tables[0], rowNeonatal[1]);
            isBStartSD[UtilConfig.AssistantAdult] = IsRangeFilled(tables[0], rowOther[0]) && IsRangeFilled(tables[0], rowOther[1]);

            isBEndSD[UtilConfig.AssistantNenotal] = IsRangeFilled(tables[3], rowNeonatal[0]) && IsRangeFilled(tables[3], rowNeonatal[1]);
            isBEndSD[UtilConfig.AssistantAdult] = IsRangeFilled(tables[3], rowOther[0]) && IsRangeFilled(tables[3], rowOther[1]);

            isAMeanDiff[UtilConfig.AssistantNenotal] = IsRangeFilled(tables[1], rowNeonatal[0]) && IsRangeFilled(tables[1], rowNeonatal[1]) && IsRangeFilled(tables[2], rowNeonatal[0]) && IsRangeFilled(tables[2], rowNeonatal[1]);
            isAMeanDiff[UtilConfig.AssistantAdult] = IsRangeFilled(tables[1], rowOther[0]) && IsRangeFilled(tables[1], rowOther[1]) && IsRangeFilled(tables[2], rowOther[0]) && IsRangeFilled(tables[2], rowOther[1]);

            if (isBStartSD[UtilConfig.AssistantNenotal] || isBStartSD[UtilConfig.AssistantAdult] || isBEndSD[UtilConfig.AssistantNenotal] || isBEndSD[UtilConfig.AssistantAdult]
                || isAMeanDiff[UtilConfig.AssistantNenotal] || isAMeanDiff[UtilConfig.AssistantAdult])
                return true;
            else
                return false;

        }

        /// <summary>
        /// True when the 20 slots from startIndex are all non-null with non-empty text. Example:
        /// startIndex 44 checks slots 44 to 63, the 20 tests of row 2; the mean and deviation slots
        /// are not examined.
        /// </summary>
        private bool IsRangeFilled(object[] array, int startIndex)
        {
            return Enumerable.Range(startIndex, testNumber).All(i => (array[i]?.ToString() != null))
                && Enumerable.Range(startIndex, testNumber).All(i => (array[i]?.ToString() != ""));
        }

        /// <summary>
        /// Shows the verdict grid and its title only while bPreFilled is set.
        /// </summary>
        private void EnableVerdictTable()
        {
            verdictGridView.Visible = bPreFilled;
            panelVerdictTitle.Visible = bPreFilled;
        }

        /// <summary>
        /// 检测表格填充情况并更新判断表格
        /// </summary>
        private void CheckTablesFilled()
        {
            // Recomputes the verdict while any group is complete and otherwise clears both verdict
            // rows. TableFilled fires only on a change of the result, so the panel toggles once
            // per transition.
            bool filled = IsTablesFilled();
            if (filled)
            {
                CalculateFinalResult();
            }
            else
            {
                ClearVerdictTable(UtilConfig.AssistantAdult);
                ClearVerdictTable(UtilConfig.AssistantNenotal);
            }
            if (filled != bPreFilled)
            {
                bPreFilled = filled;
                TableFilled.Invoke(this, null);
            }
        }

        /// <summary>
        /// Reads stored means and deviations from the four arrays rather than the grid, so tables
        /// not on screen take part; missing text counts as 0. Each pair holds the neonatal slot
        /// first and the other-mode slot second, and the loop index selects the pair element, the
        /// flag and the verdict row together.
        /// </summary>
        private void CalculateFinalResult()
        {
            double[] stdOfBStartSys = new double[] { DoubleParse(tables[0][stdSys[UtilConfig.AssistantNenotal]]), DoubleParse(tables[0][stdSys[UtilConfig.AssistantAdult]]) };
            double[] stdOfBStartDias = new double[] { DoubleParse(tables[0][stdDias[UtilConfig.AssistantNenotal]]), DoubleParse(tables[0][stdDias[UtilConfig.AssistantAdult]]) };
            double[] stdOfBEndSys = new double[] { DoubleParse(tables[3][stdSys[UtilConfig.AssistantNenotal]]), DoubleParse(tables[3][stdSys[UtilConfig.AssistantAdult]]) };
            double[] stdOfBEndDias = new double[] { DoubleParse(tables[3][stdDias[UtilConfig.AssistantNenotal]]), DoubleParse(tables[3][stdDias[UtilConfig.AssistantAdult]]) };

            double[] meanOfBSys = new double[] { DoubleParse(tables[0][meanSys[UtilConfig.AssistantNenotal]]), DoubleParse(tables[0][meanSys[UtilConfig.AssistantAdult]]) };
            double[] meanOfBDias = new double[] { DoubleParse(tables[0][meanDias[UtilConfig.AssistantNenotal]]), DoubleParse(tables[0][meanDias[UtilConfig.AssistantAdult]]) };
            double[] meanOfEBSys = new double[] { DoubleParse(tables[3][meanSys[UtilConfig.AssistantNenotal]]), DoubleParse(tables[3][meanSys[UtilConfig.AssistantAdult]]) };
            double[] meanOfEBDias = new double[] { DoubleParse(tables[3][meanDias[UtilConfig.AssistantNenotal]]), DoubleParse(tables[3][meanDias[UtilConfig.AssistantAdult]]) };

            double[] meanOfAStartSys = new double[] { DoubleParse(tables[1][meanSys[UtilConfig.AssistantNenotal]]), DoubleParse(tables[1][meanSys[UtilConfig.AssistantAdult]]) };
            double[] meanOfAStartDias = new double[] { DoubleParse(tables[1][meanDias[UtilConfig.AssistantNenotal]]), DoubleParse(tables[1][meanDias[UtilConfig.AssistantAdult]]) };
            double[] meanOfAEndSys = new double[] { DoubleParse(tables[2][meanSys[UtilConfig.AssistantNenotal]]), DoubleParse(tables[2][meanSys[UtilConfig.AssistantAdult]]) };
            double[] meanOfAEndDias = new double[] { DoubleParse(tables[2][meanDias[UtilConfig.AssistantNenotal]]), DoubleParse(tables[2][meanDias[UtilConfig.AssistantAdult]]) };


            // For each mode it shows the B deviations of both phases, the gap between the B start
            // and B end means, and the gap between the A start and A end means. Deviations and B
            // gaps are judged against 2 and A gaps against 5. Example: a B start systolic mean of
            // 120.30 against a B end mean of 118.10 gives 2.2, shown red.
            for (int i = 0; i < 2; i++) {
                //判断出B初始标准差
                if (isBStartSD[i] == true)
                {
                    ShowResult(i, stdOfBStartSys[i], "colStdOfBStartSys");
                    ShowResult(i, stdOfBStartDias[i], "colStdOfBStartDias");
                }
                else
                {
                    ClearResult(i, "colStdOfBStartSys");
                    ClearResult(i, "colStdOfBStartDias");
                }

                //判断出B结束标准差
                if (isBEndSD[i] == true)
                {
                    ShowResult(i, stdOfBEndSys[i], "colStdOfBEndSys");
                    ShowResult(i, stdOfBEndDias[i], "colStdOfBEndDias");
                }
                else
                {
                    ClearResult(i, "colStdOfBEndSys");
                    ClearResult(i, "colStdOfBEndDias");
                }

                //判断出B初始值和B结束值均值的差值
                if (isBEndSD[i] == true && isBStartSD[i] == true)
                {
                    double value = Math.Abs(meanOfBSys[i] - meanOfEBSys[i]);
                    ShowResult(i, value, "colMeanOfBSys");

                    value = Math.Abs(meanOfBDias[i] - meanOfEBDias[i]);
                    ShowResult(i, value, "colMeanOfBDias");
                }
                else
                {
                    ClearResult(i, "colMeanOfBSys");
                    ClearResult(i, "colMeanOfBDias");
                }

                //判断A初始值和A结束值的差值
                if (isAMeanDiff[i] == true)
                {
                    double value = Math.Abs(meanOfAStartSys[i] - meanOfAEndSys[i]);
                    // Example: A means of 124.96 and 120.00 differ by 4.96, which rounds to 5.0;
                    // that does not exceed the limit of 5, so it passes.
                    ShowResult(i, value, "colMeanOfASys", 5);

                    value = Math.Abs(meanOfAStartDias[i] - meanOfAEndDias[i]);
                    ShowResult(i, value, "colMeanOfADias", 5);
                }
                else
                {
                    ClearResult(i, "colMeanOfASys");
                    ClearResult(i, "colMeanOfADias");
                }
            }
        }

        /// <summary>
        /// Rounds to one decimal before comparing, so 2.04 shows "2.0" and passes while 2.06 shows
        /// "2.1" in red. The colour is set on every call, so a value that passes again gets the
        /// normal text colour back.
        /// </summary>
        private void ShowResult(int age, double value, string colName, double limit = 2)
        {
            value = Math.Round(value, 1);
            int pass;
            if (value <= limit)
            {
                pass = 1;
            }
            else
            {
                pass = 0;
            }
            verdictGridView.Rows[age].Cells[colName].Value = value.ToString("0.0");

            Color color = (pass == 1) ? SystemColors.ControlText : Color.Red;
            verdictGridView.Rows[age].Cells[colName].Style.ForeColor = color;

        }

        /// <summary>
        /// Clears only the value; the text colour from an earlier ShowResult stays on the cell.
        /// </summary>
        private void ClearResult(int age, string colName)
        {
            verdictGridView.Rows[age].Cells[colName].Value = null;
        }

        /// <summary>
        /// Returns 0 for null or for text that double.TryParse rejects under the current culture,
        /// so blank slots count as 0.
        /// </summary>
        private double DoubleParse(object obj)
        {
            if (obj != null && double.TryParse(obj.ToString(), out double value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// Clears the verdict row given by type, keeping column 0's mode label; callers pass the
        /// UtilConfig mode constants as row numbers.
        /// </summary>
        private void ClearVerdictTable(int type)
        {
            for (int i = 1; i < verdictGridView.ColumnCount; ++i)
            {
                verdictGridView.Rows[type].Cells[i].Value = null;
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Device callback. The first Busy after a Finish colours the column for testColIndex; the
        /// Finish that follows moves to the next test and tells the device either to wait for the
        /// next measurement or, past test 20, to finish the run. Statuses that break this
        /// alternation change nothing.
        /// </summary>
        private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            Console.WriteLine(String.Format("[{0}]: index{1}, Next?{2}", status, testColIndex, isNext));
            if (status == BPAStatus.Busy && isNext == false)
            {
                isNext = true;
                UpdateTestBackColor();
            }

            if (status == BPAStatus.Finish && isNext == true)
            {
                isNext = false;
                testColIndex++;
                // Example: the Finish of test 20 moves testColIndex to 21, which is past
                // testNumber, so the device is told to finish instead of waiting.
                if (testColIndex > testNumber)
                {
                    ((AssistantDeviceBPA700)IAssistantDevice.Instance).InvokeFinish();
                    return;
                }
                ((AssistantDeviceBPA700)IAssistantDevice.Instance).SetTestWaitNext();
            }
        }

        /// <summary>
        /// Columns 0 to 2 and 23 to 24 hold labels or computed results and are not checked. Empty
        /// input is allowed so a cell can be cleared; anything else must parse as an int of at
        /// least 0, so "-5" or "12.5" cancels the commit and keeps the editor open.
        /// </summary>
        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 0 || e.ColumnIndex == 1 || e.ColumnIndex == 2
                || e.ColumnIndex == 23 || e.ColumnIndex == 24)
                return;
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
                return;
            if (!int.TryParse(e.FormattedValue.ToString(), out int result) || result < 0)
            {
                e.Cancel = true;
            }
        }

        private void onDisplayCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            isEditing = true;
        }

        /// <summary>
        /// On the table-switch path EndEdit does not check the fill state, so CheckTablesFilled
        /// runs again here; isEditing is cleared last.
        /// </summary>
        private void onDisplayCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            EndEdit();
            CheckTablesFilled();
            isEditing = false;
        }
        /// <summary>
        /// The Delete key clears each selected cell outside column 0 that is not read-only, which
        /// skips the label and result columns; EndEdit then recalculates only the current row.
        /// </summary>
        private void onSectionDelete(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    if (cell.ColumnIndex > 0 && !cell.ReadOnly)
                        cell.Value = null;
                }
                EndEdit();
            }
        }

        /// <summary>
        /// Runs both for the radio losing the check and for the one gaining it, and finds whichever
        /// radio is checked; with none checked, currentIndex is left as is. When the table differs
        /// from previousTableIndex, EndEdit commits the pending edit before the grid is overwritten
        /// with the new table's array.
        /// </summary>
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            if (radioBStart.Checked)
                currentIndex = (int)radioBStart.Tag;
            else if (radioAStart.Checked)
                currentIndex = (int)radioAStart.Tag;
            else if (radioAEnd.Checked)
                currentIndex = (int)radioAEnd.Tag;
            else if (radioBEnd.Checked)
                currentIndex = (int)radioBEnd.Tag;
            if (previousTableIndex != currentIndex)
            {
                EndEdit();
                LoadValuesTable(tables[currentIndex]);
            }
        }

        /// <summary>
        /// TableFilled handler subscribed in the constructor; it keeps the verdict panel's
        /// visibility in step with bPreFilled.
        /// </summary>
        private void onDynamicVerdictTable(object sender, EventArgs e)
        {
            EnableVerdictTable();

        }
        #endregion

        #region Generated Code

        /// <summary>
        /// Container for non-visual components, disposed together with the control.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Disposes components only when disposing is true, then lets the base class release the
        /// control and its children.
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
        /// Builds a top panel with the four table radios and two offset spin boxes ranging from -20
        /// to 20, and a split container with the 25-column data grid above and the 9-column verdict
        /// grid below; the verdict grid and its title start hidden. The data grid's column order
        /// fixes the index constants: 0 indicator, 1 and 2 labels, 3 to 22 tests, 23 mean, 24
        /// deviation.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            panel1 = new Panel();
            textEnvelopeDias = new Label();
            numEnvelopDiastolic = new SelectableNumericUpDown();
            numEnvelopSystolic = new SelectableNumericUpDown();
            textEnvelopeSys = new Label();
            textArrow3 = new Label();
            textArrow2 = new Label();
            textArrow1 = new Label();
            radioBEnd = new RadioButton();
            radioAEnd = new RadioButton();
            radioAStart = new RadioButton();
            radioBStart = new RadioButton();
            splitContainer = new SplitContainer();
            dataGridView = new MyDataGridView();
            colIndicate = new DataGridViewTextBoxColumn();
            colHumanType = new DataGridViewTextBoxColumn();
            colResultName = new DataGridViewTextBoxColumn();
            colIndex01 = new DataGridViewTextBoxColumn();
            colIndex02 = new DataGridViewTextBoxColumn();
            colIndex03 = new DataGridViewTextBoxColumn();
            colIndex04 = new DataGridViewTextBoxColumn();
            colIndex05 = new DataGridViewTextBoxColumn();
            colIndex06 = new DataGridViewTextBoxColumn();
            colIndex07 = new DataGridViewTextBoxColumn();
            colIndex08 = new DataGridViewTextBoxColumn();
            colIndex09 = new DataGridViewTextBoxColumn();
            colIndex10 = new DataGridViewTextBoxColumn();
            colIndex11 = new DataGridViewTextBoxColumn();
            colIndex12 = new DataGridViewTextBoxColumn();
            colIndex13 = new DataGridViewTextBoxColumn();
            colIndex14 = new DataGridViewTextBoxColumn();
            colIndex15 = new DataGridViewTextBoxColumn();
            colIndex16 = new DataGridViewTextBoxColumn();
            colIndex17 = new DataGridViewTextBoxColumn();
            colIndex18 = new DataGridViewTextBoxColumn();
            colIndex19 = new DataGridViewTextBoxColumn();
            colIndex20 = new DataGridViewTextBoxColumn();
            colMeans = new DataGridViewTextBoxColumn();
            colStandardDeviation = new DataGridViewTextBoxColumn();
            verdictGridView = new MyDataGridView();
            colType = new DataGridViewTextBoxColumn();
            colStdOfBStartSys = new DataGridViewTextBoxColumn();
            colStdOfBStartDias = new DataGridViewTextBoxColumn();
            colStdOfBEndSys = new DataGridViewTextBoxColumn();
            colStdOfBEndDias = new DataGridViewTextBoxColumn();
            colMeanOfBSys = new DataGridViewTextBoxColumn();
            colMeanofBDias = new DataGridViewTextBoxColumn();
            colMeanOfASys = new DataGridViewTextBoxColumn();
            colMeanOfADias = new DataGridViewTextBoxColumn();
            panelVerdictTitle = new Panel();
            label1 = new Label();
            panel1.SuspendLayout();
            ((ISupportInitialize)numEnvelopDiastolic).BeginInit();
            ((ISupportInitialize)numEnvelopSystolic).BeginInit();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((ISupportInitialize)dataGridView).BeginInit();
            ((ISupportInitialize)verdictGridView).BeginInit();
            panelVerdictTitle.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(textEnvelopeDias);
            panel1.Controls.Add(numEnvelopDiastolic);
            panel1.Controls.Add(numEnvelopSystolic);
            panel1.Controls.Add(textEnvelopeSys);
            panel1.Controls.Add(textArrow3);
            panel1.Controls.Add(textArrow2);
            panel1.Controls.Add(textArrow1);
            panel1.Controls.Add(radioBEnd);
            panel1.Controls.Add(radioAEnd);
            panel1.Controls.Add(radioAStart);
            panel1.Controls.Add(radioBStart);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(546, 50);
            panel1.TabIndex = 1;
            // 
            // textEnvelopeDias
            // 
            textEnvelopeDias.Location = new Point(133, -1);
            textEnvelopeDias.Margin = new Padding(0);
            textEnvelopeDias.Name = "textEnvelopeDias";
            textEnvelopeDias.Size = new Size(79, 23);
            textEnvelopeDias.TabIndex = 6;
            textEnvelopeDias.Text = "舒张压偏移";
            textEnvelopeDias.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numEnvelopDiastolic
            // 
            numEnvelopDiastolic.Font = new Font("Segoe UI", 9F);
            numEnvelopDiastolic.Location = new Point(212, 0);
            numEnvelopDiastolic.Margin = new Padding(0);
            numEnvelopDiastolic.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            numEnvelopDiastolic.Minimum = new decimal(new int[] { 20, 0, 0, int.MinValue });
            numEnvelopDiastolic.Name = "numEnvelopDiastolic";
            numEnvelopDiastolic.Size = new Size(45, 23);
            numEnvelopDiastolic.TabIndex = 4;
            // 
            // numEnvelopSystolic
            // 
            numEnvelopSystolic.Font = new Font("Segoe UI", 9F);
            numEnvelopSystolic.Location = new Point(77, 0);
            numEnvelopSystolic.Margin = new Padding(0);
            numEnvelopSystolic.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            numEnvelopSystolic.Minimum = new decimal(new int[] { 20, 0, 0, int.MinValue });
            numEnvelopSystolic.Name = "numEnvelopSystolic";
            numEnvelopSystolic.Size = new Size(45, 23);
            numEnvelopSystolic.TabIndex = 5;
            // 
            // textEnvelopeSys
            // 
            textEnvelopeSys.Location = new Point(1, -1);
            textEnvelopeSys.Margin = new Padding(0);
            textEnvelopeSys.Name = "textEnvelopeSys";
            textEnvelopeSys.Size = new Size(74, 23);
            textEnvelopeSys.TabIndex = 3;
            textEnvelopeSys.Text = "收缩压偏移";
            textEnvelopeSys.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textArrow3
            // 
            textArrow3.AutoSize = true;
            textArrow3.Location = new Point(242, 26);
            textArrow3.Margin = new Padding(0);
            textArrow3.Name = "textArrow3";
            textArrow3.Size = new Size(17, 15);
            textArrow3.TabIndex = 2;
            textArrow3.Text = "→";
            // 
            // textArrow2
            // 
            textArrow2.AutoSize = true;
            textArrow2.Location = new Point(155, 26);
            textArrow2.Margin = new Padding(0);
            textArrow2.Name = "textArrow2";
            textArrow2.Size = new Size(17, 15);
            textArrow2.TabIndex = 2;
            textArrow2.Text = "→";

            // 
            // textArrow1
            // 
            textArrow1.AutoSize = true;
            textArrow1.Font = new Font("Segoe UI", 9F);
            textArrow1.Location = new Point(67, 26);
            textArrow1.Margin = new Padding(0);
            textArrow1.Name = "textArrow1";
            textArrow1.Size = new Size(17, 15);
            textArrow1.TabIndex = 2;
            textArrow1.Text = "→";
            // 
            // radioBEnd
            // 
            radioBEnd.AutoSize = true;
            radioBEnd.Location = new Point(262, 24);
            radioBEnd.Name = "radioBEnd";
            radioBEnd.Size = new Size(71, 19);
            radioBEnd.TabIndex = 1;
            radioBEnd.Text = "B结束值";
            radioBEnd.UseVisualStyleBackColor = true;
            radioBEnd.CheckedChanged += onRadioBtnCheckedChange;
            // 
            // radioAEnd
            // 
            radioAEnd.AutoSize = true;
            radioAEnd.Location = new Point(175, 24);
            radioAEnd.Name = "radioAEnd";
            radioAEnd.Size = new Size(72, 19);
            radioAEnd.TabIndex = 1;
            radioAEnd.Text = "A结束值";
            radioAEnd.UseVisualStyleBackColor = true;
            radioAEnd.CheckedChanged += onRadioBtnCheckedChange;
            // 
            // radioAStart
            // 
            radioAStart.AutoSize = true;
            radioAStart.Location = new Point(87, 24);
            radioAStart.Name = "radioAStart";
            radioAStart.Size = new Size(72, 19);
            radioAStart.TabIndex = 1;
            radioAStart.Text = "A初始值";
            radioAStart.UseVisualStyleBackColor = true;
            radioAStart.CheckedChanged += onRadioBtnCheckedChange;
            // 
            // radioBStart
            // 
            radioBStart.AutoSize = true;
            radioBStart.Checked = true;
            radioBStart.Location = new Point(1, 24);
            radioBStart.Name = "radioBStart";
            radioBStart.Size = new Size(71, 19);
            radioBStart.TabIndex = 0;
            radioBStart.TabStop = true;
            radioBStart.Text = "B初始值";
            radioBStart.UseVisualStyleBackColor = true;
            radioBStart.CheckedChanged += onRadioBtnCheckedChange;
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Location = new Point(0, 50);
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(dataGridView);
            splitContainer.Panel1MinSize = 120;
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(verdictGridView);
            splitContainer.Panel2.Controls.Add(panelVerdictTitle);
            splitContainer.Panel2MinSize = 60;
            splitContainer.Size = new Size(546, 296);
            splitContainer.SplitterDistance = 138;
            splitContainer.SplitterWidth = 14;
            splitContainer.TabIndex = 7;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridView.BorderStyle = BorderStyle.None;
            dataGridView.CausesValidation = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 9F);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { colIndicate, colHumanType, colResultName, colIndex01, colIndex02, colIndex03, colIndex04, colIndex05, colIndex06, colIndex07, colIndex08, colIndex09, colIndex10, colIndex11, colIndex12, colIndex13, colIndex14, colIndex15, colIndex16, colIndex17, colIndex18, colIndex19, colIndex20, colMeans, colStandardDeviation });
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.EditMode = DataGridViewEditMode.EditOnKeystroke;
            dataGridView.Location = new Point(0, 0);
            dataGridView.MinimumSize = new Size(0, 120);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.RowHeadersWidth = 62;
            dataGridView.RowTemplate.Height = 24;
            dataGridView.Size = new Size(546, 138);
            dataGridView.TabIndex = 0;
            dataGridView.CellBeginEdit += onDisplayCellBeginEdit;
            dataGridView.CellEndEdit += onDisplayCellEndEdit;
            dataGridView.CellValidating += onDataGridViewCellValidating;
            dataGridView.KeyDown += onSectionDelete;
            // 
            // colIndicate
            // 
            colIndicate.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colIndicate.FillWeight = 8F;
            colIndicate.HeaderText = "";
            colIndicate.MinimumWidth = 8;
            colIndicate.Name = "colIndicate";
            colIndicate.ReadOnly = true;
            colIndicate.Width = 20;
            // 
            // colHumanType
            // 
            colHumanType.HeaderText = "";
            colHumanType.Name = "colHumanType";
            colHumanType.ReadOnly = true;
            colHumanType.Width = 150;
            // 
            // colResultName
            // 
            colResultName.HeaderText = "";
            colResultName.MinimumWidth = 8;
            colResultName.Name = "colResultName";
            colResultName.ReadOnly = true;
            colResultName.Width = 150;
            // 
            // colIndex01
            // 
            colIndex01.HeaderText = "colIndex01";
            colIndex01.MinimumWidth = 8;
            colIndex01.Name = "colIndex01";
            colIndex01.Width = 50;
            // 
            // colIndex02
            // 
            colIndex02.HeaderText = "colIndex02";
            colIndex02.MinimumWidth = 8;
            colIndex02.Name = "colIndex02";
            colIndex02.Width = 150;
            // 
            // colIndex03
            // 
            colIndex03.HeaderText = "colIndex03";
            colIndex03.MinimumWidth = 8;
            colIndex03.Name = "colIndex03";
            colIndex03.Width = 150;
            // 
            // colIndex04
            // 
            colIndex04.HeaderText = "colIndex04";
            colIndex04.MinimumWidth = 8;
            colIndex04.Name = "colIndex04";
            colIndex04.Width = 150;
            // 
            // colIndex05
            // 
            colIndex05.HeaderText = "colIndex05";
            colIndex05.MinimumWidth = 8;
            colIndex05.Name = "colIndex05";
            colIndex05.Width = 150;
            // 
            // colIndex06
            // 
            colIndex06.HeaderText = "colIndex06";
            colIndex06.MinimumWidth = 8;
            colIndex06.Name = "colIndex06";
            colIndex06.Width = 150;
            // 
            // colIndex07
            // 
            colIndex07.HeaderText = "colIndex07";
            colIndex07.MinimumWidth = 8;
            colIndex07.Name = "colIndex07";
            colIndex07.Width = 150;
            // 
            // colIndex08
            // 
            colIndex08.HeaderText = "colIndex08";
            colIndex08.MinimumWidth = 8;
            colIndex08.Name = "colIndex08";
            colIndex08.Width = 150;
            // 
            // colIndex09
            // 
            colIndex09.HeaderText = "colIndex09";
            colIndex09.MinimumWidth = 8;
            colIndex09.Name = "colIndex09";
            colIndex09.Width = 150;
            // 
            // colIndex10
            // 
            colIndex10.HeaderText = "colIndex10";
            colIndex10.MinimumWidth = 8;
            colIndex10.Name = "colIndex10";
            colIndex10.Width = 150;
            // 
            // colIndex11
            // 
            colIndex11.HeaderText = "colIndex11";
            colIndex11.MinimumWidth = 8;
            colIndex11.Name = "colIndex11";
            colIndex11.Width = 150;
            // 
            // colIndex12
            // 
            colIndex12.HeaderText = "colIndex12";
            colIndex12.MinimumWidth = 8;
            colIndex12.Name = "colIndex12";
            colIndex12.Width = 150;
            // 
            // colIndex13
            // 
            colIndex13.HeaderText = "colIndex13";
            colIndex13.MinimumWidth = 8;
            colIndex13.Name = "colIndex13";
            colIndex13.Width = 150;
            // 
            // colIndex14
            // 
            colIndex14.HeaderText = "colIndex14";
            colIndex14.MinimumWidth = 8;
            colIndex14.Name = "colIndex14";
            colIndex14.Width = 150;
            // 
            // colIndex15
            // 
            colIndex15.HeaderText = "colIndex15";
            colIndex15.MinimumWidth = 8;
            colIndex15.Name = "colIndex15";
            colIndex15.Width = 150;
            // 
            // colIndex16
            // 
            colIndex16.HeaderText = "colIndex16";
            colIndex16.MinimumWidth = 8;
            colIndex16.Name = "colIndex16";
            colIndex16.Width = 150;
            // 
            // colIndex17
            // 
            colIndex17.HeaderText = "colIndex17";
            colIndex17.MinimumWidth = 8;
            colIndex17.Name = "colIndex17";
            colIndex17.Width = 150;
            // 
            // colIndex18
            // 
            colIndex18.HeaderText = "colIndex18";
            colIndex18.MinimumWidth = 8;
            colIndex18.Name = "colIndex18";
            colIndex18.Width = 150;
            // 
            // colIndex19
            // 
            colIndex19.HeaderText = "colIndex19";
            colIndex19.MinimumWidth = 8;
            colIndex19.Name = "colIndex19";
            colIndex19.Width = 150;
            // 
            // colIndex20
            // 
            colIndex20.HeaderText = "colIndex20";
            colIndex20.MinimumWidth = 8;
            colIndex20.Name = "colIndex20";
            colIndex20.Width = 150;
            // 
            // colMeans
            // 
            colMeans.HeaderText = "平均值";
            colMeans.MinimumWidth = 8;
            colMeans.Name = "colMeans";
            colMeans.ReadOnly = true;
            colMeans.Width = 120;
            // 
            // colStandardDeviation
            // 
            colStandardDeviation.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colStandardDeviation.HeaderText = "标准差";
            colStandardDeviation.MinimumWidth = 120;
            colStandardDeviation.Name = "colStandardDeviation";
            colStandardDeviation.ReadOnly = true;
            // 
            // verdictGridView
            // 
            verdictGridView.AllowUserToAddRows = false;
            verdictGridView.AllowUserToDeleteRows = false;
            verdictGridView.AllowUserToResizeRows = false;
            verdictGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            verdictGridView.BorderStyle = BorderStyle.None;
            verdictGridView.CausesValidation = false;
            verdictGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            verdictGridView.Columns.AddRange(new DataGridViewColumn[] { colType, colStdOfBStartSys, colStdOfBStartDias, colStdOfBEndSys, colStdOfBEndDias, colMeanOfBSys, colMeanofBDias, colMeanOfASys, colMeanOfADias });
            verdictGridView.Dock = DockStyle.Fill;
            verdictGridView.Location = new Point(0, 15);
            verdictGridView.Name = "verdictGridView";
            verdictGridView.RowHeadersVisible = false;
            verdictGridView.RowTemplate.Height = 24;
            verdictGridView.Size = new Size(546, 129);
            verdictGridView.TabIndex = 2;
            verdictGridView.Visible = false;
            // 
            // colType
            // 
            colType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colType.FillWeight = 12F;
            colType.HeaderText = "";
            colType.Name = "colType";
            colType.ReadOnly = true;
            colType.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colStdOfBStartSys
            // 
            colStdOfBStartSys.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colStdOfBStartSys.FillWeight = 11F;
            colStdOfBStartSys.HeaderText = "B初始收缩压 标准差";
            colStdOfBStartSys.Name = "colStdOfBStartSys";
            colStdOfBStartSys.ReadOnly = true;
            colStdOfBStartSys.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colStdOfBStartDias
            // 
            colStdOfBStartDias.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colStdOfBStartDias.FillWeight = 11F;
            colStdOfBStartDias.HeaderText = "B初始舒张压 标准差";
            colStdOfBStartDias.Name = "colStdOfBStartDias";
            colStdOfBStartDias.ReadOnly = true;
            colStdOfBStartDias.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colStdOfBEndSys
            // 
            colStdOfBEndSys.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colStdOfBEndSys.FillWeight = 11F;
            colStdOfBEndSys.HeaderText = "B结束收缩压 标准差";
            colStdOfBEndSys.Name = "colStdOfBEndSys";
            colStdOfBEndSys.ReadOnly = true;
            colStdOfBEndSys.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colStdOfBEndDias
            // 
            colStdOfBEndDias.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colStdOfBEndDias.FillWeight = 11F;
            colStdOfBEndDias.HeaderText = "B结束舒张压 标准差";
            colStdOfBEndDias.Name = "colStdOfBEndDias";
            colStdOfBEndDias.ReadOnly = true;
            colStdOfBEndDias.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colMeanOfBSys
            // 
            colMeanOfBSys.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colMeanOfBSys.FillWeight = 11F;
            colMeanOfBSys.HeaderText = "B收缩压 平均值之间的绝对差值";
            colMeanOfBSys.Name = "colMeanOfBSys";
            colMeanOfBSys.ReadOnly = true;
            colMeanOfBSys.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colMeanofBDias
            // 
            colMeanofBDias.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colMeanofBDias.FillWeight = 11F;
            colMeanofBDias.HeaderText = "B舒张压 平均值之间的绝对差值";
            colMeanofBDias.Name = "colMeanofBDias";
            colMeanofBDias.ReadOnly = true;
            colMeanofBDias.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colMeanOfASys
            // 
            colMeanOfASys.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colMeanOfASys.FillWeight = 11F;
            colMeanOfASys.HeaderText = "A收缩压 平均值之间的绝对差值";
            colMeanOfASys.Name = "colMeanOfASys";
            colMeanOfASys.ReadOnly = true;
            colMeanOfASys.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colMeanOfADias
            // 
            colMeanOfADias.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colMeanOfADias.FillWeight = 11F;
            colMeanOfADias.HeaderText = "A舒张压 平均值之间的绝对差值";
            colMeanOfADias.Name = "colMeanOfADias";
            colMeanOfADias.ReadOnly = true;
            colMeanOfADias.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // panelVerdictTitle
            // 
            panelVerdictTitle.Controls.Add(label1);
            panelVerdictTitle.Dock = DockStyle.Top;
            panelVerdictTitle.Location = new Point(0, 0);
            panelVerdictTitle.Name = "panelVerdictTitle";
            panelVerdictTitle.Size = new Size(546, 15);
            panelVerdictTitle.TabIndex = 2;
            panelVerdictTitle.Visible = false;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(1, 0);
            label1.Name = "label1";
            label1.Size = new Size(59, 15);
            label1.TabIndex = 1;
            label1.Text = "判断表格";
            // 
            // TestSettingViewer_YY_9706_230_2_30_201_12_1_107
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer);
            Controls.Add(panel1);
            Font = new Font("Segoe UI", 9F);
            MinimumSize = new Size(546, 290);
            Name = "TestSettingViewer_YY_9706_230_2_30_201_12_1_107";
            Size = new Size(546, 346);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)numEnvelopDiastolic).EndInit();
            ((ISupportInitialize)numEnvelopSystolic).EndInit();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ((ISupportInitialize)dataGridView).EndInit();
            ((ISupportInitialize)verdictGridView).EndInit();
            panelVerdictTitle.ResumeLayout(false);
            panelVerdictTitle.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Assigned only in InitializeComponent; both grids are MyDataGridView instances.
        /// </summary>
        private MyDataGridView dataGridView;
        private Panel panel1;
        private RadioButton radioAStart;
        private RadioButton radioBStart;
        private RadioButton radioBEnd;
        private RadioButton radioAEnd;
        private Label textArrow3;
        private Label textArrow2;
        private Label textArrow1;
        private Label textEnvelopeSys;
        private Label textEnvelopeDias;
        private SelectableNumericUpDown numEnvelopDiastolic;
        private SelectableNumericUpDown numEnvelopSystolic;
        private MyDataGridView verdictGridView;
        private SplitContainer splitContainer;
        private Label label1;
        private Panel panelVerdictTitle;
        private DataGridViewTextBoxColumn colIndicate;
        private DataGridViewTextBoxColumn colHumanType;
        private DataGridViewTextBoxColumn colResultName;
        private DataGridViewTextBoxColumn colIndex01;
        private DataGridViewTextBoxColumn colIndex02;
        private DataGridViewTextBoxColumn colIndex03;
        private DataGridViewTextBoxColumn colIndex04;
        private DataGridViewTextBoxColumn colIndex05;
        private DataGridViewTextBoxColumn colIndex06;
        private DataGridViewTextBoxColumn colIndex07;
        private DataGridViewTextBoxColumn colIndex08;
        private DataGridViewTextBoxColumn colIndex09;
        private DataGridViewTextBoxColumn colIndex10;
        private DataGridViewTextBoxColumn colIndex11;
        private DataGridViewTextBoxColumn colIndex12;
        private DataGridViewTextBoxColumn colIndex13;
        private DataGridViewTextBoxColumn colIndex14;
        private DataGridViewTextBoxColumn colIndex15;
        private DataGridViewTextBoxColumn colIndex16;
        private DataGridViewTextBoxColumn colIndex17;
        private DataGridViewTextBoxColumn colIndex18;
        private DataGridViewTextBoxColumn colIndex19;
        private DataGridViewTextBoxColumn colIndex20;
        private DataGridViewTextBoxColumn colMeans;
        private DataGridViewTextBoxColumn colStandardDeviation;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colStdOfBStartSys;
        private DataGridViewTextBoxColumn colStdOfBStartDias;
        private DataGridViewTextBoxColumn colStdOfBEndSys;
        private DataGridViewTextBoxColumn colStdOfBEndDias;
        private DataGridViewTextBoxColumn colMeanOfBSys;
        private DataGridViewTextBoxColumn colMeanofBDias;
        private DataGridViewTextBoxColumn colMeanOfASys;
        private DataGridViewTextBoxColumn colMeanOfADias;

        #endregion

    }
}
