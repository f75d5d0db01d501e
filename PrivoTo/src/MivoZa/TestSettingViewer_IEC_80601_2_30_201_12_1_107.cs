/*
 * Hosts a grid for entering blood-pressure readings, twenty per row for neonatal and other
 * systolic and diastolic rows, kept in four separate tables (B start, A start, A end, B end) that
 * a radio group switches between, plus a verdict grid that summarises them. The grid shows one
 * table at a time: SaveValuesTable copies it into the selected 88-slot array and LoadValuesTable
 * copies an array back, so edits, deletes and test stops end by saving the grid into
 * tables[currentIndex]. After a save, CheckTablesFilled works out which verdict figures the stored
 * means and SDs support, and shows or hides the verdict grid through the TableFilled event.
 * BPTestHandler steps testColIndex through the twenty reading columns as the device reports Busy
 * and Finish. SaveTestResult and LoadTestResult write and read the four tables, the radio states
 * and the envelope shifts as XML.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Xml;

using System.Drawing;

using MivoZa;
using PelbeNor;
using PrivoTo;

namespace MivoZa
{
    public partial class TestSettingViewer_IEC_80601_2_30_201_12_1_107 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// Per-type stimulus values indexed by UtilConfig.AssistantAdult or
        /// UtilConfig.AssistantNenotal; the getters below choose the slot from the cached isAdult
        /// field.
        /// </summary>
        private static int[] sys = new int[] { 70, 120 };
        private static int[] dia = new int[] { 40, 80 };
        private static int[] hr = new int[] { 140, 80 };
        private static double[] pulseVol = new double[] { 0.6, 1.1 };

        /// <summary>
        /// Grid row indices for each type: rows 0-1 are neonatal systolic and diastolic, rows 2-3
        /// are Other. rowType is indexed with the same UtilConfig constants.
        /// </summary>
        private static int[] neonatalRows = { 0, 1 };
        private static int[] otherRows = { 2, 3 };
        private static List<int[]> rowType = new List<int[]> { neonatalRows, otherRows };


        /// <summary>
        /// Each value serves both as the radio's Tag and as the position of its array in tables, so
        /// the constructor must add the arrays in this order.
        /// </summary>
        private enum RadioIndex
        {
            radioBStart = 0,
            radioAStart = 1,
            radioAEnd = 2,
            radioBEnd = 3
        };

        /// <summary>
        /// Lets EnableButton re-post itself to the UI thread with BeginInvoke.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);

        /// <summary>
        /// Flat-array offsets. Each grid row stores 22 slots (columns 3..24: twenty readings, then
        /// mean, then SD), so row r starts at r*22. Row 0's mean is slot 20 and its SD is slot 21;
        /// row 2's mean is 2*22+20 = 64. The first entry of each pair is the neonatal row and the
        /// second is the Other row.
        /// </summary>
        private static int[] meanSys = { 20, 64 };
        private static int[] meanDias = { 42, 86 };
        private static int[] stdSys = { 21, 65 };
        private static int[] stdDias = { 43, 87 };
        /// <summary>
        /// Start slots of the twenty readings for rows 0 and 1 (neonatal) and rows 2 and 3 (Other),
        /// that is 0, 22, 44 and 66.
        /// </summary>
        private static int[] rowNeonatal = { 0, 22 };
        private static int[] rowOther = { 44, 66 };
        private static int testNumber = 20;
        /// <summary>
        /// Grid column bounds: readings occupy columns 3..22 (DATA_BEGIN inclusive, DATA_END
        /// exclusive). DATA_CAL_END also takes in colMeans (23) and colStandardDeviation (24).
        /// </summary>
        private static int DATA_BEGIN = 3;
        private static int DATA_END = 23;
        private static int DATA_CAL_END = 25;


        private BPTestCallback bloodPressureCb;
        /// <summary>
        /// Cached type of the active row. Only the IsAdult getter or setter refreshes it, and the
        /// stimulus getters and colouring code read it directly.
        /// </summary>
        private bool isAdult;
        /// <summary>
        /// Set when the device reports Busy for the current reading and cleared on Finish, so each
        /// reading advances testColIndex exactly once.
        /// </summary>
        private bool isNext;
        /// <summary>
        /// True between CellBeginEdit and CellEndEdit; it tells UpdateTestBackColor that an editor
        /// may be open on the cell it is about to clear.
        /// </summary>
        private bool isEditing;
        /// <summary>
        /// Last result of IsTablesFilled; TableFilled is raised only when this value flips.
        /// </summary>
        private bool bPreFilled;
        /// <summary>
        /// currentIndex is the tables position of the checked radio. previousTableIndex is the
        /// table the grid held when EndEdit last synchronised, so a difference means the grid is
        /// switching tables.
        /// </summary>
        private int currentIndex;
        private int previousTableIndex;
        /// <summary>
        /// 1-based number of the reading being measured (1..20); its grid column is testColIndex +
        /// 2.
        /// </summary>
        private int testColIndex;

        /// <summary>
        /// Per-type flags, indexed by the UtilConfig constants, that IsTablesFilled recomputes and
        /// CalculateFinalResult consumes. The initial true values are overwritten before
        /// CalculateFinalResult reads them.
        /// </summary>
        private bool[] isBStartSD = new bool[2] { true, true };
        private bool[] isBEndSD = new bool[2] { true, true };
        private bool[] isAMeanDiff = new bool[2] { true, true };



        /// <summary>
        /// 88 = 4 rows x 22 slots. Each slot holds whatever the grid cell held, or a string read
        /// from XML.
        /// </summary>
        private object[] startValuesA = new object[88];
        private object[] startValuesB = new object[88];
        private object[] endValuesA = new object[88];
        private object[] endValuesB = new object[88];
        private List<object[]> tables = new List<object[]>();

        /// <summary>
        /// TableFilled is raised when the overall filled state changes. TableChange is raised after
        /// every SaveValuesTable call and is invoked directly, so a handler must be attached before
        /// any save runs.
        /// </summary>
        public EventHandler TableFilled; 
        public EventHandler TableChange;
        public EventHandler ControlSizeChange;

        /// <summary>
        /// Renames the twenty reading column headers to 1..20, adds the four fixed rows and the two
        /// verdict rows, and fills tables in RadioIndex order so that a radio's Tag indexes its
        /// array.
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_12_1_107()
        {
            InitializeComponent();

            // Exposed through BloodPressureCallback so the device side can report progress to
            // BPTestHandler.
            bloodPressureCb = BPTestHandler;
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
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
            // Row order must match neonatalRows, otherRows and the 22-slot layout: 0 neonatal
            // systolic, 1 neonatal diastolic, 2 Other systolic, 3 Other diastolic.
            dataGridView.Rows.Add("", "Neonatal", "Systolic");
            dataGridView.Rows.Add("",  "Neonatal", "Diatolic");
            dataGridView.Rows.Add("", "Other", "Systolic");
            dataGridView.Rows.Add("", "Other", "Diatolic");

            verdictGridView.Rows.Add("Neonatal");
            verdictGridView.Rows.Add("Other");

            tables.Add(startValuesB);
            tables.Add(startValuesA);
            tables.Add(endValuesA);
            tables.Add(endValuesB);

            this.radioBStart.Tag = RadioIndex.radioBStart;
            this.radioAStart.Tag = RadioIndex.radioAStart;
            this.radioAEnd.Tag = RadioIndex.radioAEnd;
            this.radioBEnd.Tag = RadioIndex.radioBEnd;

            // Makes the verdict grid's visibility follow bPreFilled whenever the filled state
            // flips.
            this.TableFilled += onDynamicVerdictTable;

        }



        public BPTestCallback BloodPressureCallback { get { return bloodPressureCb; } }

        /// <summary>
        /// Derives the type from the grid's current row (rows 0 and 1 are neonatal) and stores it
        /// in isAdult as a side effect; the setter only sets the cache.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (dataGridView.CurrentRow.Index == 0 || dataGridView.CurrentRow.Index == 1)
                {
                    isAdult = false;
                }
                else
                {
                    isAdult = true;

                }
                return isAdult;
            }
            set { isAdult = value; }
        }

        /// <summary>
        /// Uses the cached isAdult rather than the current row, so read IsAdult first when the
        /// selection may have moved.
        /// </summary>
        public int Systolic
        {
            get { return isAdult ? sys[UtilConfig.AssistantAdult] : sys[UtilConfig.AssistantNenotal]; }
        }

        public int Diastolic
        {
            get { return isAdult ? dia[UtilConfig.AssistantAdult] : dia[UtilConfig.AssistantNenotal]; }
        }

        /// <summary>
        /// The value assigned to the NumericUpDown must lie within the -20..20 range set in
        /// InitializeComponent; otherwise the control throws ArgumentOutOfRangeException.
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
            get { return isAdult ? hr[UtilConfig.AssistantAdult] : hr[UtilConfig.AssistantNenotal]; }
        }

        public double PulseVolume
        {
            get { return isAdult ? pulseVol[UtilConfig.AssistantAdult] : pulseVol[UtilConfig.AssistantNenotal]; }
        }

        public int TableNumber
        {
            get { return currentIndex; }
        }

        /// <summary>
        /// Maps the current cell's column to a reading number and stores it as the starting
        /// testColIndex. Column 3 gives 1 and column 22 gives 20; other columns are clamped, so
        /// column 1 gives 1 and column 24 gives 20.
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

        /// <summary>
        /// When a run starts, marks row 2 (Other) or row 0 (neonatal) with "*", chosen by the
        /// current row through IsAdult. When it stops, both markers are cleared and the grid,
        /// including readings written during the run, is saved into the checked radio's table.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if (!running)
            {
                dataGridView.Rows[0].Cells["colIndicate"].Value = "";
                dataGridView.Rows[2].Cells["colIndicate"].Value = "";
                foreach (RadioButton radioButton in panel1.Controls.OfType<RadioButton>())
                {
                    if (radioButton.Checked)
                    {
                        SaveValuesTable(tables[((int)radioButton.Tag)]);
                    }
                }
            }
            else
            {
                int rowIndex = IsAdult ? 2 : 0;
                dataGridView.Rows[rowIndex].Cells["colIndicate"].Value = "*";
            }
        }

        /// <summary>
        /// Recomputes mean and SD for both rows of the current row's type from the readings the
        /// grid now holds; rows left with too few readings get null results. It then saves the grid
        /// into the selected table.
        /// </summary>
        public void ClearMeanSTD()
        {
            int meanIndex = IsAdult ? 2 : 0;
            CalculateResult(meanIndex);
            CalculateResult(meanIndex + 1);
            foreach (RadioButton radioButton in panel1.Controls.OfType<RadioButton>())
            {
                if (radioButton.Checked)
                {
                    SaveValuesTable(tables[((int)radioButton.Tag)]);
                }
            }
        }

        /// <summary>
        /// Can be called off the UI thread: it re-posts itself with BeginInvoke and returns at
        /// once, so in that case the controls change asynchronously.
        /// </summary>
        public void EnableButton(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableButton), new object[] { enable });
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
        /// Undoes the highlight for reading testColIndex on both rows of the cached type. The
        /// reading cell (column testColIndex + 2) is blanked, and both it and the column before it
        /// turn white; for testColIndex 1 these are columns 3 and 2.
        /// </summary>
        public void ResetCellBackColor()
        {
            isNext = false;
            int[] rows = rowType[isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal];
            foreach (int i in rows)
            {
                dataGridView.Rows[i].Cells[testColIndex + 1].Style.BackColor = Color.White;
                dataGridView.Rows[i].Cells[testColIndex + 2].Style.BackColor = Color.White;
                dataGridView.Rows[i].Cells[testColIndex + 2].Value = "";
            }
            dataGridView.Invalidate();
        }

        /// <summary>
        /// Clears every verdict column except colType (column 0) in row 1 for Other or row 0 for
        /// neonatal, chosen by the cached isAdult.
        /// </summary>
        public void ClearVerdictTable()
        {
            int type = isAdult ? 1 : 0;

            for (int i = 1; i < verdictGridView.ColumnCount; i++)
            {
                verdictGridView.Rows[type].Cells[i].Value = null;
            }
        }

        /// <summary>
        /// Writes from the four stored arrays, not from the grid, so the visible table must already
        /// have been saved into its array; EndEdit, IndicateTest and ClearMeanSTD do this. Always
        /// returns true, and playZoneSave is not read.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement test = controller.CreateTestResultNode(xmlDoc);
            XmlElement result = xmlDoc.CreateElement("TestResult");
            test.AppendChild(result);

            //
            // Record Columns
            //
            XmlElement columns = xmlDoc.CreateElement("Columns");
            // Starting at 1 skips colIndicate; the reading columns are written with the 1..20
            // headers set in the constructor.
            for (int i = 1; i < dataGridView.ColumnCount; ++i)
            {
                XmlElement column = xmlDoc.CreateElement("Column");
                column.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                columns.AppendChild(column);
            }
            result.AppendChild(columns);

            //
            //  Record settings
            //
            var settings = new Dictionary<string, string>
            {
                {"B starting values", radioBStart.Checked.ToString()},
                {"A starting values", radioAStart.Checked.ToString()},
                {"A ending values", radioAEnd.Checked.ToString()},
                {"B ending values", radioBEnd.Checked.ToString()},
                {"EnvSys", numEnvelopSystolic.Value.ToString()},
                {"EnvDias", numEnvelopDiastolic.Value.ToString()}
            };
            result.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            // The first four settings are the radio names in tables order, so ElementAt(m) labels
            // tables[m].
            for (int m = 0; m < 4; m++)
            {
                XmlElement results = xmlDoc.CreateElement("Results");
                results.SetAttribute("name", settings.ElementAt(m).Key);

                //
                // Record each Result
                //
                int k = 0;
                // k keeps counting across rows, so row r writes slots r*22..r*22+21 as attributes
                // index1..index22 (index21 is the mean, index22 the SD). Null slots are written as
                // empty strings.
                for (int i = 0; i < dataGridView.RowCount; ++i)
                {
                    XmlElement resulte = xmlDoc.CreateElement("Result");
                    resulte.SetAttribute("name", dataGridView.Rows[i].Cells[1].Value.ToString());
                    resulte.SetAttribute("type", dataGridView.Rows[i].Cells[2].Value.ToString());

                    // Record each cell value
                    for (int j = DATA_BEGIN; j < DATA_CAL_END; j++)
                    {
                        resulte.SetAttribute("index" + (j - 2).ToString(), tables[m][k] == null ? "" : tables[m][k].ToString());
                        k++;
                    }
                    results.AppendChild(resulte);
                }
                result.AppendChild(results);
            }
            //
            //  Record the verdict columns
            //
            XmlElement verdictColumns = xmlDoc.CreateElement("VerdictColumns");
            // Includes colType's empty header, unlike the data column loop, which skips column 0.
            for (int i = 0; i < verdictGridView.ColumnCount; ++i)
            {
                XmlElement column = xmlDoc.CreateElement("VerdictColumn");
                column.SetAttribute("name", verdictGridView.Columns[i].HeaderText);
                verdictColumns.AppendChild(column);
            }
            result.AppendChild(verdictColumns);

            //
            // Record the verdict results
            //
            XmlElement verdictResults = xmlDoc.CreateElement("VerdictResults");
            for (int i = 0; i < verdictGridView.RowCount; ++i)
            {
                XmlElement resulte = xmlDoc.CreateElement("VerdictResult");
                resulte.SetAttribute("name", verdictGridView.Rows[i].Cells["colType"].Value.ToString());

                resulte.SetAttribute("stdBStartSys", verdictGridView.Rows[i].Cells["colStdOfBStartSys"].Value == null ? "" : verdictGridView.Rows[i].Cells["colStdOfBStartSys"].Value.ToString());
                resulte.SetAttribute("stdBStartDias", verdictGridView.Rows[i].Cells["colStdOfBStartDias"].Value == null ? "" : verdictGridView.Rows[i].Cells["colStdOfBStartDias"].Value.ToString());
                resulte.SetAttribute("stdBEndSys", verdictGridView.Rows[i].Cells["colStdOfBEndSys"].Value == null ? "" : verdictGridView.Rows[i].Cells["colStdOfBEndSys"].Value.ToString());
                resulte.SetAttribute("stdBEndDias", verdictGridView.Rows[i].Cells["colStdOfBEndDias"].Value == null ? "" : verdictGridView.Rows[i].Cells["colStdOfBEndDias"].Value.ToString());
                resulte.SetAttribute("meanBSys", verdictGridView.Rows[i].Cells["colMeanOfBSys"].Value == null ? "" : verdictGridView.Rows[i].Cells["colMeanOfBSys"].Value.ToString());
                resulte.SetAttribute("meanBDias", verdictGridView.Rows[i].Cells["colMeanofBDias"].Value == null ? "" : verdictGridView.Rows[i].Cells["colMeanofBDias"].Value.ToString());
                resulte.SetAttribute("meanASys", verdictGridView.Rows[i].Cells["colMeanOfASys"].Value == null ? "" : verdictGridView.Rows[i].Cells["colMeanOfASys"].Value.ToString());
                resulte.SetAttribute("meanADias", verdictGridView.Rows[i].Cells["colMeanofADias"].Value == null ? "" : verdictGridView.Rows[i].Cells["colMeanofADias"].Value.ToString());
                verdictResults.AppendChild(resulte);
            }
            result.AppendChild(verdictResults);

            xmlRoot.AppendChild(test);

            return true;
        }

        /// <summary>
        /// Restores the radio states and envelope shifts first, ignoring missing or unparsable
        /// settings, then rebuilds the four grid rows and refills all four arrays from the Results
        /// elements. Setting a radio's Checked raises onRadioBtnCheckedChange, which can load a
        /// table into the grid before the arrays are read from XML; the checked table is loaded
        /// again further down.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode setting;

            //
            // load settings
            //
            setting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"B starting values\"]");
            if (setting != null)
            {
                try { radioBStart.Checked = bool.Parse(setting.InnerText); }
                catch (Exception) { }
            }

            setting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"A starting values\"]");
            if (setting != null)
            {
                try { radioAStart.Checked = bool.Parse(setting.InnerText); }
                catch (Exception) { }
            }

            setting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"A ending values\"]");
            if (setting != null)
            {
                try { radioAEnd.Checked = bool.Parse(setting.InnerText); }
                catch (Exception) { }
            }

            setting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"B ending values\"]");
            if (setting != null)
            {
                try { radioBEnd.Checked = bool.Parse(setting.InnerText); }
                catch (Exception) { }
            }

            setting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            if (setting != null)
            {
                try { numEnvelopSystolic.Value = decimal.Parse(setting.InnerText); }
                catch (Exception) { }
            }

            setting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (setting != null)
            {
                try { numEnvelopDiastolic.Value = decimal.Parse(setting.InnerText); }
                catch (Exception) { }
            }

            // Built from the radio states after they are restored, so its values say which table
            // to show.
            var settings = new Dictionary<string, string>
            {
                {"B starting values", radioBStart.Checked.ToString()},
                {"A starting values", radioAStart.Checked.ToString()},
                {"A ending values", radioAEnd.Checked.ToString()},
                {"B ending values", radioBEnd.Checked.ToString()}
            };

            //
            // load result
            //
            dataGridView.Rows.Clear();
            // Clearing and re-adding the rows drops all cell values and styles; the values come
            // back when the checked table is loaded below.
            dataGridView.Rows.Add("", "Neonatal", "Systolic");
            dataGridView.Rows.Add("",  "Neonatal", "Diatolic");
            dataGridView.Rows.Add("",  "Other", "Systolic");
            dataGridView.Rows.Add("",  "Other", "Diatolic");

            for (int m = 0; m < 4; m++)
            {
                String selector = String.Format("./TestResult/Results[@name=\"{0}\"]/Result", settings.ElementAt(m).Key);
                XmlNodeList results = xmlRoot.SelectNodes(selector);

                // On null the method returns true before CheckTablesFilled runs, leaving the
                // verdict grid as it was.
                if (results == null)
                {
                    // There is no result data
                    return true;
                }

                // GetAttribute yields an empty string for a missing indexN attribute, and
                // IsRangeFilled treats that slot as unfilled. Slots are filled in document order,
                // 22 per Result element; more than four Result elements would push k past 87 and
                // throw IndexOutOfRangeException.
                int k = 0;
                foreach (XmlElement result in results)
                {

                    // Record each cell value
                    for (int j = DATA_BEGIN; j < DATA_CAL_END; j++)
                    {
                        tables[m][k] = result.GetAttribute("index" + (j - 2).ToString());
                        k++;
                    }
                }

                // decide which table to load
                if (bool.Parse(settings.ElementAt(m).Value))
                {
                    // Only the checked table is shown. previousTableIndex is set as well, so the
                    // next EndEdit treats the grid as belonging to that table.
                    LoadValuesTable(tables[m]);
                    previousTableIndex = currentIndex = m;
                }
            }

            CheckTablesFilled();
            return true;
        }

        /// <summary>
        /// Blanks readings, means and SDs in every row and copies the empty grid into all four
        /// arrays, raising TableChange four times. It then clears both verdict rows and
        /// re-evaluates, which hides the verdict grid if it was showing.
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
        #region Verdict table calculation
        /// <summary>
        /// Uses only the row's non-empty reading cells. The mean needs at least one value and the
        /// SD at least two; otherwise the cell is set to null. Both results are rounded to four
        /// places: readings 118, 120 and 122 give mean 120.0000 and SD 2.0000.
        /// </summary>
        private void CalculateResult(int rowIndex)
        {
            int digit = 4;

            var testValues = new List<double>();
            for (int i = DATA_BEGIN; i < DATA_END; ++i)
            {
                if (dataGridView.Rows[rowIndex].Cells[i].Value != null && (string)dataGridView.Rows[rowIndex].Cells[i].Value != "")
                {
                    testValues.Add(Convert.ToDouble(dataGridView.Rows[rowIndex].Cells[i].Value));
                }
            }

            double sum = 0;
            for (int j = 0; j < testValues.Count; j++)
            {
                sum += testValues[j];
            }
            if (testValues.Count >= 1)
            {
                dataGridView.Rows[rowIndex].Cells["colMeans"].Value = Math.Round(sum / testValues.Count, digit).ToString("0.0000");
            }
            else
            {
                dataGridView.Rows[rowIndex].Cells["colMeans"].Value = null;
            }

            if (testValues.Count > 1)
            {
                dataGridView.Rows[rowIndex].Cells["colStandardDeviation"].Value =
                    Math.Round(CalcStandardDeviation(testValues), digit).ToString("0.0000");
            }
            else
            {
                dataGridView.Rows[rowIndex].Cells["colStandardDeviation"].Value = null;
            }
        }

        /// <summary>
        /// Computes the sample standard deviation by dividing by n - 1. Callers pass at least two
        /// values, since n = 1 would divide 0 by 0. For 118, 120 and 122, the squared deviations 4,
        /// 0 and 4 sum to 8; 8 / 2 = 4, whose root is 2.
        /// </summary>
        private double CalcStandardDeviation(List<double> values)
        {
            double average = 0;
            double varSum = 0;
            double standardDeviation = 0;
            int len = values.Count;
            for (int i = 0; i < len; i++)
            {
                average += values[i];
            }
            average = average / len;
            for (int i = 0; i < len; i++)
            {
                varSum += Math.Pow(values[i] - average, 2);
            }
            standardDeviation = Math.Sqrt(varSum / (len - 1));
            return standardDeviation;
        }

        #endregion
        /// <summary>
        /// Copies columns 3..24 of all four rows, row by row, into values (22 slots per row), then
        /// raises TableChange.
        /// </summary>
        private void SaveValuesTable(object[] values)
        {
            int index = 0;
            for (int i = 0; i < dataGridView.RowCount; ++i)
            {
                for (int j = DATA_BEGIN; j < DATA_CAL_END; j++)
                {
                    values[index] = dataGridView.Rows[i].Cells[j].Value;
                    index++;
                }
            }
            TableChange(this, null);
        }

        /// <summary>
        /// Reverses SaveValuesTable. Mean and SD slots are reformatted through DoubleParse, so an
        /// empty or non-numeric stored mean or SD appears as 0.0000; readings are copied as stored.
        /// </summary>
        private void LoadValuesTable(object[] values)
        {
            int index = 0;
            for (int i = 0; i < dataGridView.RowCount; ++i)
            {
                for (int j = DATA_BEGIN; j < DATA_CAL_END; j++)
                {
                    // Guards the 88-slot bound; with four rows the index never reaches it.
                    if (index >= startValuesB.Length) break;
                    if (index == meanSys[0] || index == meanDias[0]
                    || index == stdSys[0] || index == stdDias[0]
                    || index == meanSys[1] || index == meanDias[1]
                    || index == stdSys[1] || index == stdDias[1])
                    {
                        dataGridView.Rows[i].Cells[j].Value = DoubleParse(values[index]).ToString("0.0000");
                        index++;
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells[j].Value = values[index];
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a cell edit, a Delete or a table switch. If the checked radio differs from
        /// previousTableIndex, the grid still shows the old table, so the pending edit is trimmed
        /// and committed to the grid and the indices are synchronised, with no computing or saving.
        /// Otherwise the current row's mean and SD are recomputed, the grid is saved into the
        /// checked radio's array and the verdicts are re-evaluated.
        /// </summary>
        private void EndEdit()
        {
            if (dataGridView.CurrentRow == null)
            {
                return;
            }
            if (previousTableIndex != currentIndex)
            {
                if (dataGridView.IsCurrentCellDirty)
                {
                    if (dataGridView.CurrentCell.Value == null)
                        dataGridView.CurrentCell.Value = null;
                    else
                        dataGridView.CurrentCell.Value = dataGridView.CurrentCell.Value.ToString().Trim();
                    dataGridView.EndEdit();
                }
                previousTableIndex = currentIndex;
                return;
            }
            //
            //  Calculate Mean and Standard deviation Of Row
            //
            CalculateResult(dataGridView.CurrentRow.Index);
            foreach (RadioButton radioButton in panel1.Controls.OfType<RadioButton>())
            {
                if (radioButton.Checked)
                {
                    SaveValuesTable(tables[((int)radioButton.Tag)]);
                }
            }

            CheckTablesFilled();
        }

        /// <summary>
        /// Marks the cell for reading testColIndex on both rows of the cached type: the cell is
        /// cleared and greyed with SystemColors.Control, and the previous column is set white.
        /// BPTestHandler calls this, possibly off the UI thread, so the work is posted to the grid
        /// with BeginInvoke.
        /// </summary>
        private void UpdateTestBackColor()
        {
            if (isEditing)
            {
                // When an edit is open and the call comes off the UI thread, each queued action
                // also clears and commits the current cell before recolouring. i is declared
                // inside the loop, so each action captures its own row, while testColIndex is read
                // when the action runs.
                if (dataGridView.InvokeRequired)
                {
                    int[] rows = rowType[isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal];
                    for (int c = 0; c < rows.Length; c++)
                    {
                        int i = rows[c];
                        dataGridView.BeginInvoke(new Action(() =>
                        {
                            dataGridView.CurrentCell.Value = null;
                            dataGridView.EndEdit();
                            dataGridView.Rows[i].Cells[testColIndex + 1].Style.BackColor = Color.White;
                            dataGridView.Rows[i].Cells[testColIndex + 2].Style.BackColor = SystemColors.Control;
                            dataGridView.Rows[i].Cells[testColIndex + 2].Value = null;
                        }));

                    }
                    return;
                }
            }

            // Re-posts the whole method; on the UI thread InvokeRequired is false, so execution
            // falls through to the loop below.
            if (dataGridView.InvokeRequired)
            {
                dataGridView.BeginInvoke(new Action(UpdateTestBackColor));
                return;
            }

            int[] rows2 = rowType[isAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal];
            foreach (int i in rows2)
            {
                dataGridView.Rows[i].Cells[testColIndex + 1].Style.BackColor = Color.White;
                dataGridView.Rows[i].Cells[testColIndex + 2].Style.BackColor = SystemColors.Control;
                dataGridView.Rows[i].Cells[testColIndex + 2].Value = null;
            }
            dataGridView.Invalidate();

        }
        #region Verdict table result
        /// check first 20 rows of each tables have been filled
        private bool IsTablesFilled()
        {
            foreach (object[] table in tables)
            {
                if (table == null || table.Length == 0)
                {
                    return false;
                }
            }
            // For each type, B start SD needs twenty readings on both rows of tables[0], B end SD
            // the same in tables[3], and the A mean difference both rows in tables[1] and
            // tables[2]. The method returns true when any of the six flags holds, so one complete
            // neonatal B start table is enough to show the verdict grid.
            isBStartSD[UtilConfig.AssistantNenotal] = IsRangeFilled(tables[0], rowNeonatal[0])
                                              && IsRangeFilled(tables[0], rowNeonatal[1]);
            isBStartSD[UtilConfig.AssistantAdult] = IsRangeFilled(tables[0], rowOther[0])
                                              && IsRangeFilled(tables[0], rowOther[1]);
            isBEndSD[UtilConfig.AssistantNenotal] = IsRangeFilled(tables[3], rowNeonatal[0])
                                              && IsRangeFilled(tables[3], rowNeonatal[1]);
            isBEndSD[UtilConfig.AssistantAdult] = IsRangeFilled(tables[3], rowOther[0])
                                              && IsRangeFilled(tables[3], rowOther[1]);
            isAMeanDiff[UtilConfig.AssistantNenotal] = IsRangeFilled(tables[1], rowNeonatal[0]) && IsRangeFilled(tables[1], rowNeonatal[1])
                                                    && IsRangeFilled(tables[2], rowNeonatal[0]) && IsRangeFilled(tables[2], rowNeonatal[1]);
            isAMeanDiff[UtilConfig.AssistantAdult] = IsRangeFilled(tables[1], rowOther[0]) && IsRangeFilled(tables[1], rowOther[1])
                                          && IsRangeFilled(tables[2], rowOther[0]) && IsRangeFilled(tables[2], rowOther[1]);
            if (isBStartSD[UtilConfig.AssistantNenotal] || isBStartSD[UtilConfig.AssistantAdult] || isBEndSD[UtilConfig.AssistantNenotal] || isBEndSD[UtilConfig.AssistantAdult]
            || isAMeanDiff[UtilConfig.AssistantNenotal] || isAMeanDiff[UtilConfig.AssistantAdult])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the testNumber (20) slots from startIndex are all non-null with non-empty
        /// text. For example, startIndex 66 checks slots 66..85, the Other diastolic readings; mean
        /// and SD slots are not checked.
        /// </summary>
        private bool IsRangeFilled(object[] array, int startIndex)
        {
            return Enumerable.Range(startIndex, testNumber).All(i => array[i]?.ToString() != null)
                && Enumerable.Range(startIndex, testNumber).All(i => array[i]?.ToString() != "");
        }

        /// <summary>
        /// Shows or hides the verdict grid and its title together, based on bPreFilled.
        /// </summary>
        private void EnableVerdictTable()
        {
            verdictGridView.Visible = bPreFilled;
            panelVerdictTitle.Visible = bPreFilled;
        }

        /// <summary>
        /// Recomputes the verdicts when any input set is complete and clears both verdict rows
        /// otherwise. TableFilled is raised only when the filled state changes, so repeated calls
        /// do not re-trigger visibility updates.
        /// </summary>
        private void CheckTablesFilled()
        {
            bool newFilled = IsTablesFilled();
            if (newFilled)
            {
                CalculateFinalResult();
            }
            else
            {
                ClearVerdictTable(UtilConfig.AssistantAdult);
                ClearVerdictTable(UtilConfig.AssistantNenotal);
            }
            if (newFilled != bPreFilled)
            {
                bPreFilled = newFilled;
                TableFilled(this, null); // Call event

            }
        }

        /// <summary>
        /// Reads the stored mean and SD slots of each table rather than the grid, neonatal entry
        /// first and Other second. For each verdict row it shows a value only when IsTablesFilled
        /// found the inputs complete, and missing slots parse as 0. SDs and the B mean difference
        /// are flagged above 2, the A mean difference above 5.
        /// </summary>
        private void CalculateFinalResult()
        {
            double[] bStartSdSys = new double[]{DoubleParse(tables[0][stdSys[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[0][stdSys[UtilConfig.AssistantAdult]])};
            double[] bStartSdDias = new double[]{DoubleParse(tables[0][stdDias[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[0][stdDias[UtilConfig.AssistantAdult]])};
            double[] bEndSdSys = new double[]{DoubleParse(tables[3][stdSys[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[3][stdSys[UtilConfig.AssistantAdult]])};
            double[] bEndSdDias = new double[]{DoubleParse(tables[3][stdDias[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[3][stdDias[UtilConfig.AssistantAdult]])};

            double[] bStartMeanSys = new double[]{DoubleParse(tables[0][meanSys[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[0][meanSys[UtilConfig.AssistantAdult]])};
            double[] bStartMeanDias = new double[]{DoubleParse(tables[0][meanDias[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[0][meanDias[UtilConfig.AssistantAdult]])};
            double[] bEndMeanSys = new double[]{DoubleParse(tables[3][meanSys[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[3][meanSys[UtilConfig.AssistantAdult]])};
            double[] bEndMeanDias = new double[]{DoubleParse(tables[3][meanDias[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[3][meanDias[UtilConfig.AssistantAdult]])};
            double[] aStartMeanSys = new double[]{DoubleParse(tables[1][meanSys[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[1][meanSys[UtilConfig.AssistantAdult]])};
            double[] aStartMeanDias = new double[]{DoubleParse(tables[1][meanDias[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[1][meanDias[UtilConfig.AssistantAdult]])};
            double[] aEndMeanSys = new double[]{DoubleParse(tables[2][meanSys[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[2][meanSys[UtilConfig.AssistantAdult]])};
            double[] aEndMeanDias = new double[]{DoubleParse(tables[2][meanDias[UtilConfig.AssistantNenotal]]),
                DoubleParse(tables[2][meanDias[UtilConfig.AssistantAdult]])};
            for (int i = 0; i < 2; i++)
            {

                if (isBStartSD[i])
                {
                    ShowResult(i, bStartSdSys[i], "colStdOfBStartSys");
                    ShowResult(i, bStartSdDias[i], "colStdOfBStartDias");
                }
                else
                {
                    ClearResult(i, "colStdOfBStartSys");
                    ClearResult(i, "colStdOfBStartDias");
                }

                if (isBEndSD[i])
                {
                    ShowResult(i, bEndSdSys[i], "colStdOfBEndSys");
                    ShowResult(i, bEndSdDias[i], "colStdOfBEndDias");
                }
                else
                {
                    ClearResult(i, "colStdOfBEndSys");
                    ClearResult(i, "colStdOfBEndDias");
                }

                // The B mean difference needs both B tables complete for that type. For example, a
                // B start mean of 120.4 and a B end mean of 118.1 give 2.3, which is shown in red.
                if (isBEndSD[i] && isBStartSD[i])
                {
                    double meanSys = Math.Abs(bStartMeanSys[i] - bEndMeanSys[i]);
                    ShowResult(i, meanSys, "colMeanOfBSys");

                    double meanDias = Math.Abs(bStartMeanDias[i] - bEndMeanDias[i]);
                    ShowResult(i, meanDias, "colMeanOfBDias");
                }
                else
                {
                    ClearResult(i, "colMeanOfBSys"); ClearResult(i, "colMeanOfBDias");
                }

                if (isAMeanDiff[i])
                {
                    double meanSys = Math.Abs(aStartMeanSys[i] - aEndMeanSys[i]);
                    ShowResult(i, meanSys, "colMeanOfASys", 5);

                    double meanDias = Math.Abs(aStartMeanDias[i] - aEndMeanDias[i]);
                    ShowResult(i, meanDias, "colMeanOfADias", 5);
                }
                else
                {
                    ClearResult(i, "colMeanOfASys"); ClearResult(i, "colMeanOfADias");
                }
            }
        }

        /// <summary>
        /// The comparison uses the value rounded to one decimal: 2.04 shows as 2.0 in normal text
        /// and 2.06 as 2.1 in red. With limit 5, 5.04 stays normal.
        /// </summary>
        private void ShowResult(int age, double value, string colName, double limit = 2)
        {
            var result = Math.Round(value, 1);
            var index = result <= limit ? 1 : 0;

            verdictGridView.Rows[age].Cells[colName].Value = result.ToString("0.0");
            var fontColor = index != 0 ? SystemColors.ControlText : Color.Red;
            verdictGridView.Rows[age].Cells[colName].Style.ForeColor = fontColor;
        }

        private void ClearResult(int age, string colName)
        {
            verdictGridView.Rows[age].Cells[colName].Value = null;
        }
        #endregion

        #region utlitlity function
        /// <summary>
        /// Returns 0 for null or for text that double.TryParse rejects, so missing means and SDs
        /// enter the verdicts as 0.
        /// </summary>
        private double DoubleParse(object obj)
        {
            double rtn;
            if (obj != null && double.TryParse(obj.ToString(), out rtn))
            {
                return rtn;
            }
            return 0;
        }

        /// <summary>
        /// Works like the parameterless overload but clears an explicit verdict row; column 0 keeps
        /// the row label.
        /// </summary>
        private void ClearVerdictTable(int type)
        {
            for (int i = 1; i < verdictGridView.ColumnCount; i++)
            {
                verdictGridView.Rows[type].Cells[i].Value = null;
            }
        }

        #endregion

        #region Windows Message Handler

        /// <summary>
        /// Receives progress reports from the device. The first Busy for a reading sets isNext and
        /// marks the reading cell. The following Finish clears isNext, moves testColIndex to the
        /// next reading and tells the device to wait for it, or to finish once past reading 20. A
        /// repeated Busy or Finish without the other in between is ignored.
        /// </summary>
        private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            Console.WriteLine(String.Format("[{0}]: index{1}, Next?{2}", status, testColIndex, isNext));

            if (status == BPAStatus.Busy && !isNext)
            {
                isNext = true;
                UpdateTestBackColor();
            }
            if (status == BPAStatus.Finish && isNext)
            {
                isNext = false;
                testColIndex++;

                // testNumber is 20, so finishing reading 20 makes testColIndex 21 and ends the
                // run.
                if (testColIndex > testNumber)
                {
                    ((AssistantDeviceBPA700)IAssistantDevice.Instance).InvokeFinish();
                }
                else
                {
                    ((AssistantDeviceBPA700)IAssistantDevice.Instance).SetTestWaitNext();
                }
            }
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Reading cells accept an empty value or a non-negative integer; anything else, such as -5
        /// or 12.5, cancels validation and keeps the editor open. The label columns 0-2 and the
        /// mean and SD columns 23-24 are not checked.
        /// </summary>
        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 0 || e.ColumnIndex == 1 || e.ColumnIndex == 2 || e.ColumnIndex == 23 || e.ColumnIndex == 24)
            {
                return;
            }
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }

            int result;
            bool parsed = int.TryParse(e.FormattedValue.ToString(), out result);

            if (!parsed || result < 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Recorded so UpdateTestBackColor knows an edit may be in progress.
        /// </summary>
        private void onDisplayCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            isEditing = true;
        }

        /// <summary>
        /// EndEdit already checks the tables on its normal path; this second CheckTablesFilled also
        /// covers the early return EndEdit takes when the table selection has changed.
        /// </summary>
        private void onDisplayCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            EndEdit();
            CheckTablesFilled();

            isEditing = false;
        }

        /// <summary>
        /// Delete clears every selected editable cell outside column 0. EndEdit then recomputes
        /// mean and SD for the current row only and saves the whole grid.
        /// </summary>
        private void onSectionDelete(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    if (cell.ColumnIndex > 0 && !cell.ReadOnly)
                    {
                        cell.Value = null;
                    }
                }
                EndEdit();
            }
        }

        /// <summary>
        /// Sets currentIndex to the Tag of the checked radio. When that differs from the table in
        /// the grid, EndEdit commits any pending edit to the old view and syncs previousTableIndex,
        /// and then the newly selected array is loaded. The grid is not copied into the old array
        /// here.
        /// </summary>
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {

            if (radioBStart.Checked)
            {
                currentIndex = (int)radioBStart.Tag;
            }
            else if (radioAStart.Checked)
            {
                currentIndex = (int)radioAStart.Tag;
            }
            else if (radioAEnd.Checked)
            {
                currentIndex = (int)radioAEnd.Tag;
            }
            else if (radioBEnd.Checked)
            {
                currentIndex = (int)radioBEnd.Tag;
            }

            if (previousTableIndex != currentIndex)
            {
                EndEdit();
                LoadValuesTable(tables[currentIndex]);
            }
        }
        /// <summary>
        /// Handles TableFilled; the constructor attaches it.
        /// </summary>
        private void onDynamicVerdictTable(object sender, EventArgs e)
        {
            // show or hide verdict table
            EnableVerdictTable();

        }

        #endregion
    }
}
