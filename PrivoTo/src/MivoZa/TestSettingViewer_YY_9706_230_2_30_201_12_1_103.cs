/*
 * A user control that keeps two tables of blood pressure readings, one per patient type chosen
 * with the two radio buttons, and shows one of them in a grid. Grid columns 1 to 4 are copied into
 * stored row arrays by SaveValuesTable and back by LoadValuesTable, and switching radio buttons
 * saves the grid into the old table before loading the new one. CalculateError checks each stored
 * table's displayed values against that table's limits and writes Pass or Fail into the radio
 * captions. SetCurrentCell must run before StartTest and EnableSetting, because both use the cell
 * it records. SaveTestResult and LoadTestResult move the spin box settings, verdicts and both
 * tables to and from XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelbeNor;
using PrivoTo;

namespace MivoZa
{
    /// <summary>
    /// The format like below
    /// index: 0      1                          2                          3                    4
    /// UI:    * actual diastolic display diastolic actual systolic display systolic
    /// </summary>
    public partial class TestSettingViewer_YY_9706_230_2_30_201_12_1_103 : UserControl, ITestSettingViewer
    {
        #region variable
        /// <summary>
        /// Grid column indexes: column 0 holds the running marker, 1 and 3 the actual diastolic and
        /// systolic values, and 2 and 4 the displayed ones.
        /// </summary>
        static int ROW_ENABLE = 0;
        static int ACTUAL_DIASTOLIC = 1;
        static int ACTUAL_SYSTOLIC = 3;
        static int RESULT_DISPLAY_SYSTOLIC = 4;
        static int RESULT_DISPLAY_DIASTOLIC = 2;
        /// <summary>
        /// Number of stored tables; the loops in SaveTestResult, LoadTestResult and CalculateError
        /// all use it.
        /// </summary>
        static int TABLE_COUNT = 2;
        /// <summary>
        /// Columns DATA_BEGIN up to but not including DATA_END (1 to 4) are the ones stored. Each
        /// stored row is an array of DATA_END entries, so grid column c lands at entry c - 1 and
        /// entry 4 stays unused by SaveValuesTable.
        /// </summary>
        static int DATA_BEGIN = 1;
        static int DATA_END = 5;
        /// <summary>
        /// Limit arrays are indexed by table index. A table passes only when its displayed values
        /// reach both ends, for example systolic at or above SYSTOLIC_MAX[1] = 230 and at or below
        /// SYSTOLIC_MIN[1] = 60 for table 1.
        /// </summary>
        static int[] SYSTOLIC_MAX = new int[] { 110, 230 };
        static int[] SYSTOLIC_MIN = new int[] { 40, 60 };
        static int[] DIASTOLIC_MAX = new int[] { 60, 130 };
        static int[] DIASTOLIC_MIN = new int[] { 20, 40 };
        /// <summary>
        /// Indexed by currentIndex; PulseVolume and the range check read it, giving 0.6 while table
        /// 0 is shown.
        /// </summary>
        static double[] PULSE_VOLUME = new double[] { 0.6, 1.1 };
        static double SYSTOLIC_EVENLOPE_DEFAULT = 0.0;
        static double DIASTOLIC_EVENLOPE_DEFAULT = 0.0;
        
        /// <summary>
        /// Last spin box values that passed the range check; onBPParametersValueChanged restores
        /// one of these when a new value is rejected.
        /// </summary>
        private double preSystolic = 0.0;
        private double preDiastolic = 0.0;
        private double preEnvelopeSys = 0.0;
        private double preEnvelopeDias = 0.0;
        // Set while LoadTestResult writes the saved settings, which were accepted when saved and
        // are not checked against the values they replace.
        private bool loadingSettings;
        /// <summary>
        /// Pass, Fail or empty for each patient type; SetVerdict keeps these in step with the radio
        /// captions, and SaveTestResult writes them out.
        /// </summary>
        private string neonatalVerdict = "";
        private string otherVerdict = "";

        /// <summary>
        /// Table shown in the grid; it is set from the radio button Tag values or, on load, from
        /// the table index.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Table the grid's contents belong to. EndEdit compares it with currentIndex to tell a
        /// table switch from an ordinary edit.
        /// </summary>
        private int previousTableIndex = 0;
        /// <summary>
        /// Cell recorded by SetCurrentCell; StartTest writes into its row, and EnableSetting makes
        /// it current again.
        /// </summary>
        private DataGridViewCell runCell;
        private BPTestCallback bloodPressureCb;

        /// <summary>
        /// Two lists of rows, filled by InitTable; each row is an object array laid out as
        /// described for DATA_BEGIN.
        /// </summary>
        private List<List<object[]>> tables = new List<List<object[]>>();

        private delegate void UpdateUIEnable(bool enable);
        #endregion

        public EventHandler TableChange;
        #region control
        private IContainer components = null;
        private Panel panel1;
        private RadioButton radioBtnOther;
        private RadioButton radioBtnNeonatal;
        private DynamicDataGridView dataGridView;
        private Label label1;
        private Label label2;
        private SelectableNumericUpDown numEnvelopDiastolic;
        private SelectableNumericUpDown numEnvelopSystolic;
        private SelectableNumericUpDown numDiastolic;
        private SelectableNumericUpDown numSystolic;
        private Label label4;
        private Label label3;
        private Label label6;
        private Label label5;
        private DataGridViewTextBoxColumn colIndicate;
        private DataGridViewTextBoxColumn ColActualDiastolic;
        private DataGridViewTextBoxColumn ColDisplayDiastolic;
        private DataGridViewTextBoxColumn ColActualSystolic;
        private DataGridViewTextBoxColumn ColDisplaySystolic;
        #endregion

        public TestSettingViewer_YY_9706_230_2_30_201_12_1_103()
        {
            // The designer must build the grid before the loop below touches its columns and
            // InitTable reaches row 0.
            this.InitializeComponent();

            this.bloodPressureCb = new BPTestCallback(this.BPTestHandler);

            foreach (DataGridViewColumn item in this.dataGridView.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // These Tags are not read back in this code, but the same UtilConfig values are used
            // to index tables.
            this.radioBtnOther.Tag = UtilConfig.AssistantAdult;
            this.radioBtnNeonatal.Tag = UtilConfig.AssistantNenotal;

            this.InitTable();
            // onEndEditCell saves the grid into the current table after each edit. LoadValuesTable
            // and onRadioBtnCheckedChange detach it for a while, so any change here must keep
            // those pairs balanced.
            this.dataGridView.EndEditCell += this.onEndEditCell;
            this.dataGridView.RemoveCell += this.onRemoveCell;

            // The boxes' own values are the first accepted ones, so a first rejected entry goes
            // back to them.
            this.preSystolic = (double)this.numSystolic.Value;
            this.preDiastolic = (double)this.numDiastolic.Value;
            this.preEnvelopeSys = (double)this.numEnvelopSystolic.Value;
            this.preEnvelopeDias = (double)this.numEnvelopDiastolic.Value;
        }

        #region interface

        public BPTestCallback BloodPressureCallback
        {
            get { return this.bloodPressureCb; }
        }

        /// <summary>
        /// False only while the neonatal button is checked, so it is true when neither button is
        /// checked.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (this.radioBtnNeonatal.Checked)
                {
                    return false;
                }
                return true;
            }
            set { }
        }

        public int CurrentRow
        {
            get { return this.dataGridView.CurrentCell.RowIndex; }
            // The setter moves to column 0 of the given row, so an out-of-range index throws from
            // Rows.
            set { this.dataGridView.CurrentCell = this.dataGridView.Rows[value].Cells[0]; }
        }

        public string Systolic { get { return this.numSystolic.Value.ToString(); } }

        public string Diastolic { get { return this.numDiastolic.Value.ToString(); } }

        public string EnvelopeSys { get { return this.numEnvelopSystolic.Value.ToString(); } }

        public string EnvelopeDia { get { return this.numEnvelopDiastolic.Value.ToString(); } }

        /// <summary>
        /// Chooses the volume by currentIndex, for example 1.1 while table 1 is shown.
        /// </summary>
        public string PulseVolume { get { return TestSettingViewer_YY_9706_230_2_30_201_12_1_103.PULSE_VOLUME[this.currentIndex].ToString(); } }

        /// <summary>
        /// When running, puts "*" in column 0 of the current row only. When stopped, it blanks
        /// column 0 in every row, so markers left by earlier runs are cleared too.
        /// </summary>
        public void IndicateTest(bool running)
        {
            if (!running)
            {
                for (int i = 0; i < this.dataGridView.RowCount; i++)
                {
                    this.dataGridView.Rows[i].Cells[0].Value = "";
                }
                return;
            }

            this.dataGridView.Rows[this.CurrentRow].Cells[0].Value = "*";
        }

        /// <summary>
        /// Blanks both displayed columns of the current row, then stores the grid so the table
        /// matches. It throws if the grid has no current row.
        /// </summary>
        public void ClearResult()
        {
            this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.RESULT_DISPLAY_SYSTOLIC].Value = "";
            this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.RESULT_DISPLAY_DIASTOLIC].Value = "";
            this.SaveValuesTable(this.tables[this.currentIndex]);
        }

        public void SetCurrentCell()
        {
            // Falls back to the top-left cell so runCell is never left null while the grid has a
            // row.
            if (this.dataGridView.CurrentCell == null)
            {
                this.dataGridView.CurrentCell = this.dataGridView[0, 0];
            }

            this.runCell = this.dataGridView.CurrentCell;
        }

        /// <summary>
        /// It may be called off the UI thread: BeginInvoke queues the same call on the UI thread
        /// and returns at once, so the change happens later.
        /// </summary>
        public void EnableSetting(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(this.EnableSetting), new object[] { enable });
                return;
            }
            
            this.radioBtnOther.Enabled = enable;
            this.radioBtnNeonatal.Enabled = enable;
            
            for (int i = 0; i < this.dataGridView.RowCount; i++)
            {                
                for (int j = 0; j < this.dataGridView.ColumnCount; j++)
                {
                    // Column 0 keeps its read-only state so only code writes the marker. The j <=
                    // 5 test allows every column of this five-column grid.
                    if (j != TestSettingViewer_YY_9706_230_2_30_201_12_1_103.ROW_ENABLE &&
                        j <= 5)
                    {
                        this.dataGridView.Rows[i].Cells[j].ReadOnly = !enable;
                    }
                }
            }
            // Toggling ReadOnly can move the selection, so the cell of the running test is made
            // current again.
            this.dataGridView.CurrentCell = this.runCell;
        }

        /// <summary>
        /// Copies the systolic and diastolic spin box values into the actual columns of runCell's
        /// row and marks the cell dirty. It then detaches onRemoveCell until StopTest attaches it
        /// again, so calls must come in pairs or the handler is lost or added twice.
        /// </summary>
        public void StartTest()
        {
            this.dataGridView[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.ACTUAL_SYSTOLIC,
                this.runCell.RowIndex].Value = this.Systolic;
            this.dataGridView[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.ACTUAL_DIASTOLIC,
                this.runCell.RowIndex].Value = this.Diastolic;

            this.dataGridView.NotifyCurrentCellDirty(true);

            this.dataGridView.RemoveCell -= this.onRemoveCell;
        }

        public void StopTest()
        {           
            this.dataGridView.RemoveCell += this.onRemoveCell;
        }
        #endregion

        #region private function       
        /// <summary>
        /// Sizes the stored list to the grid's row count by adding empty arrays or dropping
        /// trailing rows. For example, a grid of 3 rows with a list of 5 loses the last two
        /// entries. It then copies columns 1 to 4 of each row into entries 0 to 3.
        /// </summary>
        private void SaveValuesTable(List<object[]> values)
        {
            //reset the table row count
            while (values.Count != this.dataGridView.RowCount)
            {
                if (values.Count < this.dataGridView.RowCount)
                {
                    values.Add(new object[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_END]);
                }
                else
                {
                    values.RemoveAt(values.Count - 1);
                }
            }

            //save
            int j = 0;
            for (int i = 0; i < this.dataGridView.RowCount; i++)
            {
                j = 0;
                for (int b = TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_BEGIN; b < TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_END; b++)
                {
                    values[i][j] = this.dataGridView.Rows[i].Cells[b].Value;
                    j++;
                }
            }
        }

        /// <summary>
        /// load data from the holder  
        /// </summary>
        /// <param name="values"></param>
        private void LoadValuesTable(List<object[]> values)
        {
            // Detaching onEndEditCell keeps it from saving a cleared or partly built grid into the
            // current table.
            this.dataGridView.EndEditCell -= this.onEndEditCell;
            this.dataGridView.Rows.Clear();
            this.dataGridView.EndEditCell += this.onEndEditCell;

            // An empty table leaves the grid with no rows and does not set a current cell.
            if (values.Count == 0)
            {
                return;
            }

            this.dataGridView.EndEditCell -= this.onEndEditCell;
            //change row count
            while (this.dataGridView.RowCount != values.Count)
            {
                this.dataGridView.Rows.Add();
            }
            this.dataGridView.EndEditCell += this.onEndEditCell;

            int j = 0;
            for (int i = 0; i < values.Count; i++)
            {
                j = 0;
                for (int b = TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_BEGIN; b < TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_END; b++)
                {
                    this.dataGridView.Rows[i].Cells[b].Value = values[i][j++];
                }
                // Rows added here also pass through onRowsAdded; this line sets column 0 read-only
                // again after the values are written.
                this.dataGridView.Rows[i].Cells[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.ROW_ENABLE].ReadOnly = true;
            }
            // Starts the user at the first actual-diastolic cell.
            this.dataGridView.CurrentCell = this.dataGridView[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.ACTUAL_DIASTOLIC, 0];
        }

        /// <summary>
        /// Any adult value other than AssistantAdult updates the Neonatal caption. With clean, the
        /// caption and the verdict string are reset.
        /// </summary>
        private void SetVerdict(int adult, bool pass, bool clean = false)
        {
            // With clean, only the matching caption is reset. Without it, pass gives a black Pass
            // and a failure gives a red Fail.
            if (clean && adult == UtilConfig.AssistantAdult)
            {
                this.otherVerdict = "";
                this.radioBtnOther.Text = "Other";
                this.radioBtnOther.ForeColor = Color.Black;
                return;
            }

            if (clean && adult == UtilConfig.AssistantNenotal)
            {
                this.neonatalVerdict = "";
                this.radioBtnNeonatal.Text = "Neonatal";
                this.radioBtnNeonatal.ForeColor = Color.Black;
                return;
            }

            string passed = pass ? "Pass" : "Fail";
            Color color = pass ? Color.Black : Color.Red;

            if (adult == UtilConfig.AssistantAdult)
            {
                this.otherVerdict = passed;
                this.radioBtnOther.Text = "Other (" + passed + ")";
                this.radioBtnOther.ForeColor = color;
            }
            else
            {
                this.neonatalVerdict = passed;
                this.radioBtnNeonatal.Text = "Neonatal (" + passed + ")";
                this.radioBtnNeonatal.ForeColor = color;
            }
        }

        /// <summary>
        /// Creates the two tables only once, so a later call from ClearAll keeps the stored lists
        /// and only reapplies the read-only flag on row 0.
        /// </summary>
        private void InitTable()
        {
            //init the tables
            if (this.tables.Count == 0)
            {
                this.tables.Add(new List<object[]>());
                this.tables.Add(new List<object[]>());
            }

            //original row should always be read-only
            this.dataGridView.Rows[0].Cells[ROW_ENABLE].ReadOnly = true;
        }
        #endregion
        #region Save/Load/Clear
        /// <summary>
        /// Writes a TestResult element with the grid's header texts from column 1 on, a settings
        /// node built by the controller, and one Results element per table. Each Results element is
        /// named by the i-th key the settings dictionary enumerates.
        /// </summary>
        public bool SaveTestResult(ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot,
            bool playZoneSave = false)
        {
            System.Xml.XmlElement teTestResult = controller.CreateTestResultNode(xmlDoc);
            System.Xml.XmlElement teResult = xmlDoc.CreateElement("TestResult");
            teTestResult.AppendChild(teResult);

            //save columns
            System.Xml.XmlElement teColumns = xmlDoc.CreateElement("Columns");
            for (int i = 1; i < this.dataGridView.ColumnCount; ++i)
            {
                System.Xml.XmlElement teColumn = xmlDoc.CreateElement("Column");
                teColumn.SetAttribute("name", this.dataGridView.Columns[i].HeaderText);
                teColumns.AppendChild(teColumn);
            }
            teResult.AppendChild(teColumns);

            //save settings
            Dictionary<string, string> settings = new Dictionary<string, string>() { 
                {"Neonatal", this.radioBtnNeonatal.Checked.ToString()},
                {"Other", this.radioBtnOther.Checked.ToString()},
                {"NeonatalVerdict", this.neonatalVerdict},
                {"OtherVerdict", this.otherVerdict},      
                {"Sys", this.numSystolic.Value.ToString()},
                {"Dias", this.numDiastolic.Value.ToString()},
                {"EnvSys", this.numEnvelopSystolic.Value.ToString()},
                {"EnvDias", this.numEnvelopDiastolic.Value.ToString()}
            };
            teResult.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            for (int i = 0; i < TestSettingViewer_YY_9706_230_2_30_201_12_1_103.TABLE_COUNT; i++)
            {
                System.Xml.XmlElement idResults = xmlDoc.CreateElement("Results");
                idResults.SetAttribute("name", settings.ElementAt(i).Key);
                // An empty table adds nothing, not even an empty Results element, so
                // LoadTestResult finds no rows for it.
                if (this.tables[i].Count == 0)
                {
                    continue;
                }

                //save readings of each table
                for (int j = 0; j < this.tables[i].Count; j++)
                {
                    System.Xml.XmlElement teResult1 = xmlDoc.CreateElement("Result");
                    // If all five entries of a row are null, only index0 to index3 are written.
                    // Otherwise all five are written, and a null entry becomes an empty string. A
                    // row saved from the grid has entry 4 null, so it gets an empty index4.
                    int count = TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_END;
                    int column = 0;
                    for (int b = 0; b < TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_END; b++)
                    {
                        if (this.tables[i][j][b] == null)
                        {
                            column++;
                        }
                    }

                    if (column == count)
                    {
                        count--;
                    }
                    for (int b = 0; b < count; b++)
                    {
                        if (this.tables[i][j] == null)
                        {
                            teResult1.SetAttribute("index" + b, "");
                            continue;
                        }

                        teResult1.SetAttribute("index" + b, this.tables[i][j][b] == null ? "" : this.tables[i][j][b].ToString());
                    }

                    idResults.AppendChild(teResult1);
                }

                teResult.AppendChild(idResults);
            }

            xmlRoot.AppendChild(teTestResult);

            return true;
        }

        /// <summary>
        /// Each setting is optional, and a value that fails to parse is skipped, so the control
        /// keeps its current value for it.
        /// </summary>
        public bool LoadTestResult(ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot)
        {
            System.Xml.XmlNode teNeonatal = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Neonatal\"]");
            if (teNeonatal != null)
            {
                try
                {
                    this.radioBtnNeonatal.Checked = bool.Parse(teNeonatal.InnerText);
                }
                catch (Exception e)
                {
                }
            }
            System.Xml.XmlNode teOther = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Other\"]");
            if (teOther != null)
            {
                try
                {
                    this.radioBtnOther.Checked = bool.Parse(teOther.InnerText);
                }
                catch (Exception e)
                {
                }
            }
            // Suppresses the range check in onBPParametersValueChanged while saved values are
            // written, so a saved value is not reverted to a previous one or reported as out of
            // range.
            this.loadingSettings = true;
            System.Xml.XmlNode teSys = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Sys\"]");
            if (teSys != null)
            {
                try
                {
                    this.numSystolic.Value = decimal.Parse(teSys.InnerText);
                }
                catch (Exception e)
                {
                }
            }
            System.Xml.XmlNode teDias = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"Dias\"]");
            if (teDias != null)
            {
                try
                {
                    this.numDiastolic.Value = decimal.Parse(teDias.InnerText);
                }
                catch (Exception e)
                {
                }
            }
            System.Xml.XmlNode teEnvSys = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            if (teEnvSys != null)
            {
                try
                {
                    this.numEnvelopSystolic.Value = decimal.Parse(teEnvSys.InnerText);
                }
                catch (Exception e)
                {
                }
            }
            System.Xml.XmlNode teEnvDias = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (teEnvDias != null)
            {
                try
                {
                    this.numEnvelopDiastolic.Value = decimal.Parse(teEnvDias.InnerText);
                }
                catch (Exception e)
                {
                }
            }
            this.loadingSettings = false;

            System.Xml.XmlNode teNeonatalVerdict = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"NeonatalVerdict\"]");
            if (teNeonatalVerdict != null)
            {
                try
                {
                    // The saved verdict is added in parentheses to the caption text already there.
                    this.radioBtnNeonatal.Text += "(" + teNeonatalVerdict.InnerText + ")";
                }
                catch (Exception e)
                {
                }
            }
            System.Xml.XmlNode teOtherVerdict = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"OtherVerdict\"]");
            if (teOtherVerdict != null)
            {
                try
                {
                    this.radioBtnOther.Text += "(" + teOtherVerdict.InnerText + ")";
                }
                catch (Exception e)
                {
                }
            }

            // Built from the radio states just loaded; its first two keys name the Results
            // elements to read, and their values decide which table the grid shows.
            Dictionary<string, string> settings = new Dictionary<string, string>() { 
                {"Neonatal", this.radioBtnNeonatal.Checked.ToString()},
                {"Other", this.radioBtnOther.Checked.ToString()},
            };

            this.dataGridView.Rows.Clear();

            for (int i = 0; i < TestSettingViewer_YY_9706_230_2_30_201_12_1_103.TABLE_COUNT; i++)
            {
                string xpath = string.Format("./TestResult/Results[@name=\"{0}\"]/Result",
                    settings.ElementAt(i).Key);
                System.Xml.XmlNodeList ls = xmlRoot.SelectNodes(xpath);

                // Returning here skips CalculateError, so the verdicts are not recomputed.
                if (ls == null)
                {
                    return true;
                }

                this.tables[i].Clear();
                int index = 0;
                foreach (System.Xml.XmlElement xmlNode in ls)
                {
                    // The stored table was cleared above, so each row in the file is appended.
                    if (this.tables[i].Count <= index)
                    {
                        this.tables[i].Add(new object[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_END]);
                    }
                    for (int j = 0; j < TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DATA_END; j++)
                    {
                        // XmlElement.GetAttribute returns an empty string for a missing attribute,
                        // so a row written with only four attributes loads with an empty fifth
                        // entry.
                        this.tables[i][index][j] = xmlNode.GetAttribute("index" + j);
                    }

                    index++;
                }

                //refresh the table
                if (bool.Parse(settings.ElementAt(i).Value))
                {
                    this.LoadValuesTable(this.tables[i]);
                    this.currentIndex = this.previousTableIndex = i;
                }
            }

            //calculate error
            this.CalculateError();
            return true;
        }

        /// <summary>
        /// Empties the grid and resets both captions and verdicts, then saves the emptied grid into
        /// both stored tables so they match it.
        /// </summary>
        public void ClearAll()
        {
            this.dataGridView.Rows.Clear();
            this.SetVerdict(UtilConfig.AssistantNenotal, false, true);
            this.SetVerdict(UtilConfig.AssistantAdult, false, true);
            this.InitTable();
            this.SaveValuesTable(this.tables[UtilConfig.AssistantAdult]);
            this.SaveValuesTable(this.tables[UtilConfig.AssistantNenotal]);
        }
        #endregion

        #region function
        /// <summary>
        /// On a table switch, a pending edit is committed (text trimmed, null kept) and the grid is
        /// saved into the table it came from; previousTableIndex then catches up. Otherwise only
        /// the verdicts are recomputed.
        /// </summary>
        private void EndEdit()
        {
            if (this.previousTableIndex != this.currentIndex)
            {
                if (this.dataGridView.IsCurrentCellDirty)
                {
                    if (this.dataGridView.CurrentCell.Value == null)
                    {
                        this.dataGridView.CurrentCell.Value = null;
                    }
                    else
                    {
                        this.dataGridView.CurrentCell.Value = this.dataGridView.CurrentCell.Value.ToString().Trim();
                    }
                    this.dataGridView.EndEdit();
                }

                this.SaveValuesTable(this.tables[this.previousTableIndex]);
                this.previousTableIndex = this.currentIndex;
                return;
            }

            this.CalculateError();
        }

        /// <summary>
        /// Returns false, with value 0, for null or text that double.TryParse rejects.
        /// </summary>
        private bool DoubleParse(object obj, out double value)
        {
            value = 0;
            if (obj == null)
            {
                return false;
            }
            if (!double.TryParse(obj.ToString(), out value))
            {
                return false;
            }
            return true;
        }

        private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime,
            double totalTime)
        {
        }

        /// <summary>
        /// For each table, clean stays true while every displayed cell is null or empty, and then
        /// the caption is reset. Otherwise the verdict passes only when some row reaches each of
        /// the four limits. For example, table 0 with systolic rows 40 and 110 and diastolic rows
        /// 20 and 60 passes, and dropping the 110 makes it fail.
        /// </summary>
        private void CalculateError()
        {
            bool clean = true;
            bool overMax = false;
            bool overMin = false;

            bool diaMax = false;
            bool diaMin = false;

            bool sysMax = false;
            bool sysMin = false;

            for (int i = 0; i < this.tables.Count; i++)
            {
                diaMax = overMin = overMax = diaMin = sysMax = sysMin = false;
                clean = true;
                for (int j = 0; j < this.tables[i].Count; j++)
                {
                    // Entry RESULT_DISPLAY_SYSTOLIC - 1 is the stored copy of grid column 4,
                    // because storage is offset by DATA_BEGIN.
                    if (this.tables[i][j][RESULT_DISPLAY_SYSTOLIC - 1] != null)
                    {
                        if (!string.IsNullOrEmpty(this.tables[i][j][RESULT_DISPLAY_SYSTOLIC - 1].ToString()))
                        {
                            clean = false;
                        }
                        double sys = 0.0;
                        if (double.TryParse(this.tables[i][j][RESULT_DISPLAY_SYSTOLIC - 1].ToString(), out sys))
                        {
                            if (!sysMin && sys <= TestSettingViewer_YY_9706_230_2_30_201_12_1_103.SYSTOLIC_MIN[i])
                            {
                                sysMin = true;
                            }

                            if (!sysMax && sys >= TestSettingViewer_YY_9706_230_2_30_201_12_1_103.SYSTOLIC_MAX[i])
                            {
                                sysMax = true;
                            }
                        }
                    }

                    if (this.tables[i][j][RESULT_DISPLAY_DIASTOLIC - 1] != null)
                    {
                        if (!string.IsNullOrEmpty(this.tables[i][j][RESULT_DISPLAY_DIASTOLIC - 1].ToString()))
                        {
                            clean = false;
                        }
                        double dias = 0.0;
                        if (double.TryParse(this.tables[i][j][RESULT_DISPLAY_DIASTOLIC - 1].ToString(), out dias))
                        {
                            if (!diaMin && dias <= TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DIASTOLIC_MIN[i])
                            {
                                diaMin = true;
                            }

                            if (!diaMax && dias >= TestSettingViewer_YY_9706_230_2_30_201_12_1_103.DIASTOLIC_MAX[i])
                            {
                                diaMax = true;
                            }
                        }
                    }
                }

                if (clean)
                {
                    // The table index is passed as SetVerdict's adult argument, so it is compared
                    // with the UtilConfig values there.
                    SetVerdict(i, overMin, true);
                }
                else
                {
                    if (sysMax && sysMin && diaMax && diaMin)
                    {
                        overMin = true;
                    }

                    SetVerdict(i, overMin);
                }
            }

            // Saves the grid into the current table again, which also sizes the stored list to the
            // grid.
            this.SaveValuesTable(this.tables[this.currentIndex]);
        }
        #endregion

        #region event handler
        private void onLoad(object sender, EventArgs e)
        {
            this.dataGridView.ClearSelection();
        }

        /// <summary>
        /// Stores the edit first, so EndEdit saves or checks current data.
        /// </summary>
        private void onEndEditCell(object sender, EventArgs e)
        {
            this.SaveValuesTable(this.tables[this.currentIndex]);

            this.EndEdit();
        }

        /// <summary>
        /// Saves and rechecks the verdicts after a cell is removed; StartTest detaches this handler
        /// while a test is running.
        /// </summary>
        private void onRemoveCell(object sender, EventArgs e)
        {
            this.SaveValuesTable(this.tables[this.currentIndex]);
            this.CalculateError();
        }

        /// <summary>
        /// Empty input and column 0 are accepted. Every other column must parse as an int, except
        /// actual systolic, which may hold a decimal. So "12.5" is rejected in column 2 but
        /// accepted in column 3.
        /// </summary>
        private void onCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.FormattedValue.ToString() == "" || e.FormattedValue.ToString() == null)
            {
                return;
            }
            if (e.ColumnIndex == ROW_ENABLE)
            {
                return;
            }
            if (e.ColumnIndex != ACTUAL_SYSTOLIC)
            {
                int i;
                if (!int.TryParse(e.FormattedValue.ToString(), out i))
                {
                    e.Cancel = true;
                }
            }

            double d;
            if (!double.TryParse(e.FormattedValue.ToString(), out d))
            {
                e.Cancel = true;
            }
        }

        private void onBPParametersValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numeric = sender as NumericUpDown;

            if (numeric == null)
            {
                return;
            }

            // Tags 1, 2, 4 and 5 are set on the systolic, diastolic and the two envelope spin
            // boxes and choose which previous value is restored. A Tag that does not parse leaves
            // i at 0.
            object obj = numeric.Tag;
            if (obj == null)
            {
                return;
            }
            int i;
            int.TryParse(obj.ToString(), out i);
            if (!this.loadingSettings && !Utils.CheckAssistantBloodPressure(i, 0, (double)this.numSystolic.Value, (double)this.numDiastolic.Value,
                TestSettingViewer_YY_9706_230_2_30_201_12_1_103.PULSE_VOLUME[this.currentIndex], (double)this.numEnvelopSystolic.Value,
                (double)this.numEnvelopDiastolic.Value))
            {
                // The handler is detached while the old value is restored, so the restore does not
                // run the check again.
                numeric.ValueChanged -= this.onBPParametersValueChanged;
                if (i == 1)
                {
                    numeric.Value = (Decimal)this.preSystolic;
                }
                if (i == 2)
                {
                    numeric.Value = (Decimal)this.preDiastolic;
                }
                if (i == 4)
                {
                    numeric.Value = (Decimal)this.preEnvelopeSys;
                }
                if (i == 5)
                {
                    numeric.Value = (Decimal)this.preEnvelopeDias;
                }
                numeric.ValueChanged += this.onBPParametersValueChanged;

                MessageBox.Show("Out of range");
            }

            // Taken after any restore, so the stored values always match the boxes.
            this.preSystolic = (double)this.numSystolic.Value;
            this.preDiastolic = (double)this.numDiastolic.Value;
            this.preEnvelopeSys = (double)this.numEnvelopSystolic.Value;
            this.preEnvelopeDias = (double)this.numEnvelopDiastolic.Value;
        }

        private void onRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Column 0 of every added row is read-only, leaving the marker to IndicateTest.
            this.dataGridView.Rows[e.RowIndex].Cells[TestSettingViewer_YY_9706_230_2_30_201_12_1_103.ROW_ENABLE].ReadOnly = true;
        }
        #endregion

        /// <summary>
        /// Wired to Click on both radio buttons. It maps the checked button to a table index and,
        /// only when that differs from the table in the grid, saves the grid into the old table and
        /// loads the new one.
        /// </summary>
        private void onRadioBtnCheckedChange(object sender, EventArgs e)
        {
            if (this.radioBtnOther.Checked)
            {
                this.IsAdult = true;
                this.currentIndex = UtilConfig.AssistantAdult;
            }
            else
            {
                this.IsAdult = false;
                this.currentIndex = UtilConfig.AssistantNenotal;
            }

            if (this.previousTableIndex != this.currentIndex)
            {
                // Detached so that loading the new table does not save it into the wrong table
                // through onEndEditCell before previousTableIndex and the grid agree.
                this.dataGridView.EndEditCell -= this.onEndEditCell;
                this.EndEdit();

                this.dataGridView.SetCurrentCell(0, 1);
                this.LoadValuesTable(this.tables[this.currentIndex]);
                this.dataGridView.SetCurrentCell(0, 1);

                this.dataGridView.EndEditCell += this.onEndEditCell;
                this.dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base class release
        /// the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Its event hookups matter to the logic: the spin box Tags, Click instead
        /// of CheckedChanged on the radio buttons, read-only actual columns, and neonatal checked
        /// at start.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.numDiastolic = new PrivoTo.SelectableNumericUpDown();
            this.numSystolic = new PrivoTo.SelectableNumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numEnvelopDiastolic = new PrivoTo.SelectableNumericUpDown();
            this.numEnvelopSystolic = new PrivoTo.SelectableNumericUpDown();
            this.radioBtnOther = new System.Windows.Forms.RadioButton();
            this.radioBtnNeonatal = new System.Windows.Forms.RadioButton();
            this.dataGridView = new DynamicDataGridView();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColActualDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplayDiastolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColActualSystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDisplaySystolic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.numDiastolic).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numSystolic).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numEnvelopDiastolic).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numEnvelopSystolic).BeginInit();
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
            this.numDiastolic.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.numDiastolic.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numDiastolic.Name = "numDiastolic";
            this.numDiastolic.Size = new System.Drawing.Size(45, 23);
            this.numDiastolic.TabIndex = 10;
            this.numDiastolic.Tag = "2";
            this.numDiastolic.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.numDiastolic.ValueChanged += new System.EventHandler(this.onBPParametersValueChanged);
            // 
            // numSystolic
            // 
            this.numSystolic.Location = new System.Drawing.Point(56, 23);
            this.numSystolic.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numSystolic.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.numSystolic.Name = "numSystolic";
            this.numSystolic.Size = new System.Drawing.Size(45, 23);
            this.numSystolic.TabIndex = 9;
            this.numSystolic.Tag = "1";
            this.numSystolic.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.numSystolic.ValueChanged += new System.EventHandler(this.onBPParametersValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(162, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 15);
            this.label4.TabIndex = 8;
            this.label4.Text = "舒张压";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 15);
            this.label3.TabIndex = 7;
            this.label3.Text = "收缩压";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(329, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "收缩压偏移";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(470, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 15);
            this.label2.TabIndex = 6;
            this.label2.Text = "舒张压偏移";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numEnvelopDiastolic
            // 
            this.numEnvelopDiastolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEnvelopDiastolic.Location = new System.Drawing.Point(549, 23);
            this.numEnvelopDiastolic.Margin = new System.Windows.Forms.Padding(0);
            this.numEnvelopDiastolic.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numEnvelopDiastolic.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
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
            this.numEnvelopSystolic.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numEnvelopSystolic.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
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
            this.radioBtnOther.Size = new System.Drawing.Size(77, 19);
            this.radioBtnOther.TabIndex = 1;
            this.radioBtnOther.Text = "其他任意";
            this.radioBtnOther.UseVisualStyleBackColor = true;
            this.radioBtnOther.Click += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioBtnNeonatal
            // 
            this.radioBtnNeonatal.AutoSize = true;
            this.radioBtnNeonatal.Checked = true;
            this.radioBtnNeonatal.Location = new System.Drawing.Point(6, 0);
            this.radioBtnNeonatal.Name = "radioBtnNeonatal";
            this.radioBtnNeonatal.Size = new System.Drawing.Size(64, 19);
            this.radioBtnNeonatal.TabIndex = 0;
            this.radioBtnNeonatal.TabStop = true;
            this.radioBtnNeonatal.Text = "新生儿";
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
            this.ColActualDiastolic.HeaderText = "实际舒张压";
            this.ColActualDiastolic.Name = "ColActualDiastolic";
            this.ColActualDiastolic.ReadOnly = true;
            // 
            // ColDisplayDiastolic
            // 
            this.ColDisplayDiastolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplayDiastolic.FillWeight = 25F;
            this.ColDisplayDiastolic.HeaderText = "指示舒张压";
            this.ColDisplayDiastolic.MinimumWidth = 8;
            this.ColDisplayDiastolic.Name = "ColDisplayDiastolic";
            // 
            // ColActualSystolic
            // 
            this.ColActualSystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColActualSystolic.FillWeight = 25F;
            this.ColActualSystolic.HeaderText = "实际收缩压";
            this.ColActualSystolic.Name = "ColActualSystolic";
            this.ColActualSystolic.ReadOnly = true;
            // 
            // ColDisplaySystolic
            // 
            this.ColDisplaySystolic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDisplaySystolic.FillWeight = 25F;
            this.ColDisplaySystolic.HeaderText = "指示收缩压";
            this.ColDisplaySystolic.MinimumWidth = 8;
            this.ColDisplaySystolic.Name = "ColDisplaySystolic";
            // 
            // TestSettingViewer_YY_9706_230_2_30_201_12_1_103
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(546, 175);
            this.Name = "TestSettingViewer_YY_9706_230_2_30_201_12_1_103";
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
