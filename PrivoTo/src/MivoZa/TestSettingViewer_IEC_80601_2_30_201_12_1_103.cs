/*
 * Edits and scores a blood pressure test kept as two tables, chosen by a Neonatal/Other radio
 * pair. Four numeric boxes hold the systolic, diastolic and two shift setpoints. Each grid row
 * holds an actual and an indicated diastolic and systolic value. After edits and row removals,
 * SaveValuesTable copies grid columns 1 to 4 into tables[currentIndex]; LoadValuesTable copies
 * them back when the selection switches or results load. CalculateError reads both stored tables
 * and shows a verdict on each radio button, and SaveTestResult and LoadTestResult move verdicts,
 * setpoints and tables to and from XML. A run goes SetCurrentCell, StartTest, then StopTest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PelbeNor;
using PrivoTo;

namespace MivoZa
{
    /// <summary>
    /// Keeps the grid and the stored tables in step through two indexes: currentIndex is the table
    /// the radio buttons select, and previousTableIndex is the table whose rows the grid still
    /// holds until EndEdit saves them.
    /// </summary>
    public class TestSettingViewer_IEC_80601_2_30_201_12_1_103 : UserControl, ITestSettingViewer
    {
        private delegate void UpdateUIEnable(bool enable);

        /// <summary>
        /// Grid column indexes in the column order set in InitializeComponent: 0 marker, 1 actual
        /// diastolic, 2 indicated diastolic, 3 actual systolic, 4 indicated systolic.
        /// </summary>
        private static int ROW_ENABLE = 0;
        private static int ACTUAL_DIASTOLIC = 1;
        private static int ACTUAL_SYSTOLIC = 3;
        private static int RESULT_DISPLAY_SYSTOLIC = 4;
        private static int RESULT_DISPLAY_DIASTOLIC = 2;

        /// <summary>
        /// DATA_BEGIN and DATA_END bound grid columns 1 to 4, which are copied into slots 0 to 3 of
        /// a stored row. Rows are DATA_END long, so slot 4 is never filled from the grid, and a
        /// stored slot is the column index minus DATA_BEGIN.
        /// </summary>
        private static int TABLE_COUNT = 2;
        private static int DATA_BEGIN = 1;
        private static int DATA_END = 5;

        /// <summary>
        /// Pass limits indexed by table index. A table passes only if some indicated systolic is at
        /// or below SYSTOLIC_MIN and some is at or above SYSTOLIC_MAX, and likewise for diastolic
        /// with DIASTOLIC_MIN and DIASTOLIC_MAX.
        /// </summary>
        private static int[] SYSTOLIC_MAX = { 110, 230 };
        private static int[] SYSTOLIC_MIN = { 40, 60 };
        private static int[] DIASTOLIC_MAX = { 60, 130 };
        private static int[] DIASTOLIC_MIN = { 20, 40 };
        /// <summary>
        /// Pulse volume per table index, passed to the range check in onBPParametersValueChanged
        /// and returned by PulseVolume.
        /// </summary>
        private static double[] PULSE_VOLUME = { 0.6, 1.1 }; 

        private static double SYSTOLIC_EVENLOPE_DEFAULT = 0;
        private static double DIASTOLIC_EVENLOPE_DEFAULT = 0;

        /// <summary>
        /// Last accepted value of each numeric box, written back when a change fails the range
        /// check.
        /// </summary>
        private double preSystolic;
        private double preDiastolic;
        private double preEnvelopeSys;
        private double preEnvelopeDias;
        // Set while LoadTestResult writes the saved settings, which were accepted when saved and
        // are not checked against the values they replace.
        private bool loadingSettings;

        /// <summary>
        /// One list of stored rows per table, each row an object[DATA_END]; InitTable creates the
        /// lists and SaveValuesTable resizes them to the grid.
        /// </summary>
        private List<List<object[]>> tables = new List<List<object[]>>();
        /// <summary>
        /// Pass or Fail per table, or null after the table is found to have no indicated values;
        /// both are written to the XML settings.
        /// </summary>
        private string neonatalVerdict;
        private string otherVerdict;
        /// <summary>
        /// currentIndex selects the table shown, its limits and its pulse volume;
        /// previousTableIndex lags behind it after a radio switch until EndEdit saves the grid into
        /// it.
        /// </summary>
        private int currentIndex;
        private int previousTableIndex;

        /// <summary>
        /// Cell recorded by SetCurrentCell; StartTest writes into its row and EnableSetting makes
        /// it current again.
        /// </summary>
        DataGridViewCell runCell;
        BPTestCallback bloodPressureCb;

        public EventHandler TableChange;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioBtnOther;
        private System.Windows.Forms.RadioButton radioBtnNeonatal;
        private DynamicDataGridView dataGridView;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private SelectableNumericUpDown numEnvelopDiastolic;
        private SelectableNumericUpDown numEnvelopSystolic;
        private SelectableNumericUpDown numDiastolic;
        private SelectableNumericUpDown numSystolic;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColActualDiastolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDisplayDiastolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColActualSystolic;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDisplaySystolic;

        /// <summary>
        /// Columns are made unsortable so grid row i keeps matching stored row i of the table it
        /// was loaded from.
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_12_1_103()
        {
            InitializeComponent();

            this.bloodPressureCb = new BPTestCallback(BPTestHandler);

            foreach (DataGridViewColumn c in this.dataGridView.Columns)
            {
                c.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            this.radioBtnOther.Tag = UtilConfig.AssistantAdult;
            this.radioBtnNeonatal.Tag = UtilConfig.AssistantNenotal;

            InitTable();

            dataGridView.EndEditCell += new EventHandler(onEndEditCell);
            dataGridView.RemoveCell += new EventHandler(onRemoveCell);

            // The boxes' own values are the first accepted ones, so a first rejected entry goes
            // back to them.
            this.preSystolic = (double)this.numSystolic.Value;
            this.preDiastolic = (double)this.numDiastolic.Value;
            this.preEnvelopeSys = (double)this.numEnvelopSystolic.Value;
            this.preEnvelopeDias = (double)this.numEnvelopDiastolic.Value;
        }

        public BPTestCallback BloodPressureCallback { get { return this.bloodPressureCb; } }

        public bool IsAdult
        {
            get
            {
                return !(radioBtnNeonatal.Checked);
            }
            set {}
        }

        /// <summary>
        /// Needs a current cell; the setter selects column 0 of the given row.
        /// </summary>
        public int CurrentRow
        {
            get { return dataGridView.CurrentCell.RowIndex; }
            set { dataGridView.CurrentCell = dataGridView.Rows[value].Cells[0]; }
        }

        public string Systolic
        {
            get
            {
                return this.numSystolic.Value.ToString();
            }
        }

        public string Diastolic
        {
            get
            {
                return this.numDiastolic.Value.ToString();
            }
        }

        public string EnvelopeSys
        {
            get
            {
                return this.numEnvelopSystolic.Value.ToString();
            }
        }

        public string EnvelopeDia
        {
            get
            {
                return this.numEnvelopDiastolic.Value.ToString();
            }
        }

        /// <summary>
        /// 0.6 or 1.1, depending on which table index is selected.
        /// </summary>
        public string PulseVolume
        {
            get
            {
                return PULSE_VOLUME[this.currentIndex].ToString();
            }
        }

        /// <summary>
        /// Stopping clears the marker from every row; starting marks only the current row with an
        /// asterisk.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if(running == false){
                 for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    dataGridView.Rows[i].Cells[ROW_ENABLE].Value = "";
                }
                return;
            }
            dataGridView.Rows[CurrentRow].Cells[ROW_ENABLE].Value = "*";
        }

        /// <summary>
        /// Blanks both indicated values of the current row, then copies the grid into the selected
        /// table so the stored row matches.
        /// </summary>
        public void ClearResult()
        {
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells[RESULT_DISPLAY_SYSTOLIC].Value = "";
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells[RESULT_DISPLAY_DIASTOLIC].Value = "";

            SaveValuesTable(tables[currentIndex]);
        }

        /// <summary>
        /// Must run before StartTest and EnableSetting, which both use runCell; with no current
        /// cell the top-left cell is chosen.
        /// </summary>
        public void SetCurrentCell()
        {
            if (dataGridView.CurrentCell == null)
            {
                dataGridView.CurrentCell = dataGridView[0, 0];
            }
            runCell = dataGridView.CurrentCell;
        }

        /// <summary>
        /// Called from another thread, it posts itself to the UI thread with BeginInvoke and
        /// returns. On the UI thread it toggles the radio buttons and the read-only state of every
        /// cell except the marker column, then reselects runCell.
        /// </summary>
        public void EnableSetting(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableSetting), new object[] { enable });
                return;
            }

            this.radioBtnOther.Enabled = enable;
            this.radioBtnNeonatal.Enabled = enable;

            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                for (int j = 0; j < dataGridView.ColumnCount; j++)
                {
                    if (j != ROW_ENABLE && j<=5)
                        dataGridView.Rows[i].Cells[j].ReadOnly = !enable;
                }
            }
            this.dataGridView.CurrentCell = runCell;
        }

        /// <summary>
        /// Stamps the current setpoint texts into the actual columns of runCell's row. RemoveCell
        /// is detached so row removals during the run neither save nor recalculate; StopTest
        /// attaches it again, so the two calls go in pairs.
        /// </summary>
        public void StartTest()
        {
            this.dataGridView[ACTUAL_SYSTOLIC, runCell.RowIndex].Value = Systolic;
            this.dataGridView[ACTUAL_DIASTOLIC, runCell.RowIndex].Value = Diastolic;

            this.dataGridView.NotifyCurrentCellDirty(true);
            this.dataGridView.RemoveCell -= onRemoveCell;
        }
        public void StopTest()
        {        
            this.dataGridView.RemoveCell += onRemoveCell;
        }

        /// <summary>
        /// Resizes the list in place to the grid's row count, adding empty rows or dropping rows
        /// from the end, then copies cells 1 to 4 of each row into slots 0 to 3. Example: with 3
        /// grid rows and 5 stored rows, the last 2 stored rows are dropped before copying.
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

            int target = 0;
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                target = 0;
                for (int j = DATA_BEGIN; j < DATA_END; j++)
                {
                    values[i][target] = dataGridView.Rows[i].Cells[j].Value;
                    target++;
                }
            }
        }
        /// <summary>
        /// Replaces the grid rows with the stored rows. EndEditCell is detached while rows are
        /// cleared and added, because onEndEditCell would copy the half-built grid into
        /// tables[currentIndex]. An empty list leaves the grid cleared. Stored slot k goes to
        /// column k+1, each marker cell is made read-only, and row 0, column 1 becomes current.
        /// </summary>
        private void LoadValuesTable(List<object[]> values)
        {
            this.dataGridView.EndEditCell -= onEndEditCell;
            this.dataGridView.Rows.Clear();
            this.dataGridView.EndEditCell += onEndEditCell;
            if (values.Count == 0)
            {
                return;
            }
            
            this.dataGridView.EndEditCell -= onEndEditCell;
            while (dataGridView.RowCount != values.Count)
            {
                this.dataGridView.Rows.Add();
            }
            this.dataGridView.EndEditCell += onEndEditCell;

            int target = 0;
            for (int i = 0; i < values.Count; i++)
            {
                target = 0;
                for (int j = DATA_BEGIN; j < DATA_END; j++)
                {
                    this.dataGridView.Rows[i].Cells[j].Value = values[i][target];
                    target++;
                }

                this.dataGridView.Rows[i].Cells[ROW_ENABLE].ReadOnly = true;
            }

            this.dataGridView.CurrentCell = dataGridView[1, 0];
        }

        /// <summary>
        /// With clean set, restores the plain name and black colour of the matching button and
        /// clears its verdict field. Otherwise it appends Pass in black or Fail in red; any index
        /// other than the adult one updates the neonatal button.
        /// </summary>
        private void SetVerdict(int adult, bool pass, bool clean)
        {
            if(clean && adult == UtilConfig.AssistantAdult)
            {
                this.otherVerdict = null;
                this.radioBtnOther.Text = "Other";
                this.radioBtnOther.ForeColor = System.Drawing.Color.Black;
                return;
            }
            if (clean && adult == UtilConfig.AssistantNenotal)
            {
                this.neonatalVerdict = null;
                this.radioBtnNeonatal.Text = "Neonatal";
                this.radioBtnNeonatal.ForeColor = System.Drawing.Color.Black;
                return;
            }

            string temp = pass ? "Pass" : "Fail";
            System.Drawing.Color color = pass ? System.Drawing.Color.Black : System.Drawing.Color.Red;

            if(adult == UtilConfig.AssistantAdult)
            {
                this.otherVerdict = temp;
                this.radioBtnOther.Text = "Other (" + temp + ")";
                this.radioBtnOther.ForeColor = color;
            }
            else
            {
                this.neonatalVerdict = temp;
                this.radioBtnNeonatal.Text = "Neonatal (" + temp + ")";
                this.radioBtnNeonatal.ForeColor = color;
            }
        }
        /// <summary>
        /// Creates the two table lists only when none exist, so ClearAll can call it again without
        /// losing them. It also makes row 0's marker cell read-only, which needs at least one grid
        /// row.
        /// </summary>
        private void InitTable()
        {
            if(0 == tables.Count)
            {
                tables.Add(new List<object[]>());
                tables.Add(new List<object[]>());
            }
            dataGridView.Rows[0].Cells[ROW_ENABLE].ReadOnly = true;


        }

        /// <summary>
        /// Writes one test node with the column headers (skipping the marker column), the settings,
        /// and a Results element per non-empty table. Table i takes its Results name from the i-th
        /// settings key as the freshly filled dictionary enumerates them, so table 0 is Neonatal
        /// and table 1 is Other. An empty table writes no Results element.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement mainNode = controller.CreateTestResultNode(xmlDoc);
            XmlElement testResult = xmlDoc.CreateElement("TestResult");
            mainNode.AppendChild(testResult);

            // Save colomns.
            XmlElement resultsColumns = xmlDoc.CreateElement("Columns");
            for (int i = 1; i < dataGridView.ColumnCount; ++i)
            {
                XmlElement column = xmlDoc.CreateElement("Column");
                column.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                resultsColumns.AppendChild(column);
            }

            testResult.AppendChild(resultsColumns);

            Dictionary<string, string> settings = new Dictionary<string, string>
            {
                {"Neonatal", this.radioBtnNeonatal.Checked.ToString()},
                {"Other", this.radioBtnOther.Checked.ToString()},
                {"NeonatalVerdict", this.neonatalVerdict},
                {"OtherVerdict", this.otherVerdict},
                {"Sys", this.numSystolic.Value.ToString()},
                {"Dias",this.numDiastolic.Value.ToString()},
                {"EnvSys",this.numEnvelopSystolic.Value.ToString()},
                {"EnvDias",this.numEnvelopDiastolic.Value.ToString()}
            };
            testResult.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            for (int i = 0; i < TABLE_COUNT; ++i)
            {
                XmlElement result = xmlDoc.CreateElement("Results");
                result.SetAttribute("name", settings.ElementAt(i).Key);
                if (tables[i].Count == 0)
                {
                    continue;
                }
                for (int j = 0; j < tables[i].Count; j++)
                {
                    XmlElement item = xmlDoc.CreateElement("Result");
                    // A row whose five slots are all null gets only index0 to index3; any other
                    // row gets index0 to index4, with null slots written as empty strings.
                    // Example: a row with four values and a null slot 4 has one null, so five
                    // attributes are written.
                    int length = DATA_END;
                    int indexToShow = 0;
                    for (int k = 0; k < DATA_END; k++)
                    {
                        if (tables[i][j][k] == null)
                            indexToShow++;
                    }
                    if(indexToShow == length)
                        length--;
                    for (int k = 0; k < length; k++){
                        if (tables[i][j] == null){
                            item.SetAttribute("index" + k, "");
                        }
                        else{
                            item.SetAttribute("index" + k, tables[i][j][k] == null ? "" : tables[i][j][k].ToString());
                        }
                    }
                    result.AppendChild(item);
                }

                testResult.AppendChild(result);
            }

            xmlRoot.AppendChild(mainNode);

            return true;
        }
        /// <summary>
        /// Restores the radio states and setpoints, then each table from its Results element. The
        /// table whose radio was saved as checked is loaded into the grid and becomes both current
        /// and previous. A setting that is missing or cannot be applied is skipped and leaves the
        /// control as it was. CalculateError runs last, so verdicts are rebuilt from the loaded
        /// rows.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            // Read settings.
            XmlNode node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Neonatal\"]");
            if (node != null)
            {
                try
                {
                    this.radioBtnNeonatal.Checked = bool.Parse(node.InnerText);
                }
                catch (Exception) { }
            }
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other\"]");
            if (node != null)
            {
                try
                {
                    this.radioBtnOther.Checked = bool.Parse(node.InnerText);
                }
                catch (Exception) { }
            }
            loadingSettings = true;
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Sys\"]");
            if (node != null)
            {
                try
                {
                    // Setting Value raises ValueChanged; while loadingSettings,
                    // onBPParametersValueChanged only records the value as the last accepted one.
                    this.numSystolic.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception) { }
            }
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Dias\"]");
            if (node != null)
            {
                try
                {
                    this.numDiastolic.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception) { }
            }
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            if (node != null)
            {
                try
                {
                    this.numEnvelopSystolic.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception) { }
            }
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (node != null)
            {
                try
                {
                    this.numEnvelopDiastolic.Value = decimal.Parse(node.InnerText);
                }
                catch (Exception) { }
            }
            loadingSettings = false;

            // some new case
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"NeonatalVerdict\"]");
            if (node != null)
            {
                try
                {
                    this.radioBtnNeonatal.Text += "(" + node.InnerText + ")";
                }
                catch (Exception) { }
            }
            node = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"OtherVerdict\"]");
            if (node != null)
            {
                try
                {
                    this.radioBtnOther.Text += "(" + node.InnerText + ")";
                }
                catch (Exception) { }
            }

            // Read results.
            Dictionary<string, string> settings = new Dictionary<string, string>
            {
                {"Neonatal", this.radioBtnNeonatal.Checked.ToString()},
                {"Other", this.radioBtnOther.Checked.ToString()}
            };
            this.dataGridView.Rows.Clear();
            for (int i = 0; i < TABLE_COUNT; ++i)
            {
                XmlNodeList iLastResults = xmlRoot.SelectNodes("./TestResult/Results[@name=\"" + settings.ElementAt(i).Key + "\"]/Result");
                if (iLastResults == null)
                {
                    return true;
                }
                // GetAttribute returns an empty string for a missing attribute, so loaded rows
                // hold strings, not nulls, in all five slots.
                tables[i].Clear();
                int j = 0;
                foreach (XmlElement item in iLastResults)
                {
                    if (tables[i].Count <= j)
                    {
                        tables[i].Add(new object[DATA_END]);
                    }
                    for (int k = 0; k < DATA_END; ++k)
                    {
                        tables[i][j][k] = item.GetAttribute("index" + k);
                    }
                    j++;
                }
                bool isCurrent = bool.Parse(settings.ElementAt(i).Value);
                if (isCurrent)
                {
                    LoadValuesTable(tables[i]);
                    // Setting Checked in code does not raise Click, so onRadioBtnCheckedChange
                    // does not run, and both indexes are set here instead.
                    this.currentIndex = this.previousTableIndex = i;
                }
            }
            CalculateError();
            return true;
        }

        /// <summary>
        /// Empties the grid and resets both verdicts, then copies the emptied grid into both tables
        /// so each matches the cleared grid.
        /// </summary>
        public void ClearAll()
        {
            this.dataGridView.Rows.Clear();
            SetVerdict(UtilConfig.AssistantNenotal, false, true);
            SetVerdict(UtilConfig.AssistantAdult, false, true);
            InitTable();
            SaveValuesTable(tables[UtilConfig.AssistantAdult]);
            SaveValuesTable(tables[UtilConfig.AssistantNenotal]);
        }

        /// <summary>
        /// After a radio switch, when the indexes differ, it commits any pending edit with its text
        /// trimmed. It then saves the grid, which still shows the old table, into
        /// tables[previousTableIndex]. With no switch pending it only recalculates the verdicts.
        /// </summary>
        private void EndEdit()
        {
            if (previousTableIndex != currentIndex)
            {
                if(dataGridView.IsCurrentCellDirty)
                {
                    if (dataGridView.CurrentCell.Value == null)
                        dataGridView.CurrentCell.Value = null;
                    else
                        dataGridView.CurrentCell.Value = dataGridView.CurrentCell.Value.ToString().Trim();
                    dataGridView.EndEdit();
                }
                
                SaveValuesTable(tables[previousTableIndex]);
                previousTableIndex = currentIndex;
            }else
            {
                CalculateError();
            }
        }

        /// <summary>
        /// Gives false and a value of 0 for null or for text that does not parse.
        /// </summary>
        private bool DoubleParse(object obj, out double value)
        {
            value = 0;
            return obj != null && double.TryParse(obj.ToString(), out value);
        }
        private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            
        }
        /// <summary>
        /// For each table, checks slot 3 (indicated systolic) and slot 1 (indicated diastolic) of
        /// every row. Any non-empty value marks the table as used, and each parsed value can set
        /// one of four limit flags. Example for table 1: systolic 55 and 235 meet 60 and 230, and
        /// diastolic 35 and 130 meet 40 and 130, so all four flags are set and it passes. If no
        /// systolic reached 230, it fails. A table with only empty indicated cells gets its verdict
        /// cleared.
        /// </summary>
        private void CalculateError()
        {
            bool cleanTable = true;
            bool isPass;

            bool Max1 = false;
            bool Max2 = false;
            bool Min1 = false;
            bool Min2 = false;

            for (int i = 0; i < tables.Count; i++)
            {
                // Flags are reset per table so values from one table never count toward the other.
                Min2 = Min1 = Max2 = Max1 = isPass = false;
                cleanTable = true;
                for (int j = 0; j < tables[i].Count; j++)
                {
                    // RESULT_DISPLAY_SYSTOLIC-1 turns the grid column into its stored slot, since
                    // stored rows start at column DATA_BEGIN.
                    if (tables[i][j][RESULT_DISPLAY_SYSTOLIC-1] != null)
                    {
                        if (!string.IsNullOrEmpty(tables[i][j][RESULT_DISPLAY_SYSTOLIC-1].ToString()))
                            cleanTable = false;
                        double temp;
                        if (double.TryParse(tables[i][j][RESULT_DISPLAY_SYSTOLIC-1].ToString(), out temp))
                        {
                            if (!Min1 && temp <= SYSTOLIC_MIN[i])
                                Min1 = true;
                            if (!Max1 && temp >= SYSTOLIC_MAX[i])
                                Max1 = true;
                        }
                    }
                    if (tables[i][j][RESULT_DISPLAY_DIASTOLIC-1] != null)
                    {
                        if (!string.IsNullOrEmpty(tables[i][j][RESULT_DISPLAY_DIASTOLIC-1].ToString()))
                            cleanTable = false;
                        double temp;
                        if (double.TryParse(tables[i][j][RESULT_DISPLAY_DIASTOLIC-1].ToString(), out temp))
                        {
                            if (!Min2 && temp <= DIASTOLIC_MIN[i])
                                Min2 = true;
                            if (!Max2 && temp >= DIASTOLIC_MAX[i])
                                Max2 = true;
                        }
                    }
                }

                // The table index is passed as the verdict target, so each table index must equal
                // the UtilConfig value SetVerdict compares it with.
                if (cleanTable)
                    SetVerdict(i, isPass, true);
                else
                {
                    if (Max1 && Min1 && Max2 && Min2)
                        isPass = true;

                    SetVerdict(i, isPass, false);
                }
            }
            SaveValuesTable(tables[currentIndex]);
        }
        private void onLoad(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
        }
        /// <summary>
        /// Saves the grid into the selected table, then EndEdit either finishes a pending table
        /// switch or recalculates the verdicts.
        /// </summary>
        private void onEndEditCell(object sender, EventArgs e)
        {
            SaveValuesTable(tables[currentIndex]);

            EndEdit();
        }
        /// <summary>
        /// After a row is removed, saves the shorter grid and recalculates the verdicts.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            SaveValuesTable(tables[currentIndex]);
            CalculateError();
        }
        /// <summary>
        /// Empty input and the marker column are accepted. Columns other than 3 need a whole
        /// number, while column 3 accepts any decimal number. Example: 120.5 is rejected in column
        /// 2 and accepted in column 3.
        /// </summary>
        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }

            if(e.ColumnIndex == ROW_ENABLE)
            {
                return;
            }

            int intValue;
            double doubleValue;
            if(e.ColumnIndex != 3)
            {
                if (!Int32.TryParse(e.FormattedValue.ToString(), out intValue))
                {
                    e.Cancel = true;
                    return;
                }
            }

            if (!double.TryParse(e.FormattedValue.ToString(), out doubleValue))
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// The control's Tag gives its type: 1 systolic, 2 diastolic, 4 systolic shift, 5 diastolic
        /// shift. If settings are not loading and the four values with the selected pulse volume
        /// fail Utils.CheckAssistantBloodPressure, the control goes back to its last accepted value
        /// and a message is shown. The handler is detached during that write so the restored value
        /// is not checked again.
        /// </summary>
        private void onBPParametersValueChanged(object sender, EventArgs e)
        {
            NumericUpDown ctr = sender as NumericUpDown;
            if(ctr != null)
            {
                object tag = ctr.Tag;
                if(tag != null)
                {
                    int type;
                    int.TryParse(tag.ToString(), out type);
                    if(!loadingSettings && !Utils.CheckAssistantBloodPressure(type, 0, (double)numSystolic.Value, (double)numDiastolic.Value, PULSE_VOLUME[currentIndex], (double)numEnvelopSystolic.Value, (double)numEnvelopDiastolic.Value))
                    {
                        ctr.ValueChanged -= onBPParametersValueChanged;
                        if (type == 1)
                            ctr.Value = (decimal)this.preSystolic;
                        else if (type == 2)
                            ctr.Value = (decimal)this.preDiastolic;
                        else if (type == 4)
                            ctr.Value = (decimal)this.preEnvelopeSys;
                        else if (type == 5)
                            ctr.Value = (decimal)this.preEnvelopeDias;
                        ctr.ValueChanged += onBPParametersValueChanged;
                        MessageBox.Show("Out of range");
                    }
                    // Runs both after an accepted change and after a revert, so the stored values
                    // match the boxes once the handler ends.
                    this.preSystolic = (double)numSystolic.Value;
                    this.preDiastolic = (double)numDiastolic.Value;
                    this.preEnvelopeSys = (double)numEnvelopSystolic.Value;
                    this.preEnvelopeDias = (double)numEnvelopDiastolic.Value;
                }
            }
        }
        /// <summary>
        /// Each added row gets a read-only marker cell, so users cannot type into the marker
        /// column.
        /// </summary>
        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridView.Rows[e.RowIndex].Cells[ROW_ENABLE].ReadOnly = true;
        }
        /// <summary>
        /// Wired to Click, not CheckedChanged. It picks the table for the checked button. On a real
        /// change, EndEdit saves the grid into the old table before LoadValuesTable replaces it.
        /// EndEditCell stays detached meanwhile, because currentIndex has already changed and
        /// onEndEditCell would copy the old rows into the new table.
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
                dataGridView.EndEditCell -= onEndEditCell;
                EndEdit();
                dataGridView.SetCurrentCell(0, 1);
                LoadValuesTable(tables[currentIndex]);
                dataGridView.SetCurrentCell(0, 1);
                dataGridView.EndEditCell += onEndEditCell;
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each numeric box's Tag string is the type code read by onBPParametersValueChanged, and
        /// its ValueChanged handler is attached after its starting Value is set. Neonatal starts
        /// checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.numDiastolic = new SelectableNumericUpDown();
            this.numSystolic = new SelectableNumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numEnvelopDiastolic = new SelectableNumericUpDown();
            this.numEnvelopSystolic = new SelectableNumericUpDown();
            this.radioBtnOther = new System.Windows.Forms.RadioButton();
            this.radioBtnNeonatal = new System.Windows.Forms.RadioButton();
            this.dataGridView = new DynamicDataGridView();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColActualDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplayDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColActualSystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplaySystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.numDiastolic);
            this.panel1.Controls.Add(this.numSystolic);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.numEnvelopDiastolic);
            this.panel1.Controls.Add(this.numEnvelopSystolic);
            this.panel1.Controls.Add(this.radioBtnOther);
            this.panel1.Controls.Add(this.radioBtnNeonatal);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 50);
            this.panel1.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(262, 26);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 15);
            this.label6.TabIndex = 12;
            this.label6.Text = "mmHg";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(102, 26);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(45, 15);
            this.label5.TabIndex = 11;
            this.label5.Text = "mmHg";
            // 
            // numDiastolic
            // 
            this.numDiastolic.Location = new System.Drawing.Point(217, 23);
            this.numDiastolic.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
            this.numDiastolic.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numDiastolic.Name = "numDiastolic";
            this.numDiastolic.Size = new System.Drawing.Size(45, 23);
            this.numDiastolic.TabIndex = 10;
            this.numDiastolic.Tag = "2";
            this.numDiastolic.Value = new decimal(new int[] { 150, 0, 0, 0 });
            this.numDiastolic.ValueChanged += new System.EventHandler(this.onBPParametersValueChanged);
            // 
            // numSystolic
            // 
            this.numSystolic.Location = new System.Drawing.Point(56, 23);
            this.numSystolic.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.numSystolic.Minimum = new decimal(new int[] { 25, 0, 0, 0 });
            this.numSystolic.Name = "numSystolic";
            this.numSystolic.Size = new System.Drawing.Size(45, 23);
            this.numSystolic.TabIndex = 9;
            this.numSystolic.Tag = "1";
            this.numSystolic.Value = new decimal(new int[] { 250, 0, 0, 0 });
            this.numSystolic.ValueChanged += new System.EventHandler(this.onBPParametersValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(162, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 15);
            this.label4.TabIndex = 8;
            this.label4.Text = "Diastolic";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 15);
            this.label3.TabIndex = 7;
            this.label3.Text = "Systolic";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(329, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "Systolic Shift";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(470, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 15);
            this.label2.TabIndex = 6;
            this.label2.Text = "Diastolic Shift";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numEnvelopDiastolic
            // 
            this.numEnvelopDiastolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEnvelopDiastolic.Location = new System.Drawing.Point(549, 23);
            this.numEnvelopDiastolic.Margin = new System.Windows.Forms.Padding(0);
            this.numEnvelopDiastolic.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.numEnvelopDiastolic.Minimum = new decimal(new int[] { 20, 0, 0, -2147483648 });
            this.numEnvelopDiastolic.Name = "numEnvelopDiastolic";
            this.numEnvelopDiastolic.Size = new System.Drawing.Size(45, 23);
            this.numEnvelopDiastolic.TabIndex = 3;
            this.numEnvelopDiastolic.Tag = "5";
            this.numEnvelopDiastolic.ValueChanged += new System.EventHandler(this.onBPParametersValueChanged);
            // 
            // numEnvelopSystolic
            // 
            this.numEnvelopSystolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEnvelopSystolic.Location = new System.Drawing.Point(405, 23);
            this.numEnvelopSystolic.Margin = new System.Windows.Forms.Padding(0);
            this.numEnvelopSystolic.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.numEnvelopSystolic.Minimum = new decimal(new int[] { 20, 0, 0, -2147483648 });
            this.numEnvelopSystolic.Name = "numEnvelopSystolic";
            this.numEnvelopSystolic.Size = new System.Drawing.Size(45, 23);
            this.numEnvelopSystolic.TabIndex = 4;
            this.numEnvelopSystolic.Tag = "4";
            this.numEnvelopSystolic.ValueChanged += new System.EventHandler(this.onBPParametersValueChanged);
            // 
            // radioBtnOther
            // 
            this.radioBtnOther.AutoSize = true;
            this.radioBtnOther.Location = new System.Drawing.Point(125, 0);
            this.radioBtnOther.Name = "radioBtnOther";
            this.radioBtnOther.Size = new System.Drawing.Size(55, 19);
            this.radioBtnOther.TabIndex = 1;
            this.radioBtnOther.Text = "Other";
            this.radioBtnOther.UseVisualStyleBackColor = true;
            this.radioBtnOther.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioBtnNeonatal
            // 
            this.radioBtnNeonatal.AutoSize = true;
            this.radioBtnNeonatal.Checked = true;
            this.radioBtnNeonatal.Location = new System.Drawing.Point(6, 0);
            this.radioBtnNeonatal.Name = "radioBtnNeonatal";
            this.radioBtnNeonatal.Size = new System.Drawing.Size(73, 19);
            this.radioBtnNeonatal.TabIndex = 0;
            this.radioBtnNeonatal.TabStop = true;
            this.radioBtnNeonatal.Text = "Neonatal";
            this.radioBtnNeonatal.UseVisualStyleBackColor = true;
            this.radioBtnNeonatal.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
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
            this.ColActualDiastolic,
            this.ColDisplayDiastolic,
            this.ColActualSystolic,
            this.ColDisplaySystolic});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 50);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(626, 200);
            this.dataGridView.TabIndex = 4;
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onCellValidating);
            this.dataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.onRowsAdded);
            // 
            // colIndicate
            // 
            this.colIndicate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colIndicate.FillWeight = 4F;
            this.colIndicate.HeaderText = "";
            this.colIndicate.MinimumWidth = 8;
            this.colIndicate.Name = "colIndicate";
            this.colIndicate.Width = 20;
            // 
            // ColActualDiastolic
            // 
            this.ColActualDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColActualDiastolic.FillWeight = 25F;
            this.ColActualDiastolic.HeaderText = "Actual diastolic";
            this.ColActualDiastolic.Name = "ColActualDiastolic";
            this.ColActualDiastolic.ReadOnly = true;
            // 
            // ColDisplayDiastolic
            // 
            this.ColDisplayDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplayDiastolic.FillWeight = 25F;
            this.ColDisplayDiastolic.HeaderText = "Indicated diastolic";
            this.ColDisplayDiastolic.MinimumWidth = 8;
            this.ColDisplayDiastolic.Name = "ColDisplayDiastolic";
            // 
            // ColActualSystolic
            // 
            this.ColActualSystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColActualSystolic.FillWeight = 25F;
            this.ColActualSystolic.HeaderText = "Actual systolic";
            this.ColActualSystolic.Name = "ColActualSystolic";
            this.ColActualSystolic.ReadOnly = true;
            // 
            // ColDisplaySystolic
            // 
            this.ColDisplaySystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplaySystolic.FillWeight = 25F;
            this.ColDisplaySystolic.HeaderText = "Indicated systolic";
            this.ColDisplaySystolic.MinimumWidth = 8;
            this.ColDisplaySystolic.Name = "ColDisplaySystolic";
            // 
            // TestSettingViewer_IEC_80601_2_30_201_12_1_103
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(546, 175);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_12_1_103";
            this.Size = new System.Drawing.Size(626, 250);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
