/*
 * A user control that times a blood-pressure deflation check in four cases (neonatal or other
 * patient, normal or single fault), picked by four radio buttons whose index selects one of four
 * stored result lists and one of four stored play zone tables. StartTest starts a 10 ms multimedia
 * timer whose Tick handlers compare MainForm.Instance.Pressure with a threshold (5 for neonatal,
 * 15 for other), time the phases above and below it, and through CalculateResult and
 * UpdateResultText write a Pass or Fail row into the upper result grid. StopTest stops the timer
 * and stores the result grid, the graph curve and the play zone rows under the shown case. The
 * lower play zone grid holds editable systolic, diastolic and shift values per row, which the
 * Systolic, Diastolic, EnvelopeSys and EnvelopeDia properties read for the play zone's current
 * row. Switching buttons saves the shown case and loads the next one, and SaveTestResult and
 * LoadTestResult move all four cases to and from XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Forms;
using Multimedia;
using System.Threading;
using Newtonsoft.Json;
using System.Linq;
using PrivoTo;

namespace MivoZa
{
    public partial class TestSettingViewer_IEC_80601_2_30_201_105_1 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Drives every measurement; the constructor sets a 10 ms period, and each Tick handler
        /// adds Period / 1000.0 = 0.01 s to the counters it advances.
        /// </summary>
        private Multimedia.Timer timer =   new Multimedia.Timer();

        // playzone table define
        public delegate void TableSelectedHandler(double[] x, double[] y);
        private delegate void UpdateUIEnable(bool enable);
        public delegate void updateResultText();
        private PelbeNor.BPTestCallback bloodPressureCb;
        public System.EventHandler TestCompleted;                                         // TestCompleted事件, Form进行处理

        /// <summary>
        /// Raised by LoadGraph with the stored curve arrays of the play zone's current row; either
        /// array is null for a row whose curve SaveGraphResult has never stored.
        /// </summary>
        public TableSelectedHandler TableSelected;

        // 记录总时间，
        private double outputCounter = 0;
        /// <summary>
        /// Seconds counted while the previous tick's pressure was below threshold; CalculateResult
        /// copies it into deflatedTime and InitCounter sets it back to 0.
        /// </summary>
        private double deflatedCounter = 0;
        /// <summary>
        /// Pressure level separating high from low. It is written only by the IsAdult getter (15
        /// for the other-patient buttons, 5 for neonatal), so it stays 0 until something reads
        /// IsAdult, such as PulseVolume or the fallback in Systolic.
        /// </summary>
        private int    threshold = 0;

        /// <summary>
        /// Pressure samples recorded in a single-fault run from the first fall below threshold, for
        /// at most deflatedRemainTime seconds of deflatedCounter; BelowThreshold and ReliefPressure
        /// inspect it, and InitCounter replaces it with a new empty list.
        /// </summary>
        private List<double> limitPressureList = new List<double>();
        /// <summary>
        /// Verdict text, Pass or Fail, set by CalcNormalResult or CalcSingleFaultResult and copied
        /// into the colError cell.
        /// </summary>
        private string error = "";
        /// <summary>
        /// Holds a Condition value cast to int, set by StartTest from currentIndex (0 and 2 give
        /// Normal, 1 and 3 SingleFault); CalculateResult and UpdateResultText branch on it.
        /// </summary>
        private int condiction = 0;
        /// <summary>
        /// Seconds counted while bLimit is false, from the start of a cycle until pressure first
        /// drops below threshold; shown in the Inflating time column with one decimal.
        /// </summary>
        private double inflatingTime = 0;
        /// <summary>
        /// Snapshot of deflatedCounter taken at the start of CalculateResult, so the verdict and
        /// the shown value use the same number even though InitCounter resets the counter
        /// afterwards.
        /// </summary>
        private double deflatedTime = 0;


        /// <summary>
        /// Deflation limit in seconds: a normal case passes when deflatedTime is at least 30, a
        /// single-fault case needs it below 30; onRadioBtnCheckedChange also builds the column
        /// header from it.
        /// </summary>
        private int deflatedRemainTime = 30;
        /// <summary>
        /// Set once a single-fault result has been calculated during the run, so StopTest does not
        /// calculate and write a second one; StartTest clears it.
        /// </summary>
        private bool isSingleFaultCalculate = false;

        // 波峰的状态
        private static int[] systolic =        new int[] { 70, 70, 120, 120 };
        /// <summary>
        /// Default systolic (above) and diastolic pressures, indexed by case in RadioIndex order:
        /// cases 0 and 1 (neonatal) start at 70/40 and cases 2 and 3 (other) at 120/80.
        /// </summary>
        private static int[] diastolic =       new int[] { 40, 40, 80, 80 };
        /// <summary>
        /// Pulse volume per patient group, indexed by the UtilConfig values used in PulseVolume.
        /// </summary>
        private static double[] pulseVol =     new double[] { 0.6, 1.1 };


        // 波形
        private static int shiftDefault = 0;
        private int[] totalTimeMax = new int[] { 90, 180 };

        // 记录图谱的起始点和终止点
        private bool bHigh = false;
        /// <summary>
        /// bHigh, above, records whether the previous tick's pressure was at or above threshold;
        /// bLimit is set when pressure falls below threshold after being high, and marks the
        /// deflation phase that the determination handlers time.
        /// </summary>
        private bool bLimit = false;

        /// <summary>
        /// True between StartTest and StopTest; while it is true, play zone selection changes do
        /// not replace the curve shown by the graph form.
        /// </summary>
        private bool running = false;

        // condiction
        private enum Condition : int {
            /// <summary>
            /// Values stored in condiction; Normal is 0 and SingleFault is 1.
            /// </summary>
            Normal,
            SingleFault,
        }

        // playzone table data struct
        private enum RadioIndex : int
        {
            /// <summary>
            /// This order matches the tables list, playZoneData, the default pressure arrays and
            /// the XML settings keys, so a button's Tag cast to int indexes all of them; the normal
            /// cases are 0 and 2.
            /// </summary>
            radioNeonatalNormal,
            radioNeonatalSingleFault,
            radioOtherNormal,
            radioOtherSingleFault
        }

        // 记录所有的test case table
        private List<object> neonatalNormalTable     = new List<object>();
        /// <summary>
        /// Flattened result grids, four values per row (condition, inflate, deflate, verdict), as
        /// produced by SaveValuesTable.
        /// </summary>
        private List<object> otherNormalTable        = new List<object>();
        private List<object> neonatalSingleFaultTable = new List<object>();
        private List<object> otherSingleFaultTable    = new List<object>();
        /// <summary>
        /// The four result lists; the constructor adds them in RadioIndex order, not the
        /// declaration order above, so tables[currentIndex] is the list for the checked button.
        /// </summary>
        private List<List<object>> tables = new List<List<object>>();
        /// <summary>
        /// One list of play zone rows per case, in RadioIndex order; each TableData carries seven
        /// column values, a check flag for the row last tested, and the saved curve arrays.
        /// </summary>
        private List<List<TableData>> playZoneData = new List<List<TableData>>();

        /// <summary>
        /// Index of the checked button's case, taken from its Tag; 0 before any button event, which
        /// matches the initially checked neonatal normal button.
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// Case shown before the latest switch; onRadioBtnCheckedChange sets it before changing
        /// currentIndex, and EndEdit uses the difference to tell a pending switch from an ordinary
        /// edit.
        /// </summary>
        private int previousTableIndex = 0;

        /// <summary>
        /// Used both as the number of cases and as the number of values per flattened result row;
        /// both are 4, and the result grid has four columns.
        /// </summary>
        private const int TABLE_COUNT = 4;
        /// <summary>
        /// Column positions in the play zone grid and in TableData.colValue, in the order the
        /// columns are added to dataGridViewPlayZone; Cells[j] uses that column index, which user
        /// reordering of the display does not change.
        /// </summary>
        private const int TEST_NAME = 0, CONDITION = 1, SYSTOLIC_POSITION = 2, DIASTOLIC_POSITION = 3;
        private const int SYSTOLIC_SHIFT_POSITION = 4, DIASTOLIC_SHIFT_POSITION = 5, OBSERVED_RESULT = 6;
        /// <summary>
        /// Number of play zone columns, the length passed to each new TableData.
        /// </summary>
        private const int PLAY_ZONE_COL_LEN = 7;


        /// <summary>
        /// Sets up the timer with its Tick handlers in a fixed order (onOutputTimer first, so
        /// outputCounter is already updated when the two determination handlers test it in the same
        /// tick), links each button to its RadioIndex through Tag, and gives each empty play zone
        /// list one default row.
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_105_1()
        {
            InitializeComponent();
            bloodPressureCb = new PelbeNor.BPTestCallback(BPTestHandler);
            // Sorting is turned off so result rows stay in the order they were added, which
            // SaveValuesTable flattens by position.
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            timer.Resolution = 100;
            timer.Period = 10;      // 10 ms interval
            timer.Tick += onOutputTimer;
            timer.Tick += onNormalDetermination;
            timer.Tick += onSingleFaultDetermination;

            // Added in RadioIndex order so that tables[i] matches the button whose Tag is i.
            tables.Add(neonatalNormalTable);
            tables.Add(neonatalSingleFaultTable);
            tables.Add(otherNormalTable);
            tables.Add(otherSingleFaultTable);

            btnNeonatalNormal.Tag = RadioIndex.radioNeonatalNormal;
            btnNeonatalSingleFault.Tag = RadioIndex.radioNeonatalSingleFault;
            btnOtherNormal.Tag = RadioIndex.radioOtherNormal;
            btnOtherSingleFault.Tag = RadioIndex.radioOtherSingleFault;
            if (playZoneData.Count == 0)
            {
                for (int i = 0; i < TABLE_COUNT; i++)
                {
                    playZoneData.Add(new List<TableData>());
                }
                InitPlayZoneTable();
            }
            // Gives the play zone a current cell on row 0, which Systolic, Diastolic and the
            // envelope getters need before they read stored values instead of falling back.
            dataGridViewPlayZone.CurrentCell = dataGridViewPlayZone.Rows[0].Cells[0];
            
        }

        /// <summary>
        /// Exposes the callback the constructor builds around BPTestHandler.
        /// </summary>
        public PelbeNor.BPTestCallback BloodPressureCallback
        {
            get
            {
                return bloodPressureCb;
            }
        }

        // public property
        public bool IsAdult
        {
            // Reading this also sets threshold, so every read of IsAdult, including those in
            // PulseVolume and the fallback paths of Systolic and Diastolic, refreshes the
            // threshold for the checked button.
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
            // Checking a button unchecks the others in its container and raises CheckedChanged, so
            // setting this runs onRadioBtnCheckedChange and switches to the matching normal case.
            set
            {
                if (value == true)
                {
                    btnOtherNormal.Checked = true;
                }
                else
                {
                    btnNeonatalNormal.Checked = true;
                }
            }
        }


        public int Systolic
        {
            get
            {
                // Returns the systolic value of the stored row matching the play zone's current
                // row, -1 when that value is empty, or the group default when there is no current
                // cell or no stored row at that index; the loop falls through to the default for a
                // row index past the end.
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> singlePlayZoneData = playZoneData[currentIndex];
                    if (singlePlayZoneData.Count != 0)
                    {
                        for (int i = 0; i < singlePlayZoneData.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (singlePlayZoneData[i].colValue[SYSTOLIC_POSITION] == null || singlePlayZoneData[i].colValue[SYSTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                // int.Parse accepts what onCellValidating lets into this column,
                                // which is integers only; any other stored text makes it throw.
                                return int.Parse(singlePlayZoneData[i].colValue[SYSTOLIC_POSITION].ToString());
                            }
                        }
                    }
                }
                // Example: with no matching stored row and Other normal checked, IsAdult is true
                // and systolic[2] = 120 is returned; with a neonatal button, systolic[0] = 70.
                return IsAdult == false ? systolic[(int)RadioIndex.radioNeonatalNormal] : systolic[(int)RadioIndex.radioOtherNormal];
            }
        }

        /// <summary>
        /// Same lookup as Systolic on the diastolic column; the fallback is 40 for neonatal and 80
        /// for the other group.
        /// </summary>
        public int Diastolic
        {
            get
            {
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> singlePlayZoneData = playZoneData[currentIndex];
                    if (singlePlayZoneData.Count != 0)
                    {
                        for (int i = 0; i < singlePlayZoneData.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (singlePlayZoneData[i].colValue[DIASTOLIC_POSITION] == null || singlePlayZoneData[i].colValue[DIASTOLIC_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(singlePlayZoneData[i].colValue[DIASTOLIC_POSITION].ToString());
                            }
                        }
                    }
                }
                return IsAdult == false ? diastolic[(int)RadioIndex.radioNeonatalNormal] : diastolic[(int)RadioIndex.radioOtherNormal];
            }
        }

        public double PulseVolume
        {
            get
            {
                // Reads IsAdult, so it also refreshes threshold.
                return IsAdult == false ? pulseVol[(int)UtilConfig.AssistantNenotal] : pulseVol[(int)UtilConfig.AssistantAdult];
            }
        }

        public int EnvelopeSys
        {
            get
            {
                // Like Systolic, this needs only a play zone current cell. The fallback is
                // shiftDefault (0).
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> singlePlayZoneData = playZoneData[currentIndex];
                    if (singlePlayZoneData.Count != 0)
                    {
                        for (int i = 0; i < singlePlayZoneData.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (singlePlayZoneData[i].colValue[SYSTOLIC_SHIFT_POSITION] == null || singlePlayZoneData[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    // A blank stored shift gives -1, not the default 0.
                                    return -1;
                                }
                                return int.Parse(singlePlayZoneData[i].colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                            }
                        }
                    }
                }
                return shiftDefault;
            }
        }

        public int EnvelopeDia
        {
            get
            {
                // Same lookup on the diastolic shift column, with -1 for a blank value and 0 as
                // fallback.
                if (dataGridViewPlayZone.CurrentCell != null)
                {
                    List<TableData> singlePlayZoneData = playZoneData[currentIndex];
                    if (singlePlayZoneData.Count != 0)
                    {
                        for (int i = 0; i < singlePlayZoneData.Count; i++)
                        {
                            if (i == dataGridViewPlayZone.CurrentCell.RowIndex)
                            {
                                if (singlePlayZoneData[i].colValue[DIASTOLIC_SHIFT_POSITION] == null || singlePlayZoneData[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString() == "")
                                {
                                    return -1;
                                }
                                return int.Parse(singlePlayZoneData[i].colValue[DIASTOLIC_SHIFT_POSITION].ToString());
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
                // True for indices 0 and 2, the two normal cases in RadioIndex order.
                if (currentIndex == 0 || currentIndex == 2)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The single-fault view keeps its one fixed row and blanks its three result cells; the
        /// normal view removes all rows. The single-fault path needs row 0 to exist, which
        /// InitSingleFaultTable and LoadValuesTable with isFixed provide when that case is shown.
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


        public void EnableBtn(bool enable)
        {
            // When called from a thread other than the control's, the call is queued to the UI
            // thread with BeginInvoke and returns at once; otherwise it enables or disables the
            // four buttons and both grids, which blocks case switching and editing while disabled.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableBtn), new object[] { enable });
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

        // 开启测试
        public void StartTest()
        {
            
            // Resets the measurement state, chooses the condition from the shown case and marks
            // the play zone's current row as the tested one. The play zone must have a current
            // cell, since its row index is used without a null check.
            outputCounter = 0;
            isSingleFaultCalculate = false;
            // The timer starts before InitCounter runs; the determination handlers do nothing
            // until outputCounter is non-zero, that is until pressure has reached threshold.
            timer.Start();
            InitCounter();
            if (currentIndex == 0 || currentIndex == 2)
            {
                condiction = (int)Condition.Normal;
            }
            else
            {
                condiction = (int)Condition.SingleFault;
            }
            running = true;
            // Only the row this run belongs to keeps check = true; LoadPlayZoneTable later moves
            // the current cell back to that row.
            ResetPlayZoneChoosen(currentIndex);
            playZoneData[currentIndex][dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
        }

        // 停止测试
        public void StopTest()
        {
            // Stops sampling, then stores the result grid, the graph curve and the play zone rows
            // under currentIndex.
            timer.Stop();
            // A single-fault run that ended without producing its own result is calculated and
            // written here, once.
            if ((condiction == (int)Condition.SingleFault) && isSingleFaultCalculate == false)
            {
                CalculateResult();
                isSingleFaultCalculate = true;
            }
            // The grid is flattened into the shown case's list after the single-fault result above
            // has been written into it.
            SaveValuesTable(tables[currentIndex]);
            running = false;
            // Copies curve 0 of the graph form into the stored row under the play zone's current
            // cell.
            SaveGraphResult(currentIndex);
            SavePlayZoneTable(currentIndex);

        }


        /// <summary>
        /// Writes one test result node: the result grid's headers, the four button states as
        /// settings, the four flattened result lists as Results/Result elements, and, when
        /// playZoneSave is true, every play zone row of all four cases. It returns true, and the
        /// node is appended to xmlRoot only at the end.
        /// </summary>
        public bool SaveTestResult(ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot, bool playZoneSave = false)
        {
            System.Xml.XmlElement xmlId = controller.CreateTestResultNode(xmlDoc);
            System.Xml.XmlElement xmlResult = xmlDoc.CreateElement("TestResult");
            xmlId.AppendChild(xmlResult);

            // columns
            System.Xml.XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            // Headers come from the grid, so the Deflated time header reflects the case last
            // shown.
            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                System.Xml.XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlResult.AppendChild(xmlColumns);

            // settings
            Dictionary<string, string> settings = new Dictionary<string, string>
            {
                { "Neonatal Normal", btnNeonatalNormal.Checked.ToString()},
                { "Neonatal Single Fault", btnNeonatalSingleFault.Checked.ToString()},
                { "Other Normal", btnOtherNormal.Checked.ToString()},
                { "Other Single Fault", btnOtherSingleFault.Checked.ToString()},
            };

            xmlResult.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));


            // tables result 
            for (int i = 0; i < tables.Count; ++i)
            {
                System.Xml.XmlElement xmlTables = xmlDoc.CreateElement("Results");
                // The Results name is the settings key at the same position; this relies on the
                // dictionary yielding its keys in insertion order, which lines up with RadioIndex
                // order.
                xmlTables.SetAttribute("name", settings.Keys.ElementAt<string>(i));
                int index = 0;
                // Every four consecutive values become one Result. Example: a list of 8 values
                // gives 2 elements, from indices 0–3 and 4–7; values past the last multiple of
                // four are not written.
                for (int j = 0; j < tables[i].Count / TABLE_COUNT; j++)
                {
                    if (index >= tables[i].Count)
                    {
                        break;
                    }
                    System.Xml.XmlElement xmlTable = xmlDoc.CreateElement("Result");
                    xmlTable.SetAttribute("condiction", tables[i][index] == null ? "" : tables[i][index].ToString());
                    xmlTable.SetAttribute("inflate", tables[i][index + 1] == null ? "" : tables[i][index + 1].ToString());
                    xmlTable.SetAttribute("deflate", tables[i][index + 2] == null ? "" : tables[i][index + 2].ToString());
                    xmlTable.SetAttribute("error", tables[i][index + 3] == null ? "" : tables[i][index + 3].ToString());
                    index += 4;
                    xmlTables.AppendChild(xmlTable);
                }
                xmlResult.AppendChild(xmlTables);
            }

            // playzone
            if (playZoneSave)
            {
                // Names are in RadioIndex order and must match the playZoneSettings keys in
                // LoadTestResult.
                string[] playZoneName = { "Play Zone Neonatal Normal", "Play Zone Neonatal Single Fault", "Play Zone Other Normal", "Play Zone Other Single Fault"};
                for (int i = 0; i < 4; i++)
                {
                    System.Xml.XmlElement xmlTables = xmlDoc.CreateElement("Results");
                    xmlTables.SetAttribute("name", playZoneName[i]);
                    for (int j = 0; j < playZoneData[i].Count; j++)
                    {
                        TableData tableData = playZoneData[i][j];
                        System.Xml.XmlElement xmlTable = xmlDoc.CreateElement("Result");
                        xmlTable.SetAttribute("check", tableData.check.ToString());
                        xmlTable.SetAttribute("testName", tableData.colValue[TEST_NAME] == null ? "" : tableData.colValue[TEST_NAME].ToString());
                        xmlTable.SetAttribute("condition", tableData.colValue[CONDITION] == null ? "" : tableData.colValue[CONDITION].ToString());
                        xmlTable.SetAttribute("systolic", tableData.colValue[SYSTOLIC_POSITION] == null ? "" : tableData.colValue[SYSTOLIC_POSITION].ToString());
                        xmlTable.SetAttribute("diastolic", tableData.colValue[DIASTOLIC_POSITION] == null ? "" : tableData.colValue[DIASTOLIC_POSITION].ToString());
                        xmlTable.SetAttribute("systolicShift", tableData.colValue[SYSTOLIC_SHIFT_POSITION] == null ? "" : tableData.colValue[SYSTOLIC_SHIFT_POSITION].ToString());
                        xmlTable.SetAttribute("diastolicShift", tableData.colValue[DIASTOLIC_SHIFT_POSITION] == null ? "" : tableData.colValue[DIASTOLIC_SHIFT_POSITION].ToString());
                        xmlTable.SetAttribute("observedResult", tableData.colValue[OBSERVED_RESULT] == null ? "" : tableData.colValue[OBSERVED_RESULT].ToString());

                        xmlTables.AppendChild(xmlTable);
                    }

                    xmlResult.AppendChild(xmlTables);
                }
            }
            xmlRoot.AppendChild(xmlId);
            return true;
        }



        public bool LoadTestResult(ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot)
        {

            // Restores each button state in its own try, so an unparsable value leaves that button
            // as it is; a change of Checked raises CheckedChanged, so the control can switch cases
            // while the settings are applied.
            System.Xml.XmlNode xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Neonatal Normal\"]");
            if (xmlNode != null)
            {
                try
                {
                    btnNeonatalNormal.Checked = bool.Parse(xmlNode.InnerText);
                }
                catch (Exception)
                {

                }
            }
            xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Neonatal Single Fault\"]");
            if (xmlNode != null)
            {
                try
                {
                    btnNeonatalSingleFault.Checked = bool.Parse(xmlNode.InnerText);
                }
                catch (Exception)
                {

                }
            }
            xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other Normal\"]");
            if (xmlNode != null)
            {
                try
                {
                    btnOtherNormal.Checked = bool.Parse(xmlNode.InnerText);
                }
                catch (Exception)
                {

                }
            }
            xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other Single Fault\"]");
            if (xmlNode != null)
            {
                try
                {
                    btnOtherSingleFault.Checked = bool.Parse(xmlNode.InnerText);
                }
                catch (Exception)
                {

                }
            }

            // 从xml node中读取下来
            Dictionary<string, string> settings = new Dictionary<string, string>
            {
                { "Neonatal Normal", btnNeonatalNormal.Checked.ToString()},
                { "Neonatal Single Fault", btnNeonatalSingleFault.Checked.ToString()},
                { "Other Normal", btnOtherNormal.Checked.ToString()},
                { "Other Single Fault", btnOtherSingleFault.Checked.ToString()},
            };

            // Each flattened list is rebuilt from its Result elements, four attributes per
            // element, keeping the four-values-per-row shape that LoadValuesTable and
            // SaveTestResult expect; a missing attribute comes back from GetAttribute as an empty
            // string.
            for (int i = 0; i < tables.Count; ++i)
            {
                string format = "./TestResult/Results[@name=\"{0}\"]/Result";
                string funcStr = string.Format(format, settings.Keys.ElementAt<string>(i));
                System.Xml.XmlNodeList resulList = xmlRoot.SelectNodes(funcStr);
                if (resulList == null)
                {
                    return true;
                }
                tables[i].Clear();
                foreach (System.Xml.XmlElement xmlElement in resulList)
                {
                    tables[i].Add(xmlElement.GetAttribute("condiction"));
                    tables[i].Add(xmlElement.GetAttribute("inflate"));
                    tables[i].Add(xmlElement.GetAttribute("deflate"));
                    tables[i].Add(xmlElement.GetAttribute("error"));
                }
                // Only the checked case is shown in the result grid, with the fixed one-row layout
                // for indices 1 and 3; previousTableIndex is set to it so the next EndEdit saves
                // instead of treating this as a pending switch.
                if (bool.Parse(settings.Values.ElementAt<string>(i)))
                {
                    if (i == (int)RadioIndex.radioNeonatalSingleFault || i == (int)RadioIndex.radioOtherSingleFault)
                    {
                        LoadValuesTable(tables[i], true);
                    }
                    else
                    {
                        LoadValuesTable(tables[i]);
                    }
                    previousTableIndex = i;
                }
            }


            // load 每个配置下的数值
            Dictionary<string, string> playZoneSettings = new Dictionary<string, string>
            {
                { "Play Zone Neonatal Normal", btnNeonatalNormal.Checked.ToString()},
                { "Play Zone Neonatal Single Fault", btnNeonatalSingleFault.Checked.ToString()},
                { "Play Zone Other Normal", btnOtherNormal.Checked.ToString()},
                { "Play Zone Other Single Fault", btnOtherSingleFault.Checked.ToString()},
            };
            // Stored play zone rows are overwritten by position: missing rows are appended and
            // rows beyond the number of Result elements are kept. bool.Parse of the check
            // attribute throws if it is absent or not True/False, and nothing here catches it.
            int tablesTrueIndex = 0;
            for (int i = 0; i < 4; ++i)
            {
                string format = "./TestResult/Results[@name=\"{0}\"]/Result";
                string funcStr = string.Format(format, playZoneSettings.Keys.ElementAt<string>(i));
                System.Xml.XmlNodeList resulList = xmlRoot.SelectNodes(funcStr);
                if (resulList == null)
                {
                    return true;
                }

                int index = 0;
                foreach (System.Xml.XmlElement xmlElement in resulList)
                {
                    List<TableData> singlePlayZoneData = playZoneData[i];
                    if (singlePlayZoneData.Count <= index)
                    {
                        singlePlayZoneData.Add(new TableData(PLAY_ZONE_COL_LEN));
                    }
                    TableData tableData = singlePlayZoneData[index];
                    tableData.check = bool.Parse(xmlElement.GetAttribute("check"));
                    tableData.colValue[TEST_NAME] = xmlElement.GetAttribute("testName");
                    tableData.colValue[CONDITION] = xmlElement.GetAttribute("condition");
                    tableData.colValue[SYSTOLIC_POSITION] = xmlElement.GetAttribute("systolic");
                    tableData.colValue[DIASTOLIC_POSITION] = xmlElement.GetAttribute("diastolic");
                    tableData.colValue[SYSTOLIC_SHIFT_POSITION] = xmlElement.GetAttribute("systolicShift");
                    tableData.colValue[DIASTOLIC_SHIFT_POSITION] = xmlElement.GetAttribute("diastolicShift");
                    tableData.colValue[OBSERVED_RESULT] = xmlElement.GetAttribute("observedResult");
                    index++;
                }
                // tablesTrueIndex ends at the last checked case, or 0 if none is checked, and that
                // case is loaded into the play zone grid.
                if (bool.Parse(playZoneSettings.Values.ElementAt<string>(i)))
                {
                    tablesTrueIndex = i;
                }

            }
            LoadPlayZoneTable(tablesTrueIndex);
            return true;
        }



        /// <summary>
        /// Empties every case: the result grid is cleared first, so saving it into each of the four
        /// lists leaves all of them empty.
        /// </summary>
        public void ClearAll()
        {
            dataGridView.Rows.Clear();
            for (int i = 0, size = TABLE_COUNT; i < size; i++)
            {
                SaveValuesTable(tables[i]);
            }
            dataGridViewPlayZone.Rows.Clear();

            // Default pressures go into row 0's systolic, diastolic and shift columns; Systolic
            // and Diastolic are read here, before ClearAllPlayZoneTableData resets the stored
            // rows.
            dataGridViewPlayZone[2, 0].Value = Systolic;
            dataGridViewPlayZone[3, 0].Value = Diastolic;
            dataGridViewPlayZone[4, 0].Value = shiftDefault;
            dataGridViewPlayZone[5, 0].Value = shiftDefault;
            ClearAllPlayZoneTableData();

        }


        /// <summary>
        /// Subscribes or unsubscribes the six play zone handlers together. Unsubscribing with a new
        /// delegate works because delegates for the same method and target compare equal; each call
        /// removes or adds one subscription, so calls need to alternate for each handler to run
        /// once per event.
        /// </summary>
        private void EnableEvents(bool enable)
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




        /************************************************************************/
        /* Playzone Table function                                              */
        /************************************************************************/
        private void InitPlayZoneTable()
        {



            // Gives each empty case one row with its own defaults (70/40 for cases 0 and 1, 120/80
            // for 2 and 3) and zero shifts; lists that already have rows are left alone.
            for (int i = 0; i < playZoneData.Count; i++)
            {
                if (playZoneData[i].Count == 0)
                {
                    playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));     // 总共有多少列
                    playZoneData[i].Last<TableData>().colValue[SYSTOLIC_POSITION] = systolic[i];
                    playZoneData[i].Last<TableData>().colValue[DIASTOLIC_POSITION] = diastolic[i];
                    playZoneData[i].Last<TableData>().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    playZoneData[i].Last<TableData>().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
            }

        }

        private void ResetPlayZoneChoosen(int tableIndex)
        {
            // Clears the tested mark on every row of one case, so StartTest can mark just the
            // current row.
            foreach (var tableData in playZoneData[tableIndex])
            {
                tableData.check = false;
            }
        }

        private void ClearAllPlayZoneTableData()
        {
            // Removes all curves from the graph form when it exists, then resets each case to a
            // single default row with the same values InitPlayZoneTable gives; saved curve arrays
            // go with the removed rows.
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ResetAllCurve();
            }
            for (int i = 0; i < playZoneData.Count; i++)
            {
                playZoneData[i].Clear();

                playZoneData[i].Add(new TableData(PLAY_ZONE_COL_LEN));
                playZoneData[i].Last<TableData>().colValue[SYSTOLIC_POSITION] = systolic[i];
                playZoneData[i].Last<TableData>().colValue[DIASTOLIC_POSITION] = diastolic[i];
                playZoneData[i].Last<TableData>().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                playZoneData[i].Last<TableData>().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
            }
            GC.Collect();
        }

        private void SavePlayZoneTable(int tableIndex)
        {
            List<TableData> singlePlayZoneData = playZoneData[tableIndex];
            // Stored rows are matched to grid rows by position. A row the user deletes has already
            // left the list with its curve (onPlayZoneUserDeletingRow), so rows are only added or
            // removed at the end here.
            while (singlePlayZoneData.Count != dataGridViewPlayZone.RowCount)
            {
                if (singlePlayZoneData.Count < dataGridViewPlayZone.RowCount)
                {
                    singlePlayZoneData.Add(new TableData(PLAY_ZONE_COL_LEN));
                    // Rows appended here take case 0's defaults (70/40) whichever case is saved;
                    // the copy loop below overwrites them with the grid cells.
                    singlePlayZoneData.Last<TableData>().colValue[SYSTOLIC_POSITION] = systolic[0];
                    singlePlayZoneData.Last<TableData>().colValue[DIASTOLIC_POSITION] = diastolic[0];
                    singlePlayZoneData.Last<TableData>().colValue[SYSTOLIC_SHIFT_POSITION] = shiftDefault;
                    singlePlayZoneData.Last<TableData>().colValue[DIASTOLIC_SHIFT_POSITION] = shiftDefault;
                }
                else
                {
                    singlePlayZoneData.RemoveAt(singlePlayZoneData.Count - 1);
                }
            }

            int index = 0;
            // Copies each grid cell by column index into colValue; a null cell is stored as an
            // empty string, which the pressure getters read as -1 and LoadPlayZoneTable replaces
            // with defaults.
            for (int i = 0; i < dataGridViewPlayZone.RowCount; i++)
            {
                index = 0;
                for (int j = 0; j < singlePlayZoneData[i].colValue.Count(); j++)
                {
                    object cellValue = dataGridViewPlayZone.Rows[i].Cells[j].Value;
                    if (cellValue == null)
                    {
                        singlePlayZoneData[i].colValue[index] = "";
                    }
                    else
                    {
                        singlePlayZoneData[i].colValue[index] = cellValue;
                    }
                    index++;
                }
            }
        }







        /// <summary>
        /// Rebuilds the play zone grid from one case's stored rows. Events stay detached during the
        /// rebuild so onRowsAdded does not overwrite loaded values with defaults and the save and
        /// selection handlers do not run on a half-filled grid.
        /// </summary>
        private void LoadPlayZoneTable(int tableIndex)
        {


            // 去掉事件监听之后再进行数据的load
            EnableEvents(false);
            dataGridViewPlayZone.Rows.Clear();

            List<TableData> singlePlayZoneData = playZoneData[tableIndex];

            if (singlePlayZoneData.Count != 0)
            {
                // Adds blank rows until the grid has one per stored row; with no stored rows the
                // grid stays empty.
                while (dataGridViewPlayZone.RowCount != singlePlayZoneData.Count)
                {
                    dataGridViewPlayZone.Rows.Add();
                }
            }

            int trueRow = 0;
            for (int i = 0; i < singlePlayZoneData.Count; i++)
            {
                TableData tableData = singlePlayZoneData[i];
                // When several rows are marked the last one wins; with none, row 0 becomes
                // current.
                if (tableData.check)
                {
                    trueRow = i;
                }
                for (int j = 0; j < tableData.colValue.Count(); j++)
                {
                    // Empty stored values are replaced in the stored row as well as in the grid:
                    // pressures by the Systolic and Diastolic getters, shifts by 0; other empty
                    // columns stay empty.
                    if (tableData.colValue[j].ToString() == "")
                    {
                        if (j == SYSTOLIC_POSITION)
                        {
                            tableData.colValue[j] = Systolic;
                        }
                        else if (j == DIASTOLIC_POSITION)
                        {
                            tableData.colValue[j] = Diastolic;
                        }
                        else if (j == SYSTOLIC_SHIFT_POSITION || j == DIASTOLIC_SHIFT_POSITION)
                        {
                            tableData.colValue[j] = shiftDefault;
                        }
                    }

                    dataGridViewPlayZone.Rows[i].Cells[j].Value = tableData.colValue[j];
                }
            }

            // 将当前的cell设置为checked的cell，第一列
            dataGridViewPlayZone.SetCurrentCell(trueRow, TEST_NAME);
            // Shows the stored curve for the new current row unless a test is running; LoadGraph
            // does its lookup through the play zone's current cell and does not use the
            // result-grid row index passed in.
            if (running == false && dataGridView.CurrentCell != null)
            {
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
    

            EnableEvents(true);
        }

        /// <summary>
        /// Copies curve 0 from the graph form into the given case's stored row under the play
        /// zone's current cell. It returns false without storing anything when the form does not
        /// exist, reports a negative point count, or the play zone has no current cell.
        /// </summary>
        private bool SaveGraphResult(int resultTableIndex)
        {
            if (AssistantGraphForm.Instance == null)
            {
                return false;
            }
            int curveLength = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if (curveLength < 0)
            {
                return false;
            }

            if (dataGridViewPlayZone.CurrentCell == null)
            {
                return false;
            }
            TableData tableData = playZoneData[resultTableIndex][dataGridViewPlayZone.CurrentCell.RowIndex];
            
            // Arrays are reused when already long enough, so after a shorter curve they keep their
            // old length. Example: arrays of 500 points stay 500 long when the new curve has 300.
            if (tableData.graphX == null || tableData.graphX.Length < curveLength)
            {
                tableData.graphX = new double[curveLength];
            }
            if (tableData.graphY == null || tableData.graphY.Length < curveLength)
            {
                tableData.graphY = new double[curveLength];
            }
            AssistantGraphForm.Instance.GetCurvePoints(0, ref tableData.graphX, ref tableData.graphY);
            return true;
        }


        /// <summary>
        /// Raises TableSelected with the curve of the play zone's current row in the shown case;
        /// with no stored rows or no current cell it clears the graph form instead, and with a
        /// current row past the stored rows it does nothing.
        /// </summary>
        private void LoadGraph(int rowIndex)
        {
            List<TableData> singlePlayZoneData = playZoneData[currentIndex];
            if (singlePlayZoneData.Count <= 0)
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
            if (singlePlayZoneData.Count <= dataGridViewPlayZone.CurrentCell.RowIndex)
            {
                return;
            }
            TableData tableData = singlePlayZoneData[dataGridViewPlayZone.CurrentCell.RowIndex];
            
            if (this.TableSelected != null)
            {
                this.TableSelected(tableData.graphX, tableData.graphY);
            }
        }


        private void EndEdit()
        {
            // After a case switch the grid still holds the previous case's rows, so the pending
            // edit is only trimmed and committed, not saved: saving now would copy those rows into
            // the newly selected case. Without a switch, the grid is stored into the current case.
            if (previousTableIndex != currentIndex)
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
                // Syncing previousTableIndex here makes later calls take the save branch.
                previousTableIndex = currentIndex;
            }
            else
            {
                SavePlayZoneTable(currentIndex);
            }
        }

        /// <summary>
        /// Reads a cell value as a double; null or unparsable input gives false and value 0, and
        /// onEndEditCell uses that 0 as-is in the range check.
        /// </summary>
        private bool DoubleParse(object obj, out double value)
        {
            value = 0;
            if (obj != null && double.TryParse(obj.ToString(), out value))
            {
                return true;
            }
            return false;
        }
        
        // 对当前结果进行计算
        private void CalculateResult()
        {
            // Freezes deflatedTime, sets error for the current condition, then writes the row and
            // resets the counters through UpdateResultText.
            deflatedTime = deflatedCounter;
            if (condiction == (int)Condition.Normal)
            {
                CalcNormalResult();
            }
            else if (condiction == (int)Condition.SingleFault)
            {
                CalcSingleFaultResult();
            }
            UpdateResultText();
        }
        
        private void CalcNormalResult()
        {
            // A normal case passes when deflation lasted at least 30 s. Example: deflatedTime
            // 29.99 gives Fail, 30.00 gives Pass.
            if (deflatedTime < deflatedRemainTime)
            {
                condiction = (int)Condition.Normal;
                error = "Fail";
                return;
            }
            error = "Pass";
        }

        private void CalcSingleFaultResult()
        {
            // The single-fault bound is the reverse: deflatedTime of 30 or more fails outright,
            // and a shorter one passes only when ReliefPressure returns true.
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

        private void BPTestHandler(PelbeNor.BPAStatus status, double peakPressure, double inflataionTime, double deflationTime, double totalTime)
        {
        }


        private void UpdateResultText()
        {
            // Reached from the timer's Tick handlers as well as from StopTest; off the UI thread
            // it re-queues itself with BeginInvoke, so the grid write and the counter reset then
            // run on the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new updateResultText(UpdateResultText));
            }
            else
            {
                string formatStr = condiction == (int)Condition.Normal ?
                    "Nomal" : "Single Fault";
                // Single fault fills the one fixed row, which must already exist; normal adds a
                // row per completed cycle, so repeated pressure cycles in one run add one row
                // each.
                if (condiction == (int)Condition.SingleFault)
                {

                    dataGridView.Rows[0].Cells["colInflate"].Value = string.Format("{0:0.0}", inflatingTime);
                    dataGridView.Rows[0].Cells["colDeflate"].Value = string.Format("{0:0.0}", deflatedTime);
                    dataGridView.Rows[0].Cells["colError"].Value = error;
                }
                else
                {
                    dataGridView.Rows.Add(formatStr,
                                          string.Format("{0:0.0}", inflatingTime),
                                          string.Format("{0:0.0}", deflatedTime),
                                          error);
                }
                // Counters are reset after the row is written, so the next cycle starts from zero.
                InitCounter();

            }
        }

        private void InitCounter()
        {
            // Resets every per-cycle value; outputCounter at 0 also holds both determination
            // handlers idle until pressure reaches threshold again. threshold, condiction and
            // error keep their values.
            limitPressureList = new List<double>();
            deflatedCounter = 0;
            inflatingTime = 0;
            outputCounter = 0;
            bLimit = false;
            bHigh = false;
        }

        private bool ReliefPressure()
        {
            // Needs recorded samples with the peak after index 1; an empty list or a peak at index
            // 0 or 1 gives false.
            if (limitPressureList.Count == 0)
            {
                return false;
            }
            int maxIndex = limitPressureList.IndexOf(limitPressureList.Max());
            if (maxIndex <= 1)
            {
                return false;
            }
            // Splits the samples around the first occurrence of the maximum: indices 1 to maxIndex
            // - 1, and maxIndex to the end. Example: [3, 8, 12, 20, 10, 4] has its peak 20 at
            // index 3, giving [8, 12] and [20, 10, 4].
            List<double> topAfterPeakPressureList = limitPressureList.GetRange(1, maxIndex - 1);
            List<double> lastPressureList = limitPressureList.GetRange(maxIndex, limitPressureList.Count - maxIndex);


            // Picks from each part the sample closest to threshold; with threshold 5 the example
            // gives 8 (distance 3) and 4 (distance 1). First() has an element to take in both
            // parts once maxIndex is 2 or more.
            double itemTop = (from num in topAfterPeakPressureList
                          orderby Math.Abs(num - threshold) 
                          select num).First();
            double itemLast = (from num in lastPressureList
                           orderby Math.Abs(num - threshold)
                           select num).First();
            
            int topAfterPeakPressureListCount = limitPressureList.IndexOf(itemTop);
            int lastPressureListCount = limitPressureList.IndexOf(itemLast);

            return false;
        }



        /// <summary>
        /// Flattens the result grid row by row into values, replacing its contents. Example: two
        /// rows of four cells give eight values, row 0 at indices 0–3 and row 1 at 4–7; an empty
        /// grid leaves the list empty.
        /// </summary>
        private void SaveValuesTable(List<object> values)
        {
            values.Clear();

            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                for (int j = 0; j < dataGridView.ColumnCount; j++)
                {
                    values.Add(dataGridView.Rows[i].Cells[j].Value);
                }
            }
        }

        /// <summary>
        /// Rebuilds the result grid from a flattened list. With isFixed it shows one Single Fault
        /// row and copies values 1–3 (inflate, deflate, verdict) of the first flattened row into
        /// it, so the stored condition is not used and a non-empty list needs at least four values.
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

                if (values.Count == 0)
                {
                    return;
                }
                dataGridView.Rows[0].Cells["colInflate"].Value = values[1];
                dataGridView.Rows[0].Cells["colDeflate"].Value = values[2];
                dataGridView.Rows[0].Cells["colError"].Value = values[3];
                return;
            }
            int index = 0;
            // Each inner pass adds one row from the next four values, and the index check ends the
            // loop, so every complete row is loaded. Example: 8 values give two rows, then index 8
            // returns. The length must be a multiple of four, as SaveValuesTable and
            // LoadTestResult produce; otherwise values[index + 3] goes past the end.
            for (int i = 0; i < values.Count / TABLE_COUNT; i++)
            {

                for (int j = 0; j < TABLE_COUNT; j++)
                {
                    if (index >= values.Count)
                    {
                        return;
                    }
                    dataGridView.Rows.Add(values[index], values[index + 1],
                                          values[index + 2], values[index + 3]);
                    index += 4;
                }

            }
        }

        /// <summary>
        /// True only when samples exist and every one is at or below threshold; an empty list
        /// counts as not below.
        /// </summary>
        private bool BelowThreshold()
        {
            if (limitPressureList.Count == 0)
            {
                return false;
            }
            return limitPressureList.All(num => num <= threshold);
        }

        private void InitSingleFaultTable()
        {
            // Makes sure the single-fault layout has its one row: creates it when the grid is
            // empty, otherwise relabels row 0's condition.
            if (dataGridView.Rows.Count == 0)
            {
                dataGridView.Rows.Add("Single Fault");
                return;
            }
            dataGridView.Rows[0].Cells["colCondiction"].Value = "Single Fault";

        }

        // Form加载事件，进行详细的数据交互
        private void onFormLoad(object sender, EventArgs e)
        {
            // Play zone handlers are attached only once the control loads, so the row setup in the
            // constructor does not trigger them.
            dataGridView.ClearSelection();
            EnableEvents(true);
        }

        private void onOutputTimer(object sender, System.EventArgs e)
        {
            // Counts only while pressure is at or above threshold; a non-zero outputCounter is
            // what lets the determination handlers run, so nothing is timed before pressure first
            // reaches threshold. Each counted tick adds 10 / 1000.0 = 0.01 s.
            if (MainForm.Instance.Pressure < threshold)
            { 
                return;
            }
            outputCounter += timer.Period / 1000.0;
        }



        /************************************************************************/
        /* Normal                                                               */
        /************************************************************************/
        private void onNormalDetermination(object sender, System.EventArgs e)
        {
            // A normal cycle is a rise to threshold, a fall below it and the next rise. Ticks with
            // bLimit false count as inflation, ticks following a below-threshold tick count as
            // deflation, and the result is computed at the rise that ends the deflation phase.
            double pressure = MainForm.Instance.Pressure;
            if (!IsNormal || outputCounter == 0)
            {
                return;
            }
            if (!bHigh)
            {
                deflatedCounter += timer.Period / 1000.0;
            }

            if (!bLimit)
            {
                inflatingTime += timer.Period / 1000.0;
            }

            // The fall is detected only when the previous tick was high, so bLimit marks the first
            // drop after a rise.
            if (!bLimit && bHigh && pressure < threshold)
            {
                bLimit = true;

                Console.WriteLine($"limit: {bLimit}, high: {bHigh}");
            }

            // bHigh is updated after the checks above, so they always see the previous tick's
            // state.
            bHigh = (pressure < threshold) ? false : true;

            // A rise while bLimit is set closes the cycle. Example with threshold 5: high for 10
            // s, below 5 for 31 s, then high again gives about 10.0 inflating and 31.0 deflated
            // seconds, which passes; the counters are then reset for the next cycle.
            if (bHigh && bLimit)
            {
                bLimit = false;
                CalculateResult();
            }
        }

        /************************************************************************/
        /* SingleFault                                                          */
        /************************************************************************/
        private void onSingleFaultDetermination(object sender, System.EventArgs e)
        {
            double pressure = MainForm.Instance.Pressure;
            // After the first fall below threshold, samples are recorded for up to 30 s of
            // deflatedCounter. A result comes either when pressure falls back to threshold after
            // rising again during recording, so the samples include values above threshold, or
            // when every recorded sample stayed at or below threshold for 30 s.
            if (IsNormal || outputCounter == 0)
            {
                return;
            }
            if (!bHigh)
            {
                deflatedCounter += timer.Period / 1000.0;
            }

            if (!bLimit)
            {
                inflatingTime += timer.Period / 1000.0;
            }



            // Tested before bLimit and bHigh are updated, so it uses the previous tick's bHigh;
            // since bLimit is set on the first fall, this fires only on a later fall.
            if (bHigh && pressure <= threshold && bLimit && !BelowThreshold())
            {
                bLimit = false;
                isSingleFaultCalculate = true;
                CalculateResult();
            }

            if (!bLimit && bHigh && pressure < threshold)
            {
                bLimit = true;
            }

            bHigh = (pressure < threshold) ? false : true;

            // Recording stops once deflatedCounter passes 30 s, about 3000 samples at 10 ms per
            // tick.
            if (bLimit && deflatedCounter <= deflatedRemainTime)
            {
                limitPressureList.Add(pressure);
            }
            // Ends a run where pressure never rose again: once 30 s have been counted with every
            // sample at or below threshold, deflatedTime is at least 30 and CalcSingleFaultResult
            // gives Fail.
            if (BelowThreshold() && deflatedCounter >= deflatedRemainTime)
            {
                isSingleFaultCalculate = true;
                CalculateResult();
            }
        }

        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            // Header fragments built from deflatedRemainTime, such as normal≥30 and single
            // fault<30.
            string normalStr = "normal≥" + deflatedRemainTime.ToString();
            string singleFaultStr = "single fault<" + deflatedRemainTime.ToString();

            // This runs for every CheckedChanged, including the one for the button being
            // unchecked. The result grid is stored for the case it shows on every call; the switch
            // work below runs only when the index actually changed.
            previousTableIndex = currentIndex;
            SaveValuesTable(tables[currentIndex]);
            // 检查哪个radio按键被按下，
            if (btnNeonatalNormal.Checked)
            {
                currentIndex = (int)btnNeonatalNormal.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = string.Format("Deflated time({0})", normalStr);
                // Normal cases show computed results only, so the deflate and verdict columns are
                // read-only; the single-fault branches make them editable.
                dataGridView.Columns["colDeflate"].ReadOnly = true;
                dataGridView.Columns["colError"].ReadOnly = true;

            }
            else if (btnOtherNormal.Checked)
            {
                currentIndex = (int)btnOtherNormal.Tag;

                dataGridView.Columns["colDeflate"].HeaderText = string.Format("Deflated time({0})", normalStr);
                dataGridView.Columns["colDeflate"].ReadOnly = true;
                dataGridView.Columns["colError"].ReadOnly = true;

            }
            else if (btnNeonatalSingleFault.Checked)
            {

                // Runs on the grid as it is before the switch; when the case actually changes,
                // LoadValuesTable below clears and rebuilds the grid.
                InitSingleFaultTable();
                currentIndex = (int)btnNeonatalSingleFault.Tag;
                dataGridView.Columns["colDeflate"].HeaderText = string.Format("Deflated time({0})", singleFaultStr);
                dataGridView.Columns["colDeflate"].ReadOnly = false;
                dataGridView.Columns["colError"].ReadOnly = false;

            }
            else if (btnOtherSingleFault.Checked)
            {

                InitSingleFaultTable();
                currentIndex = (int)btnOtherSingleFault.Tag;

                dataGridView.Columns["colDeflate"].HeaderText = string.Format("Deflated time({0})", singleFaultStr);
                dataGridView.Columns["colDeflate"].ReadOnly = false;
                dataGridView.Columns["colError"].ReadOnly = false;

            }
            if (previousTableIndex != currentIndex)
            {
                // Stores the current curve under the previous case before the play zone grid is
                // reloaded, while its current cell still points at that case's row.
                SaveGraphResult(previousTableIndex);
                if (!IsNormal)
                {
                    LoadValuesTable(tables[currentIndex], true);
                }
                else
                {
                    LoadValuesTable(tables[currentIndex]);
                }
                // EndEdit sees previousTableIndex != currentIndex here, so it only commits the
                // pending cell edit and does not save the old rows into the new case;
                // LoadPlayZoneTable then shows the new case.
                EndEdit();

                LoadPlayZoneTable(currentIndex);
            }
        }

        // 心形加减在单元格修改完之后进行数据的validate
        private void onEndEditCell(object sender, EventArgs e)
        {
            // Range-checks an edit in columns 1 to 5 using the whole row: the four numeric cells
            // are parsed, blank or unparsable as 0, and passed with PulseVolume and the edited
            // column index minus one to Utils.CheckAssistantBloodPressure. Only an edited value
            // that parses as a number is checked.
            double value = 0;
            int cellIndex = dataGridViewPlayZone.GetCurrentColumnIndex();
            int rowIndex = dataGridViewPlayZone.GetCurrentRowIndex();
            if (cellIndex >= CONDITION && cellIndex <= DIASTOLIC_SHIFT_POSITION)
            {

                // 读取一整行，判断是否修改的是这个
                double systolic = 0;
                double diastolic = 0;
                double systolicShift = 0;
                double diastolicShift = 0;
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[SYSTOLIC_POSITION].Value, out systolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[DIASTOLIC_POSITION].Value, out diastolic);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[SYSTOLIC_SHIFT_POSITION].Value, out systolicShift);
                DoubleParse(dataGridViewPlayZone.Rows[rowIndex].Cells[DIASTOLIC_SHIFT_POSITION].Value, out diastolicShift);
                if (double.TryParse(dataGridViewPlayZone.CurrentCell.Value.ToString(), out value))
                {
                    if (!Utils.CheckAssistantBloodPressure(dataGridViewPlayZone.GetCurrentColumnIndex() - 1, 0, systolic, diastolic, PulseVolume, systolicShift, diastolicShift))
                    {
                        // The handler is detached while the cell is blanked so that this write
                        // does not run the check again.
                        dataGridViewPlayZone.EndEditCell -= onEndEditCell;
                        dataGridViewPlayZone.CurrentCell.Value = "";
                        dataGridViewPlayZone.EndEditCell += onEndEditCell;
                        MessageBox.Show("Out of range");
                    }
                }
            }
            // Without a pending case switch EndEdit stores the grid, so the stored row follows
            // every edit, including a blanked one.
            EndEdit();
        }


        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Empty input is allowed; the getters turn a blank pressure into -1 and
            // LoadPlayZoneTable refills it with defaults.
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }
            if (sender == dataGridViewPlayZone)
            {
                if (e.ColumnIndex == SYSTOLIC_POSITION || e.ColumnIndex == DIASTOLIC_POSITION ||
                    e.ColumnIndex == SYSTOLIC_SHIFT_POSITION || e.ColumnIndex == DIASTOLIC_SHIFT_POSITION)
                {
                    int value;
                    // Cancelling keeps the user in the cell until the text is an integer, which
                    // keeps int.Parse in Systolic and the other getters from failing.
                    if (!int.TryParse(e.FormattedValue.ToString(), out value))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e)
        {

            // Outside a run, selecting another play zone row shows that row's stored curve through
            // TableSelected; the result-grid condition only gates the call.
            if (running == false && dataGridView.CurrentCell != null)
            {
                LoadGraph(dataGridView.CurrentCell.RowIndex);
            }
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

        private void onRemoveCell(object sender, EventArgs e)
        {
            SavePlayZoneTable(currentIndex);
        }
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // New rows start with the values of Systolic and Diastolic, which give the current
            // row's stored pressures or the group defaults, and zero shifts; LoadPlayZoneTable
            // detaches this handler so loaded rows keep their values.
            dataGridViewPlayZone[SYSTOLIC_POSITION, e.RowIndex].Value = Systolic;
            dataGridViewPlayZone[DIASTOLIC_POSITION, e.RowIndex].Value = Diastolic;
            dataGridViewPlayZone[SYSTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
            dataGridViewPlayZone[DIASTOLIC_SHIFT_POSITION, e.RowIndex].Value = shiftDefault;
        }
    }
}
