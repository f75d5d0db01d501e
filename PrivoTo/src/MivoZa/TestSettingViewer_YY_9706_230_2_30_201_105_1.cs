/*
 * Runs one blood-pressure test screen with four cases: neonatal or other patient, each in a normal
 * or single-fault condition. The checked radio's Tag gives the case index used by every per-case
 * list. A multimedia timer samples MainForm.Instance.Pressure and counts each tick as 0.01 s.
 * onOutputTimer counts time at or above the threshold, and once that count is nonzero a
 * determination handler tracks inflation time, deflation time and pressure samples;
 * CalculateResult turns them into a Pass or Fail row in the result grid. A second play zone grid
 * holds per-case rows of pressures, shifts and notes, mirrored in playZoneData with a check mark
 * and captured curve points, and switching case saves the shown grids and curve into the old case
 * before reloading the new one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using PrivoTo;

namespace MivoZa
{
    public partial class TestSettingViewer_YY_9706_230_2_30_201_105_1 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Values double as the radio buttons' Tag and as currentIndex. Their order (neonatal
        /// normal, neonatal single fault, other normal, other single fault) matches tables,
        /// playZoneData, the systolic and diastolic arrays and the names SaveTestResult writes, so
        /// indices 0 and 2 are the normal cases.
        /// </summary>
        enum RadioIndex
        {
            radioNeonatalNormal,
            radioNeonatalSingleFault,
            radioOtherNormal,
            radioOtherSingleFault,
        }

        /// <summary>
        /// Numeric values are stored in condiction, 0 for the normal cases and 1 for the
        /// single-fault cases; StartTest picks one from currentIndex.
        /// </summary>
        enum Condition
        {
            Normal,
            SingleFault
        }

        /// <summary>
        /// TableSelected is raised by LoadGraph with the stored curve arrays of the current play
        /// zone row; with no subscriber it is skipped.
        /// </summary>
        public delegate void TableSelectedHandler(double[] x, double[] y);
        public EventHandler TestCompleted;
        public TableSelectedHandler TableSelected;

        /// <summary>
        /// Used by EnableBtn and UpdateResultText to re-post themselves onto the UI thread through
        /// BeginInvoke when called from another thread.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);
        public delegate void updateResultText();

        /// <summary>
        /// Wraps BPTestHandler and is handed out through BloodPressureCallback.
        /// </summary>
        private PelbeNor.BPTestCallback bloodPressureCb;

        /// <summary>
        /// Drives the three tick handlers attached in the constructor; StartTest starts it and
        /// StopTest stops it.
        /// </summary>
        private Multimedia.Timer timer = new Multimedia.Timer();

        /// <summary>
        /// Seconds with pressure at or above threshold since the last InitCounter. While it is zero
        /// both determination handlers return early, so a cycle only begins once pressure first
        /// reaches the threshold.
        /// </summary>
        private double outputCounter = 0;
        /// <summary>
        /// Seconds summed on ticks whose previous sample was below threshold; CalculateResult
        /// copies it into deflatedTime.
        /// </summary>
        private double deflatedCounter = 0;
        /// <summary>
        /// Set only as a side effect of reading IsAdult: 15 for the other-patient cases, 5 for the
        /// neonatal ones.
        /// </summary>
        private int threshold = 0;        // 判断阈值
        private int condiction = 0;           // 0正常，1单一故障
        private double inflatingTime = 0;     // 充气时间
        private double deflatedTime = 0;       // 泄气时间
        /// <summary>
        /// Set once a single-fault result is calculated, so StopTest does not calculate it a second
        /// time; StartTest clears it.
        /// </summary>
        private bool isSingleFaultCalculate = false;
        /// <summary>
        /// Whether the previous tick's pressure was at or above threshold.
        /// </summary>
        private bool bHigh = false;
        /// <summary>
        /// Set when pressure falls from at or above threshold to below it, marking the deflation
        /// phase; cleared when a result is calculated.
        /// </summary>
        private bool bLimit = false;

        /// <summary>
        /// Pressure samples kept during the single-fault deflation phase while deflatedCounter is
        /// at most deflatedRemainTime; BelowThreshold and ReliefPressure read it, and InitCounter
        /// replaces it with a new list.
        /// </summary>
        private List<double> limitPressureList = new List<double>();

        /// <summary>
        /// "Pass" or "Fail" from the last calculation, written into the colError cell.
        /// </summary>
        private string error = "";
        /// <summary>
        /// Deflation time limit in seconds: normal cases pass at 30 or more, single-fault cases
        /// fail at 30 or more.
        /// </summary>
        private int deflatedRemainTime = 30;

        /// <summary>
        /// Index of the case shown in both grids, taken from the checked radio's Tag.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Case the grids showed before the latest radio change; EndEdit compares it with
        /// currentIndex and sets it equal once the pending edit is committed.
        /// </summary>
        private int previousTableIndex = 0;

        /// <summary>
        /// True between StartTest and StopTest; while set, selection changes do not reload curves.
        /// </summary>
        private bool running = false;

        private int[] totalTimeMax = new int[] { 90, 180 };        // 最大总时间

        /// <summary>
        /// One entry per case, in table order: 70/40 for the neonatal cases, 120/80 for the others.
        /// InitPlayZoneTable and ClearAllPlayZoneTableData index by case; the getters index by
        /// the normal case of the patient type.
        /// </summary>
        private static int[] systolic = new int[] { 70, 70, 120, 120 };
        private static int[] diastolic = new int[] { 40, 40, 80, 80 };
        /// <summary>
        /// Indexed by the UtilConfig assistant constants in PulseVolume.
        /// </summary>
        private static double[] pulseVol = new double[] { 0.6, 1.1 };

        /// <summary>
        /// Shift written into new and reset play zone rows for both systolic and diastolic.
        /// </summary>
        private static int shiftDefault = 0;

        /// <summary>
        /// Result grid contents per case, flattened row by row with four values per row (condition,
        /// inflate, deflate, judgement); SaveValuesTable fills them and LoadValuesTable and
        /// SaveTestResult read them.
        /// </summary>
        private List<object> neonatalNormalTable = new List<object>();
        private List<object> otherNormalTable = new List<object>();
        private List<object> neonatalSingleFaultTable = new List<object>();
        private List<object> otherSingleFaultTable = new List<object>();
        /// <summary>
        /// Holds the four lists above in RadioIndex order, so tables[currentIndex] is the shown
        /// case's list.
        /// </summary>
        private List<List<object>> tables = new List<List<object>>();
        /// <summary>
        /// Per-case play zone rows, one TableData per grid row, holding cell values, the check mark
        /// and captured curve points.
        /// </summary>
        private List<List<TableData>> playZoneData = new List<List<TableData>>();

        /// <summary>
        /// Used both as the number of cases and as the number of result grid columns; both uses
        /// rely on the value 4.
        /// </summary>
        const int TABLE_COUNT = 4;
        /// <summary>
        /// Column positions in the play zone grid, in the order InitializeComponent adds the
        /// columns; PLAY_ZONE_COL_LEN is the cell count of each TableData.
        /// </summary>
        const int TEST_NAME = 0;
        const int CONDITION = 1;
        const int SYSTOLIC_POSITION = 2;
        const int DIASTOLIC_POSITION = 3;
        const int SYSTOLIC_SHIFT_POSITION = 4;
        const int DIASTOLIC_SHIFT_POSITION = 5;
        const int OBSERVED_RESULT = 6;
        const int PLAY_ZONE_COL_LEN = 7;

        /// <summary>
        /// Handlers are attached to the timer in the order output, normal, single fault, so each
        /// tick updates outputCounter before the determination handlers test it. Play zone grid
        /// events are attached later in onFormLoad, not here.
        /// </summary>
        public TestSettingViewer_YY_9706_230_2_30_201_105_1()
        {
            InitializeComponent();

            bloodPressureCb = new PelbeNor.BPTestCallback(BPTestHandler);

            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                // Keeps result rows in the order they were added, which is the order
                // SaveValuesTable stores.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // 初始化时钟
            timer.Resolution = 100;
            // Each tick counts as Period / 1000 = 0.01 s in the counters.
            timer.Period = 10;
            timer.Tick += new EventHandler(onOutputTimer);
            timer.Tick += new EventHandler(onNormalDetermination);
            timer.Tick += new EventHandler(onSingleFaultDetermination);

            // Added in RadioIndex order so tables[(int)Tag] finds the matching list.
            tables.Add(neonatalNormalTable);
            tables.Add(neonatalSingleFaultTable);
            tables.Add(otherNormalTable);
            tables.Add(otherSingleFaultTable);

            // 测试条件Radio按钮赋值
            btnNeonatalNormal.Tag = RadioIndex.radioNeonatalNormal;
            btnNeonatalSingleFault.Tag = RadioIndex.radioNeonatalSingleFault;
            btnOtherNormal.Tag = RadioIndex.radioOtherNormal;
            btnOtherSingleFault.Tag = RadioIndex.radioOtherSingleFault;

            // 初始化表格list
            if (playZoneData.Count == 0)
            {
                // Each case gets an empty list that InitPlayZoneTable fills with one default row.
                for (int i = 0; i < TABLE_COUNT; i++)
                {
                    playZoneData.Add(new List<TableData>());
                }
                InitPlayZoneTable();
            }

            // 第一次运行进入后将光标默认放到第一行第一格
            dataGridViewPlayZone.CurrentCell = dataGridViewPlayZone.Rows[0].Cells[TEST_NAME];
        }

        public PelbeNor.BPTestCallback BloodPressureCallback
        {
            get
            {
                return bloodPressureCb;
            }
        }

        /// <summary>
        /// Reading IsAdult also sets threshold, and Systolic, Diastolic and PulseVolume read it, so
        /// any of these getters refreshes threshold from the checked radio. The setter only checks
        /// a normal radio.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (btnOtherNormal.Checked || btnOtherSingleFault.Checked)
                {
                    threshold = 15;
                    return true;
                }
                else
                {
                    threshold = 5;
                    return false;
                }
            }

            set
            {
                // Checking one radio unchecks the others in panel1, so onRadioBtnCheckedChange
                // runs for each radio that flips.
                if (value == true) btnOtherNormal.Checked = true;
                else btnNeonatalNormal.Checked = true;
            }
        }

        public int Systolic
        {
            get
            {
                // Uses the stored entry for the current play zone row; a blank entry yields -1
                // rather than the default. Stored text that is not a whole number makes
                // Int32.Parse throw. The defaults apply only when the play zone grid has no current
                // cell, the list is empty, or the row lies beyond it.
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> lists = playZoneData[currentIndex];
                    if (lists.Count != 0)
                    {
                        for (int index = 0; index < lists.Count; index++)
                        {
                            if (index == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (lists[index].colValue[SYSTOLIC_POSITION] == null ||
                                    lists[index].colValue[SYSTOLIC_POSITION].ToString() == "") return -1;
                                return Int32.Parse(lists[index].colValue[SYSTOLIC_POSITION].ToString());
                            }
                        }
                    }
                }

                // Falls back to the patient type's normal-case default, e.g. 70 when a neonatal
                // radio is checked.
                if (IsAdult == false) return systolic[(int)RadioIndex.radioNeonatalNormal];
                else return systolic[(int)RadioIndex.radioOtherNormal];
            }
        }

        /// <summary>
        /// Same lookup as Systolic on the diastolic column: blank gives -1, non-integer text
        /// throws, and with no matching stored row the default is 40 for neonatal and 80 otherwise.
        /// </summary>
        public int Diastolic
        {
            get
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> lists = playZoneData[currentIndex];
                    if (lists.Count != 0)
                    {
                        for (int index = 0; index < lists.Count; index++)
                        {
                            if (index == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (lists[index].colValue[DIASTOLIC_POSITION] == null ||
                                    lists[index].colValue[DIASTOLIC_POSITION].ToString() == "") return -1;
                                return Int32.Parse(lists[index].colValue[DIASTOLIC_POSITION].ToString());
                            }
                        }
                    }
                }

                if (IsAdult == false) return diastolic[(int)RadioIndex.radioNeonatalNormal];
                else return diastolic[(int)RadioIndex.radioOtherNormal];
            }
        }

        /// <summary>
        /// Like the pressure getters, this also refreshes threshold through IsAdult.
        /// </summary>
        public double PulseVolume
        {
            get
            {
                if (IsAdult == false) return pulseVol[UtilConfig.AssistantNenotal];
                else return pulseVol[UtilConfig.AssistantAdult];
            }
        }

        /// <summary>
        /// Shift of the current play zone row's systolic column, looked up as in Systolic; blank
        /// gives -1 and no matching row gives shiftDefault.
        /// </summary>
        public int EnvelopeSys
        {
            get
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> lists = playZoneData[currentIndex];
                    if (lists.Count != 0)
                    {
                        for (int index = 0; index < lists.Count; index++)
                        {
                            if (index == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (lists[index].colValue[SYSTOLIC_SHIFT_POSITION] == null ||
                                    lists[index].colValue[SYSTOLIC_SHIFT_POSITION].ToString() == "") return -1;
                                return Int32.Parse(lists[index].colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                            }
                        }
                    }
                }

                return shiftDefault;
            }
        }

        /// <summary>
        /// Same lookup as EnvelopeSys on the diastolic shift column.
        /// </summary>
        public int EnvelopeDia
        {
            get
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> lists = playZoneData[currentIndex];
                    if (lists.Count != 0)
                    {
                        for (int index = 0; index < lists.Count; index++)
                        {
                            if (index == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (lists[index].colValue[DIASTOLIC_SHIFT_POSITION] == null ||
                                    lists[index].colValue[DIASTOLIC_SHIFT_POSITION].ToString() == "") return -1;
                                return Int32.Parse(lists[index].colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                            }
                        }
                    }
                }

                return shiftDefault;
            }
        }

        /// <summary>
        /// True for cases 0 and 2, the neonatal and other normal cases.
        /// </summary>
        public bool IsNormal
        {
            get
            {
                if (currentIndex == 0 || currentIndex == 2)
                {
                    return true;
                }

                return false;
            }
        }

        public void ClearResult()
        {
            //初始化正常状态下的表格 ， 因为正常状态下的表格结果不像单一故障只有一行 ， 所以Rows.Clear
            if (!IsNormal)
            {
                // Single-fault cases keep their one labelled row and only blank its values, so
                // UpdateResultText can write into row 0 again.
                dataGridView.Rows[0].Cells["colInflate"].Value = "";
                dataGridView.Rows[0].Cells["colDeflate"].Value = "";
                dataGridView.Rows[0].Cells["colError"].Value = "";
            }
            else
            {
                dataGridView.Rows.Clear();
            }
        }

        /// <summary>
        /// Disables case switching and both grids. Off the UI thread the call is re-posted with
        /// BeginInvoke and returns before the change is applied.
        /// </summary>
        public void EnableBtn(bool enable)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new UpdateUIEnable(EnableBtn), new object[] { enable });
            }
            else
            {
                btnNeonatalNormal.Enabled = enable;
                btnOtherNormal.Enabled = enable;
                btnNeonatalSingleFault.Enabled = enable;
                btnOtherSingleFault.Enabled = enable;
                dataGridView.Enabled = enable;
                dataGridViewPlayZone.Enabled = enable;
            }
        }

        /// <summary>
        /// Needs a current cell in the play zone grid, since that row receives the check mark;
        /// LoadPlayZoneTable later makes the checked row current again. condiction is fixed here
        /// from currentIndex and is not touched by a radio change.
        /// </summary>
        public void StartTest()
        {
            outputCounter = 0;
            isSingleFaultCalculate = false;
            timer.Start();
            // InitCounter also zeroes outputCounter and both flags, so the cycle begins only when
            // pressure next reaches threshold.
            InitCounter();

            //开始测试之前 ， 设置测试条件
            if (currentIndex == 0 || currentIndex == 2)
            {
                condiction = (int)Condition.Normal;
            }
            else
            {
                condiction = (int)Condition.SingleFault;
            }

            running = true;

            //初始化Play Zone Table 选择列为false
            ResetPlayZoneChoosen(currentIndex);
            playZoneData[currentIndex][dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }

        /// <summary>
        /// Order matters: the result grid is stored after a possible final single-fault calculation
        /// has written row 0, and the curve and play zone rows are stored for the case still shown.
        /// </summary>
        public void StopTest()
        {
            // 停止计数器相关
            timer.Stop();

            //单一故障且在测试完成之后 ， 计算单一故障结果 ， 如果不是这个状态 ， 在计算结束之后自动计算
            if (condiction == 1 && isSingleFaultCalculate == false)
            {
                //计算结果
                CalculateResult();
                isSingleFaultCalculate = true;
            }

            SaveValuesTable(tables[currentIndex]);
            running = false;

            SaveGraphResult(currentIndex);
            SavePlayZoneTable(currentIndex);
        }

        /// <summary>
        /// Writes a TestResult element holding the result grid header texts, the four radio states
        /// as settings, and one Results group per case named by the settings key at the same
        /// position. With playZoneSave set, four more groups hold every play zone row. The node is
        /// appended to xmlRoot only at the end.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement xmlNode = controller.CreateTestResultNode(xmlDoc);

            XmlElement xmlResult = xmlDoc.CreateElement("TestResult");
            xmlNode.AppendChild(xmlResult);

            XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            for (int i = 0; i < dataGridView.ColumnCount; ++i)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlResult.AppendChild(xmlColumns);

            // Save test settings
            Dictionary<string, string> settings = new Dictionary<string, string>
                {
                    { "Neonatal Normal" , btnNeonatalNormal.Checked.ToString()},
                    { "Neonatal Single Fault" , btnNeonatalSingleFault.Checked.ToString()},
                    { "Other Normal" , btnOtherNormal.Checked.ToString()},
                    { "Other Single Fault" , btnOtherSingleFault.Checked.ToString()}
                };

            xmlResult.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            for (int j = 0; j < tables.Count; j++)
            {
                XmlElement xmlResults = xmlDoc.CreateElement("Results");
                xmlResults.SetAttribute("name", settings.ElementAt(j).Key);
                int index = 0;

                // Each stored row is four values, so eight stored values give two Result elements;
                // the index check stops at the end of the list.
                for (int i = 0; i < tables[j].Count / TABLE_COUNT; i++)
                {
                    if (index >= tables[j].Count) break;

                    XmlElement xmlData = xmlDoc.CreateElement("Result");
                    // Attribute names here are the ones LoadTestResult reads back, so both must
                    // change together.
                    xmlData.SetAttribute("condiction", tables[j][index] == null ? "" : tables[j][index].ToString());
                    xmlData.SetAttribute("inflate", tables[j][index + 1] == null ? "" : tables[j][index + 1].ToString());
                    xmlData.SetAttribute("deflate", tables[j][index + 2] == null ? "" : tables[j][index + 2].ToString());
                    xmlData.SetAttribute("error", tables[j][index + 3] == null ? "" : tables[j][index + 3].ToString());
                    index += TABLE_COUNT;

                    xmlResults.AppendChild(xmlData);
                }

                xmlResult.AppendChild(xmlResults);
            }

            if (playZoneSave)
            {
                // Names follow RadioIndex order and must match the keys LoadTestResult builds for
                // the play zone groups.
                string[] results = new string[] { "Play Zone Neonatal Normal", "Play Zone Neonatal Single Fault", "Play Zone Other Normal", "Play Zone Other Single Fault" };
                for (int j = 0; j < TABLE_COUNT; j++)
                {
                    XmlElement xmlResults = xmlDoc.CreateElement("Results");
                    xmlResults.SetAttribute("name", results[j]);

                    for (int i = 0; i < playZoneData[j].Count; i++)
                    {
                        TableData td = playZoneData[j][i];
                        XmlElement xmlData = xmlDoc.CreateElement("Result");
                        xmlData.SetAttribute("check", td.check.ToString());
                        xmlData.SetAttribute("testName", td.colValue[TEST_NAME] == null ? "" : td.colValue[TEST_NAME].ToString());
                        xmlData.SetAttribute("condition", td.colValue[CONDITION] == null ? "" : td.colValue[CONDITION].ToString());
                        xmlData.SetAttribute("systolic", td.colValue[SYSTOLIC_POSITION] == null ? "" : td.colValue[SYSTOLIC_POSITION].ToString());
                        xmlData.SetAttribute("diastolic", td.colValue[DIASTOLIC_POSITION] == null ? "" : td.colValue[DIASTOLIC_POSITION].ToString());
                        xmlData.SetAttribute("systolicShift", td.colValue[SYSTOLIC_SHIFT_POSITION] == null ? "" : td.colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                        xmlData.SetAttribute("diastolicShift", td.colValue[DIASTOLIC_SHIFT_POSITION] == null ? "" : td.colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                        xmlData.SetAttribute("observedResult", td.colValue[OBSERVED_RESULT] == null ? "" : td.colValue[OBSERVED_RESULT].ToString());
                        xmlResults.AppendChild(xmlData);
                    }
                    xmlResult.AppendChild(xmlResults);
                }
            }

            xmlRoot.AppendChild(xmlNode);
            return true;
        }

        /// <summary>
        /// Restores the radio states first, which fires onRadioBtnCheckedChange and can store the
        /// shown result grid into the old case; the case tables are then overwritten from the XML.
        /// A setting whose text is not True or False is ignored.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            // Load settings
            XmlNode xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Neonatal Normal\"]");
            if (xmlNode != null)
            {
                try
                {
                    btnNeonatalNormal.Checked = Boolean.Parse(xmlNode.InnerText);
                }
                catch (Exception) { }
            }

            xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Neonatal Single Fault\"]");
            if (xmlNode != null)
            {
                try
                {
                    btnNeonatalSingleFault.Checked = Boolean.Parse(xmlNode.InnerText);
                }
                catch (Exception) { }
            }

            xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other Normal\"]");
            if (xmlNode != null)
            {
                try
                {
                    btnOtherNormal.Checked = Boolean.Parse(xmlNode.InnerText);
                }
                catch (Exception) { }
            }

            xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other Single Fault\"]");
            if (xmlNode != null)
            {
                try
                {
                    btnOtherSingleFault.Checked = Boolean.Parse(xmlNode.InnerText);
                }
                catch (Exception) { }
            }

            // Load result tables
            Dictionary<string, string> settings = new Dictionary<string, string>
                {
                    { "Neonatal Normal" , btnNeonatalNormal.Checked.ToString()},
                    { "Neonatal Single Fault" , btnNeonatalSingleFault.Checked.ToString()},
                    { "Other Normal" , btnOtherNormal.Checked.ToString()},
                    { "Other Single Fault" , btnOtherSingleFault.Checked.ToString()}
                };

            // Each case's list is cleared and refilled with four values per Result element. Only
            // the case whose radio is checked is shown, in single-row form for the single-fault
            // cases 1 and 3.
            for (int j = 0; j < tables.Count; j++)
            {
                //取两张表的结果
                string fmt = "./TestResult/Results[@name=\"{0}\"]/Result";
                var kvp = settings.ElementAt(j);
                string path = string.Format(fmt, kvp.Key);//得到当前显示在表格中的结果的名字

                XmlNodeList xmlDataNodes = xmlRoot.SelectNodes(path);
                if (xmlDataNodes == null) return true;

                tables[j].Clear();
                foreach (XmlElement xmlData in xmlDataNodes)
                {
                    tables[j].Add(xmlData.GetAttribute("condiction"));
                    tables[j].Add(xmlData.GetAttribute("inflate"));
                    tables[j].Add(xmlData.GetAttribute("deflate"));
                    tables[j].Add(xmlData.GetAttribute("error"));
                }

                if (Boolean.Parse(settings.ElementAt(j).Value))
                {
                    if (j == 1 || j == 3) LoadValuesTable(tables[j], true);
                    else LoadValuesTable(tables[j]);

                    // Matching previousTableIndex to the shown case makes the next EndEdit call
                    // take the save branch rather than the commit branch.
                    previousTableIndex = j;
                }
            }

            // Load Play Zone
            Dictionary<string, string> playZoneSettings = new Dictionary<string, string>
                {
                    { "Play Zone Neonatal Normal" , btnNeonatalNormal.Checked.ToString()},
                    { "Play Zone Neonatal Single Fault" , btnNeonatalSingleFault.Checked.ToString()},
                    { "Play Zone Other Normal" , btnOtherNormal.Checked.ToString()},
                    { "Play Zone Other Single Fault" , btnOtherSingleFault.Checked.ToString()}
                };

            // Ends as the last case whose radio is checked, or 0 if none is.
            int loadIndex = 0;
            for (int j = 0; j < TABLE_COUNT; j++)
            {
                string fmt = "./TestResult/Results[@name=\"{0}\"]/Result";
                var kvp = playZoneSettings.ElementAt(j);
                string path = string.Format(fmt, kvp.Key);//得到当前显示在表格中的结果的名字

                XmlNodeList xmlDataNodes = xmlRoot.SelectNodes(path);
                if (xmlDataNodes == null) return true;

                int index = 0;
                // Stored rows overwrite existing entries by position and extra ones are appended;
                // entries beyond the stored count remain. Each Result needs a check attribute of
                // True or False, since this Boolean.Parse is not wrapped in a try.
                foreach (XmlElement xmlData in xmlDataNodes)
                {
                    List<TableData> lists = playZoneData[j];
                    if (lists.Count <= index) lists.Add(new TableData(PLAY_ZONE_COL_LEN));

                    TableData td = lists[index];

                    td.check = Boolean.Parse(xmlData.GetAttribute("check"));
                    td.colValue[TEST_NAME] = xmlData.GetAttribute("testName");
                    td.colValue[CONDITION] = xmlData.GetAttribute("condition");
                    td.colValue[SYSTOLIC_POSITION] = xmlData.GetAttribute("systolic");
                    td.colValue[DIASTOLIC_POSITION] = xmlData.GetAttribute("diastolic");
                    td.colValue[SYSTOLIC_SHIFT_POSITION] = xmlData.GetAttribute("systolicShift");
                    td.colValue[DIASTOLIC_SHIFT_POSITION] = xmlData.GetAttribute("diastolicShift");
                    td.colValue[OBSERVED_RESULT] = xmlData.GetAttribute("observedResult");

                    index += 1;
                }

                if (Boolean.Parse(playZoneSettings.ElementAt(j).Value))
                {
                    loadIndex = j;
                }
            }

            // Rebuilds the play zone grid from the loaded entries of that case.
            LoadPlayZoneTable(loadIndex);

            return true;
        }

        /// <summary>
        /// Saving the emptied result grid into every case clears all four stored result lists.
        /// Writing row 0 needs the play zone grid to still have a row at index 0 after Clear, and
        /// its pressures come from the getters, read before ClearAllPlayZoneTableData resets the
        /// stored rows and curves.
        /// </summary>
        public void ClearAll()
        {
            dataGridView.Rows.Clear();

            for (int i = 0; i < TABLE_COUNT; i++)
            {
                SaveValuesTable(tables[i]);
            }

            dataGridViewPlayZone.Rows.Clear();
            dataGridViewPlayZone[SYSTOLIC_POSITION, 0].Value = Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, 0].Value = Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, 0].Value = shiftDefault;
            ClearAllPlayZoneTableData();
        }

        /// <summary>
        /// Grid event handlers are attached only here, so the constructor's setup of the play zone
        /// grid fires none of them.
        /// </summary>
        private void onFormLoad(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
            EnableEvents(true);
        }

        /// <summary>
        /// Adds 0.01 s per tick while pressure is at or above threshold; threshold holds whatever
        /// IsAdult last set.
        /// </summary>
        private void onOutputTimer(object sender, EventArgs e)
        {
            double pressure = MainForm.Instance.Pressure;

            if (pressure < threshold) return;

            outputCounter += timer.Period / 1000.0;
        }

        /// <summary>
        /// A cycle runs: pressure at or above threshold, a fall below it sets bLimit, and the next
        /// rise while bLimit is set calculates the result. If pressure stays low for about 3200
        /// ticks before rising, deflatedTime is about 32 s and the row reads Pass; about 2500 ticks
        /// give 25 s and Fail. inflatingTime counts while bLimit is clear.
        /// </summary>
        private void onNormalDetermination(object sender, EventArgs e)
        {
            double pressure = MainForm.Instance.Pressure;
            if (IsNormal == false || outputCounter == 0) return;

            if (!bHigh) deflatedCounter += timer.Period / 1000.0;
            if (!bLimit) inflatingTime += timer.Period / 1000.0;

            if (bLimit == false && bHigh == true && pressure < threshold)
            {
                bLimit = true;

                Console.WriteLine(String.Format("limit: {0}, high: {1}",
                    bLimit, bHigh));
            }

            // bHigh is updated after the fall test so that test compares the previous sample with
            // the current one.
            bHigh = (pressure < threshold ? false : true);

            if (bHigh && bLimit)
            {
                bLimit = false;
                // CalculateResult appends a row and, through UpdateResultText, resets the counters
                // for the next cycle.
                CalculateResult();
            }
        }

        /// <summary>
        /// Samples are kept during the deflation phase for up to deflatedRemainTime seconds. A
        /// result is taken when pressure comes back to threshold or below after a high sample while
        /// some kept sample lies above threshold. It is also taken when every kept sample is at or
        /// below threshold and deflatedCounter has reached 30 s, which CalcSingleFaultResult judges
        /// as Fail.
        /// </summary>
        private void onSingleFaultDetermination(object sender, EventArgs e)
        {
            double pressure = MainForm.Instance.Pressure;

            if (IsNormal == true || outputCounter == 0) return;

            if (!bHigh) deflatedCounter += timer.Period / 1000.0;
            if (!bLimit) inflatingTime += timer.Period / 1000.0;

            if (bHigh && pressure <= threshold && bLimit && BelowThreshold() == false)
            {
                bLimit = false;
                isSingleFaultCalculate = true;
                CalculateResult();
            }

            if (bLimit == false && bHigh == true && pressure < threshold) bLimit = true;

            bHigh = (pressure < threshold ? false : true);
            if (bLimit == true && deflatedCounter <= deflatedRemainTime) limitPressureList.Add(pressure);

            if (BelowThreshold() && deflatedCounter >= deflatedRemainTime)
            {
                isSingleFaultCalculate = true;
                CalculateResult();
            }
        }

        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            // The header shows the deflation rule, "normal≥30" for normal cases and "single
            // fault<30" for single-fault ones; only in the latter are the deflation time and
            // judgement cells editable.
            string normal = "normal≥30";
            string singleFault = "single fault<30";

            // CheckedChanged fires for each radio whose state flips, so one switch can run this
            // more than once. The result grid is stored for the case it shows on every call; the
            // curve save and reload below happen only on the call where the index actually changes.
            previousTableIndex = currentIndex;
            SaveValuesTable(tables[currentIndex]);

            // 获取当前点击的结果表格
            if (btnNeonatalNormal.Checked)
            {
                currentIndex = (int)btnNeonatalNormal.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = String.Format("Deflated time({0})", normal);
                dataGridView.Columns["colDeflate"].ReadOnly = true;
                dataGridView.Columns["colError"].ReadOnly = true;
            }
            else if (btnOtherNormal.Checked)
            {
                currentIndex = (int)btnOtherNormal.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = String.Format("Deflated time({0})", normal);
                dataGridView.Columns["colDeflate"].ReadOnly = true;
                dataGridView.Columns["colError"].ReadOnly = true;
            }
            else if (btnNeonatalSingleFault.Checked)
            {
                // Makes sure the grid has a row 0 labelled Single Fault; the old case's rows were
                // already stored above.
                InitSingleFaultTable();
                currentIndex = (int)btnNeonatalSingleFault.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = String.Format("Deflated time({0})", singleFault);
                dataGridView.Columns["colDeflate"].ReadOnly = false;
                dataGridView.Columns["colError"].ReadOnly = false;
            }
            else if (btnOtherSingleFault.Checked)
            {
                InitSingleFaultTable();
                currentIndex = (int)btnOtherSingleFault.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = String.Format("Deflated time({0})", singleFault);
                dataGridView.Columns["colDeflate"].ReadOnly = false;
                dataGridView.Columns["colError"].ReadOnly = false;
            }

            if (previousTableIndex != currentIndex)
            {
                // The curve is stored into the previous case's current play zone row before the
                // grid is rebuilt for the new case.
                SaveGraphResult(previousTableIndex);

                if (IsNormal == false) LoadValuesTable(tables[currentIndex], true);
                else LoadValuesTable(tables[currentIndex]);

                // Commits any pending play zone edit and sets previousTableIndex to currentIndex,
                // so later EndEdit calls store the play zone instead.
                EndEdit();
                LoadPlayZoneTable(currentIndex);
            }
        }

        /// <summary>
        /// For columns 1 to 5, the edited value is checked with the row's four numeric cells by
        /// Utils.CheckAssistantBloodPressure, which gets the column index minus one; blank or
        /// non-numeric cells parse as 0. A rejected value is blanked with the handler detached so
        /// the blanking does not re-enter this method, then "Out of range" is shown.
        /// </summary>
        private void onEndEditCell(object sender, EventArgs e)
        {
            double value = 0.0;

            int colIndex = dataGridViewPlayZone.GetCurrentColumnIndex();
            int rowIndex = dataGridViewPlayZone.GetCurrentRowIndex();
            if (colIndex >= 1 && colIndex <= 5)
            {
                double sys = 0.0;
                double dia = 0.0;
                double sh = 0.0;
                double dsh = 0.0;
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[SYSTOLIC_POSITION].Value, out sys);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[DIASTOLIC_POSITION].Value, out dia);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[SYSTOLIC_SHIFT_POSITION].Value, out sh);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[DIASTOLIC_SHIFT_POSITION].Value, out dsh);

                if (DoubleParse(dataGridViewPlayZone.CurrentCell.Value, out value) &&
                   Utils.CheckAssistantBloodPressure(dataGridViewPlayZone.GetCurrentColumnIndex() - 1, 0, sys,
                   dia, PulseVolume, sh, dsh) == false)
                {
                    dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                    dataGridViewPlayZone.CurrentCell.Value = "";
                    dataGridViewPlayZone.EndEditCell += onEndEditCell;
                    MessageBox.Show("Out of range");
                }
            }

            // When no case switch is pending, EndEdit stores the grid rows into playZoneData.
            EndEdit();
        }

        /// <summary>
        /// Only the play zone's four numeric columns are checked. An empty value is let through and
        /// the getters then return -1 for it; text that is not a whole number cancels validation
        /// and keeps the user in the cell.
        /// </summary>
        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // 如果表格中的值为空就不需要在校验是否正确 ， 因为空是用来表示跳过用的
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }

            int value = 0;

            if (sender == dataGridViewPlayZone)
            {
                if (e.ColumnIndex == SYSTOLIC_POSITION ||
                    e.ColumnIndex == DIASTOLIC_POSITION ||
                    e.ColumnIndex == SYSTOLIC_SHIFT_POSITION ||
                    e.ColumnIndex == DIASTOLIC_SHIFT_POSITION)
                {
                    if (Int32.TryParse(e.FormattedValue.ToString(), out value) == false)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Curves are not reloaded while a test runs; LoadGraph picks the row from the play zone
        /// grid's current cell.
        /// </summary>
        private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {
            if (!running && dataGridView.CurrentCell != null) LoadGraph(dataGridView.CurrentCell.RowIndex);
        }

        /// <summary>
        /// The stored row leaves with the grid row the user deletes, so the rows after it keep
        /// their curves and marks. onRemoveCell then saves the remaining cells.
        /// </summary>
        private void onPlayZoneUserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            List<TableData> table = playZoneData[currentIndex];
            if (e.Row.Index < table.Count)
                table.RemoveAt(e.Row.Index);
        }

        /// <summary>
        /// Raised by the play zone grid's RemoveCell event; stores the grid's remaining rows into
        /// the current case.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            SavePlayZoneTable(currentIndex);
        }

        /// <summary>
        /// New rows take pressures from the getters, which return the current row's stored values
        /// when it has one, so a new row can copy the selected row's pressures rather than the
        /// defaults.
        /// </summary>
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // 设置各种默认值
            dataGridViewPlayZone[SYSTOLIC_POSITION, e.RowIndex].Value = Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, e.RowIndex].Value = Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
        }

        /// <summary>
        /// LoadPlayZoneTable detaches these while rebuilding the grid, so RowsAdded does not
        /// overwrite loaded values and the edit and selection handlers do not store half-built
        /// rows.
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

        /// <summary>
        /// Fills each empty case list with one row holding that case's default pressures, e.g.
        /// 70/40 for case 0 and 120/80 for case 2, and zero shifts; lists that have rows are left
        /// alone.
        /// </summary>
        private void InitPlayZoneTable()
        {
            for (int i = 0; i < playZoneData.Count; i++)
            {
                if (playZoneData[i].Count == 0)
                {
                    playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));
                    playZoneData[i].Last().colValue[SYSTOLIC_POSITION] = systolic[i];
                    playZoneData[i].Last().colValue[DIASTOLIC_POSITION] = diastolic[i];
                    playZoneData[i].Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    playZoneData[i].Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
            }
        }

        /// <summary>
        /// Clears every check mark of the case so only the row marked by StartTest is checked.
        /// </summary>
        private void ResetPlayZoneChoosen(int tableIndex)
        {
            foreach (var item in playZoneData[tableIndex])
            {
                item.check = false;
            }
        }

        /// <summary>
        /// 当清空结果表格时 ， 需要将各测试环境的值全部初始化
        /// </summary>
        private void ClearAllPlayZoneTableData()
        {
            // Curves are reset too, since stored curve points go away with the cleared rows.
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ResetAllCurve();
            }

            // Every case goes back to a single default row, as in InitPlayZoneTable, but also for
            // lists that had rows.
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
        /// 保存Play Zone当前的Table (在开始测试和点击其他Play Zone Table时)
        /// </summary>
        /// <param name="tableIndex">要保存的table的下标</param>
        private void SavePlayZoneTable(int tableIndex)
        {
            // Entries are added or removed at the end until the list has one per grid row. Added
            // entries start from the neonatal normal defaults, then every cell is overwritten from
            // the grid.
            List<TableData> lists = playZoneData[tableIndex];

            while (lists.Count != dataGridViewPlayZone.RowCount)
            {
                if (lists.Count < dataGridViewPlayZone.RowCount)
                {
                    lists.Add(new TableData(PLAY_ZONE_COL_LEN));
                    lists.Last().colValue[SYSTOLIC_POSITION] = systolic[0];
                    lists.Last().colValue[DIASTOLIC_POSITION] = diastolic[0];
                    lists.Last().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    lists.Last().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
                else
                {
                    lists.RemoveAt(lists.Count - 1);
                }
            }

            // Existing entries keep their check mark and curve arrays by position; only cell
            // values are copied, and null is stored as "".
            int index = 0;
            for (int i = 0; i < dataGridViewPlayZone.RowCount; i++)
            {
                index = 0;
                for (int j = 0; j < lists[i].colValue.Count(); j++)
                {
                    object value = dataGridViewPlayZone.Rows[i].Cells[j].Value;
                    if (value == null)
                    {
                        lists[i].colValue[index] = "";
                    }
                    else
                    {
                        lists[i].colValue[index] = value;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// 加载动态绘图表格
        /// </summary>
        /// <param name="tableIndex">动态绘图表格文件列表中的下标</param>
        private void LoadPlayZoneTable(int tableIndex)
        {
            // Rebuilds the play zone grid from the stored entries of the given case with grid
            // events detached. It then restores the checked row as current and, outside a test,
            // shows that row's curve.
            EnableEvents(false);
            dataGridViewPlayZone.Rows.Clear();

            int rowIndex = 0;
            if (dataGridView.CurrentCell != null) rowIndex = dataGridView.CurrentCell.RowIndex;

            List<TableData> lists = playZoneData[tableIndex];
            if (lists.Count != 0)
            {
                // Rows are added until the grid has one per stored entry.
                while (dataGridViewPlayZone.RowCount != lists.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }

            // The last checked entry becomes the current row; with none checked, row 0 does.
            int check = 0;
            for (int i = 0; i < lists.Count; i++)
            {
                TableData td = lists[i];
                if (td.check) check = i;

                for (int j = 0; j < td.colValue.Count(); j++)
                {
                    // Blank stored pressures and shifts are replaced with getter or shiftDefault
                    // values and written back into the stored entry as well as the grid.
                    if (td.colValue[j].ToString() == "")
                    {
                        if (j == SYSTOLIC_POSITION)
                        {
                            td.colValue[j] = Systolic;
                        }
                        else if (j == DIASTOLIC_POSITION)
                        {
                            td.colValue[j] = Diastolic;
                        }
                        else if (j == SYSTOLIC_SHIFT_POSITION || j == DIASTOLIC_SHIFT_POSITION)
                        {
                            td.colValue[j] = shiftDefault;
                        }
                    }

                    dataGridViewPlayZone.Rows[i].Cells[j].Value = td.colValue[j];
                }
            }

            dataGridViewPlayZone.SetCurrentCell(check, 0);

            if (!running && dataGridView.CurrentCell != null) LoadGraph(dataGridView.CurrentCell.RowIndex);

            // Handlers are reattached only after the grid is fully rebuilt.
            EnableEvents(true);
        }

        /// <summary>
        /// Copies curve 0 from the graph form into the given case's entry at the grid's current
        /// row. Returns false without storing when the form is absent, the point count is negative
        /// or there is no current cell. Existing arrays are reused when long enough, so their
        /// length can exceed the point count.
        /// </summary>
        private bool SaveGraphResult(int resultTableIndex)
        {
            if (AssistantGraphForm.Instance == null) return false;

            int nPoints = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if (nPoints < 0) return false;

            if (dataGridViewPlayZone.CurrentCell == null) return false;
            TableData td = playZoneData[resultTableIndex][dataGridViewPlayZone.CurrentCell.RowIndex];
            if (td.graphX == null || td.graphX.Length < nPoints) td.graphX = new double[nPoints];
            if (td.graphY == null || td.graphY.Length < nPoints) td.graphY = new double[nPoints];

            AssistantGraphForm.Instance.GetCurvePoints(0, ref td.graphX, ref td.graphY);
            return true;
        }

        /// <summary>
        /// An empty case list or no current cell resets the curves, and a current row beyond the
        /// stored list leaves them as they are. Otherwise TableSelected receives that row's stored
        /// arrays, which are null if no curve was saved for it.
        /// </summary>
        private void LoadGraph(int rowIndex)
        {
            List<TableData> lists = playZoneData[currentIndex];

            if (lists.Count <= 0)
            {
                if (AssistantGraphForm.Instance != null) AssistantGraphForm.Instance.ResetAllCurve();
                return;
            }

            if (dataGridViewPlayZone.CurrentCell == null)
            {
                if (AssistantGraphForm.Instance != null) AssistantGraphForm.Instance.ResetAllCurve();
                return;
            }
            if (lists.Count <= dataGridViewPlayZone.CurrentCell.RowIndex) return;

            TableData td = lists[dataGridViewPlayZone.CurrentCell.RowIndex];
            if (TableSelected != null) TableSelected(td.graphX, td.graphY);
        }

        /// <summary>
        /// After a case switch, a dirty cell's value is trimmed and committed once, then
        /// previousTableIndex catches up; within the same case the grid is stored into playZoneData
        /// instead.
        /// </summary>
        private void EndEdit()
        {
            if (previousTableIndex != currentIndex)
            {
                if (dataGridViewPlayZone.IsCurrentCellDirty)
                {
                    //由于之前选择的表格渲染的时候用的是currentTable表格 ，
                    // 是用当前的currentindex 的表格进行渲染的 。 所以结束编辑 ，
                    // 将当前的值赋值给之前选择的表格中去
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

                previousTableIndex = currentIndex;
            }
            else
            {
                SavePlayZoneTable(currentIndex);
            }
        }

        /// <summary>
        /// Returns false with value 0 for null or non-numeric input, so callers that ignore the
        /// result get 0.
        /// </summary>
        private bool DoubleParse(object obj, out double value)
        {
            value = 0.0;
            if (obj != null)
            {
                if (Double.TryParse(obj.ToString(), out value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// deflatedTime is frozen from the counter before judging; UpdateResultText then writes the
        /// row and resets the counters.
        /// </summary>
        private void CalculateResult()
        {
            //test over
            deflatedTime = deflatedCounter;

            if (condiction == (int)Condition.Normal)
            {
                CalcNormalResult();
            }
            else if (condiction == (int)Condition.SingleFault)
            {
                CalcSingleFaultResult();
            }

            // update result text
            UpdateResultText();
        }

        /// <summary>
        /// Normal cases pass when the low phase lasted at least 30 s: 32.4 s gives Pass and 29.9 s
        /// gives Fail.
        /// </summary>
        private void CalcNormalResult()
        {
            if (deflatedTime < deflatedRemainTime)
            {
                condiction = 0;
                error = "Fail";
            }
            else
            {
                error = "Pass";
            }
        }

        /// <summary>
        /// A single-fault case fails once deflation reached 30 s; below that it passes only when
        /// ReliefPressure returns true.
        /// </summary>
        private void CalcSingleFaultResult()
        {
            //未进入线性放气阶段后判定为false
            //线性放气阶段时间一直在更新 ， 只是在到指定时间降压， 只保存数据
            if (deflatedTime >= deflatedRemainTime)
            {
                error = "Fail";
                return;
            }

            bool result = ReliefPressure();
            if (result == false)
            {
                error = "Fail";
            }
            else
            {
                error = "Pass";
            }
        }

        private void BPTestHandler(PelbeNor.BPAStatus status, double peakPressure,
            double inflataionTime, double deflationTime, double totalTime)
        {
        }

        /// <summary>
        /// Normal cases append a new row per cycle, while single-fault cases overwrite row 0, which
        /// InitSingleFaultTable or LoadValuesTable must have created. Times are shown with one
        /// decimal, so 32.41 s reads 32.4.
        /// </summary>
        private void UpdateResultText()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new updateResultText(this.UpdateResultText));
            }
            else
            {
                string condition = (condiction == (int)Condition.Normal) ? "Nomal" : "Single Fault";

                if (condiction == (int)Condition.SingleFault)
                {
                    dataGridView.Rows[0].Cells["colInflate"].Value = String.Format("{0:0.0}", inflatingTime);
                    dataGridView.Rows[0].Cells["colDeflate"].Value = String.Format("{0:0.0}", deflatedTime);
                    dataGridView.Rows[0].Cells["colError"].Value = error;
                }
                else
                {
                    dataGridView.Rows.Add(condition,
                        String.Format("{0:0.0}", inflatingTime),
                        String.Format("{0:0.0}", deflatedTime),
                        error);
                }

                // Counters are reset after the row is written, on the UI thread when the call was
                // re-posted.
                InitCounter();
            }
        }

        /// <summary>
        /// Clearing both phase flags means the next cycle starts with no fall recorded.
        /// </summary>
        private void InitCounter()
        {
            limitPressureList = new List<double>();
            deflatedCounter = 0;
            inflatingTime = 0;
            outputCounter = 0;
            bLimit = false;
            bHigh = false;
        }

        // 计算放气阀是否释放压力
        private bool ReliefPressure()
        {
            // No kept samples means no relief can be seen.
            if (limitPressureList.Count == 0) return false;

            var maxPressure = limitPressureList.Max();
            var maxPressureIdx = limitPressureList.IndexOf(maxPressure);
            // The peak must sit at index 2 or later so the rising part, from sample 1 up to the
            // peak, holds at least one value; samples [3, 4, 9, 6] give peak index 2, low part [4]
            // and high part [9, 6].
            if (maxPressureIdx < 2) return false;

            List<double> low = limitPressureList.GetRange(1, maxPressureIdx - 1);
            List<double> high = limitPressureList.GetRange(maxPressureIdx,
                limitPressureList.Count - maxPressureIdx);

            // In each part the sample closest to threshold is taken, the first one on ties since
            // OrderBy keeps input order.
            double lowThreshold = low.OrderBy(num => Math.Abs(num - threshold)).First();
            double highThreshold = high.OrderBy(num => Math.Abs(num - threshold)).First();
            var lowIdx = limitPressureList.IndexOf(lowThreshold);
            var highIdx = limitPressureList.IndexOf(highThreshold);

            return false;
        }

        // 保存表格值
        private void SaveValuesTable(List<object> values)
        {
            // Stores the shown result grid row by row: two rows of four cells give eight values.
            values.Clear();

            for (int i = 0; i < dataGridView.RowCount; ++i)
            {
                for (int j = 0; j < dataGridView.ColumnCount; ++j)
                {
                    values.Add(dataGridView.Rows[i].Cells[j].Value);
                }
            }
        }

        // 加载表格值
        private void LoadValuesTable(List<object> values, bool isFixed = false)
        {
            dataGridView.Rows.Clear();
            dataGridView.Refresh();

            if (isFixed == true)
            {
                // 加到表格第一行
                if (dataGridView.Rows.Count == 0)
                {
                    // Rows were just cleared, so the single-fault form always starts from a fresh
                    // "Single Fault" row and takes inflate, deflate and judgement from the first
                    // stored row, leaving its stored label unused.
                    dataGridView.Rows.Add("Single Fault");
                }
                if (values.Count == 0)
                {
                    return;
                }

                dataGridView.Rows[0].Cells["colInflate"].Value = values[1];
                dataGridView.Rows[0].Cells["colDeflate"].Value = values[2];
                dataGridView.Rows[0].Cells["colError"].Value = values[3];
            }
            else
            {
                int index = 0;
                // Normal cases rebuild one row per four values; with eight values the index
                // reaches 8 after two rows and the method returns.
                for (int i = 0; i < values.Count / TABLE_COUNT; ++i)
                {
                    for (int j = 0; j < TABLE_COUNT; ++j)
                    {
                        if (index >= values.Count)
                        {
                            return;
                        }

                        dataGridView.Rows.Add(values[index], values[index + 1], values[index + 2], values[index + 3]);
                        index += TABLE_COUNT;
                    }
                }
            }
        }

        // 泄气低于阈值
        private bool BelowThreshold()
        {
            // An empty list counts as not below, so no single-fault result is taken before any
            // sample is kept.
            if (limitPressureList.Count == 0) return false;

            return limitPressureList.All(num => num <= threshold);
        }

        // 初始化单一故障表格
        private void InitSingleFaultTable()
        {
            // Makes sure row 0 exists and is labelled "Single Fault" without touching its other
            // cells.
            if (dataGridView.Rows.Count == 0)
            {
                dataGridView.Rows.Add("Single Fault");
                return;
            }

            dataGridView.Rows[0].Cells["colCondiction"].Value = "Single Fault";
        }
    }
}
