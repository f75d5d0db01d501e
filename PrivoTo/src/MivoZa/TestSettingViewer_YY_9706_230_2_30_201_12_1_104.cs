/*
 * A WinForms control that shows a two-row pass/fail grid for a pressure limit test, with a BP/SP
 * mode choice and two envelope offset spinners. In BP mode, results come in through BPTestHandler,
 * which callers get from BloodPressureCallback. A Finish status writes the rounded peak pressure
 * into the running row. In SP mode, StartTest starts a timer that watches
 * MainForm.Instance.Pressure rise and then fall before raising TestCompleted; StopTest then takes
 * the maximum of the AssistantGraphForm curve. IndicateTest(true) should come first, because it
 * picks the row that later results fill; SaveTestResult and LoadTestResult round-trip settings and
 * rows through XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using PelbeNor;
using PrivoTo;


namespace MivoZa
{
    public class TestSettingViewer_YY_9706_230_2_30_201_12_1_104 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// The systolic, diastolic and pulse volume tables are read only through the Systolic,
        /// Diastolic and PulseVolume getters, indexed by the UtilConfig row indices.
        /// </summary>
        private static double[] pulseVol = new double[]{ 0.6, 1.1 };
        private static int[] systolic = new int[] { 150, 300 };
        private static int[] diastolic = new int[] { 40, 100 };

        public enum TestMode
        {
            BP = 0,
            SP = 1,
        }

        public delegate void TableSelectedHandler(double[] x, double[] y);

        private delegate void UpdateUIEnable(bool enable);

        /// <summary>
        /// This is the pressure level that onAbortDetermination compares against; every read of
        /// IsAdult resets it to 15 for the adult row or 5 otherwise.
        /// </summary>
        private int threshold = 15;
        private TestMode testMode;
        /// <summary>
        /// Holds one TableData per grid row, indexed by runningIndex, to keep the captured graph
        /// X/Y arrays for that row.
        /// </summary>
        private List<TableData> tableData = new List<TableData>();
        /// <summary>
        /// Ticks run onAbortDetermination; the timer runs only in SP mode, between StartTest and
        /// StopTest.
        /// </summary>
        private Multimedia.Timer timer = new Multimedia.Timer();
        /// <summary>
        /// Holds the grid row that IndicateTest(true) last marked; BP results, graph capture and
        /// the SP measured value are all written to this row, and it is 0 until IndicateTest runs.
        /// </summary>
        private int runningIndex;
        private bool running;
        /// <summary>
        /// Stays true from StartTest until pressure first exceeds threshold, so the completion
        /// check waits for a rise before it looks for a fall.
        /// </summary>
        private bool justStart;

        private BPTestCallback bloodPressureCb;

        public EventHandler TestCompleted;
        public TableSelectedHandler TableSelected;

        private IContainer components;
        private DataGridView dataGridView;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private SelectableNumericUpDown numEnvelopDiastolic;
        private SelectableNumericUpDown numEnvelopSystolic;
        private RadioButton radioBtnSP;
        private RadioButton radioBtnBP;
        private DataGridViewTextBoxColumn colIndicate;
        private DataGridViewTextBoxColumn colResultName;
        private DataGridViewTextBoxColumn colActual;
        private DataGridViewTextBoxColumn colMeasured;
        private DataGridViewTextBoxColumn colError;
        
        public TestSettingViewer_YY_9706_230_2_30_201_12_1_104()
            : base()
        {
            InitializeComponent();

            // Kept in a field so BloodPressureCallback hands out the same delegate instance on
            // every read.
            bloodPressureCb = BPTestHandler;
            
            // Sorting stays off so row 0 and row 1 keep their positions, because CalculateError
            // and tableData address rows by fixed index.
            foreach (var col in this.dataGridView.Columns)
            {
                ((DataGridViewColumn)col).SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            
            // Replaces the designer's -20..20 range; both spinners take element 0 of the default
            // envelope bounds.
            numEnvelopSystolic.Maximum = (decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopSystolic.Minimum = (decimal)ParametersDefault.EnvelopeMin[0];
            numEnvelopDiastolic.Maximum = (decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopDiastolic.Minimum = (decimal)ParametersDefault.EnvelopeMin[0];
            
            // Creates the two fixed rows: row 0 expects ≤150 and row 1 ≤300, matching the limits
            // hard-coded in CalculateError.
            this.dataGridView.Rows.Add();
            this.dataGridView.Rows[0].Cells["colResultName"].Value = "新生儿模式";
            this.dataGridView.Rows[0].Cells["colActual"].Value = "≤150";
            this.dataGridView.Rows.Add();
            this.dataGridView.Rows[1].Cells["colResultName"].Value = "其他任意模式";
            this.dataGridView.Rows[1].Cells["colActual"].Value = "≤300";

            // Gives tableData one entry per grid row so tableData[runningIndex] resolves for row 0
            // and row 1.
            if (tableData.Count == 0)
            {
                tableData.Add(new TableData(0));
                tableData.Add(new TableData(0));
            }    

            timer.Resolution = 100;
            timer.Period = 10;
            timer.Tick += new EventHandler(onAbortDetermination);
        }

        public BPTestCallback BloodPressureCallback
        {
            get { return bloodPressureCb; }
        }

        /// <summary>
        /// Compares the current grid row with UtilConfig.AssistantAdult, so a current row must
        /// exist; reading also sets threshold (15 or 5) as a side effect. The setter selects the
        /// adult or neonatal row by its UtilConfig index.
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (this.dataGridView.CurrentRow.Index == UtilConfig.AssistantAdult)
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
                if (value)
                {
                    this.dataGridView.CurrentCell = dataGridView.Rows[UtilConfig.AssistantAdult].Cells[0];
                }
                else
                {
                    this.dataGridView.CurrentCell = dataGridView.Rows[UtilConfig.AssistantNenotal].Cells[0];
                }
            }
        }

        /// <summary>
        /// Returns the mode's enum value: 0 for BP, 1 for SP.
        /// </summary>
        public int TableNumber
        {
            get { return (int)testMode; }
        }

        /// <summary>
        /// Systolic, Diastolic and PulseVolume each pick from their static two-element table
        /// through IsAdult, so each read also refreshes threshold.
        /// </summary>
        public int Systolic
        {
            get
            {
                if (IsAdult == false)
                {
                    return systolic[UtilConfig.AssistantNenotal];
                }

                return systolic[UtilConfig.AssistantAdult];
            }
        }

        public int Diastolic
        {
            get 
            {
                if (IsAdult == false)
                {
                    return diastolic[UtilConfig.AssistantNenotal];
                }

                return diastolic[UtilConfig.AssistantAdult];
            }
        }

        /// <summary>
        /// The getter converts the spinner's decimal with Convert.ToInt32, which rounds halves to
        /// even; a set outside the spinner's Minimum/Maximum throws ArgumentOutOfRangeException.
        /// </summary>
        public int EnvelopeSys
        {
            get
            {
                return Convert.ToInt32(this.numEnvelopSystolic.Value);
            }

            set
            {
                this.numEnvelopSystolic.Value = Convert.ToInt32(value);
            }
        }

        public int EnvelopeDia
        {
            get
            {
                return Convert.ToInt32(this.numEnvelopDiastolic.Value);
            }

            set
            {
                this.numEnvelopDiastolic.Value = Convert.ToInt32(value);
            }
        }

        public double PulseVolume
        {
            get
            {
                if (IsAdult == false)
                {
                    return pulseVol[UtilConfig.AssistantNenotal];
                }

                return pulseVol[UtilConfig.AssistantAdult];
            }
        }


        private void onLoad(object sender, EventArgs e)
        {
            this.dataGridView.ClearSelection();
        }

        private void onDisplayCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == colMeasured.Index)
            {
                CalculateError();
            }           
        }

        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == colMeasured.Index)
            {
                if (e.FormattedValue.ToString() == "")
                    return;

                double result;
                if (!double.TryParse(e.FormattedValue.ToString(), out result))
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, so it runs for the one being unchecked and the
        /// one being checked; the spinners are editable only in BP mode.
        /// </summary>
        private void onTestModeCheckedChange(object sender, EventArgs e)
        {
            if (radioBtnBP.Checked)
            {
                testMode = TestMode.BP;
            }
            else if (radioBtnSP.Checked)
            {
                testMode = TestMode.SP;
            }

            numEnvelopSystolic.Enabled = radioBtnBP.Checked;
            numEnvelopDiastolic.Enabled = radioBtnBP.Checked;
        }

        private void onDataGridViewSelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs in two phases on each tick. With threshold 15 and readings 3, 20, 40, 12, the
        /// reading 20 clears justStart and the reading 12 raises TestCompleted. The comparison uses
        /// whatever threshold the last IsAdult read set.
        /// </summary>
        private void onAbortDetermination(object sender, EventArgs e)
        {
            if (justStart && MainForm.Instance.Pressure > threshold)
            {
                justStart = false;
            }

            if (!justStart && MainForm.Instance.Pressure < threshold)
            {
                TestCompleted(this, null);
            }
        }

        /// <summary>
        /// With false, clears the marker in both rows. With true, marks the row chosen through
        /// IsAdult, which also refreshes threshold, and records that row as runningIndex; any
        /// marker in the other row is left as it was.
        /// </summary>
        public void IndicateTest(bool running)
        {
            this.running = running;

            if (!running)
            {
                this.dataGridView.Rows[0].Cells[colIndicate.Index].Value = "";
                this.dataGridView.Rows[1].Cells[colIndicate.Index].Value = "";
                return;
            }

            int row = IsAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
            this.runningIndex = row;
            this.dataGridView.Rows[row].Cells[colIndicate.Index].Value = "*";
        }

        /// <summary>
        /// Clears only the row of the current cell, so a current cell must be set.
        /// </summary>
        public void ClearResult()
        {
            dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells["colMeasured"].Value = "";
            dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells["colError"].Value = "";
        }

        /// <summary>
        /// Calls from other threads are re-posted to the UI thread with BeginInvoke and return
        /// before the change is applied. Passing true enables the spinners even in SP mode,
        /// overriding onTestModeCheckedChange.
        /// </summary>
        public void EnableModify(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUIEnable(EnableModify), new object[] { enable });
                return;
            }
            
            radioBtnBP.Enabled = enable;
            numEnvelopSystolic.Enabled = enable;
            numEnvelopDiastolic.Enabled = enable;

            label1.Enabled = enable;
            label2.Enabled = enable;
            radioBtnSP.Enabled = enable;
        }
        
        /// <summary>
        /// Builds a controller node holding TestResult, which contains: envelope settings, column
        /// headers (skipping index 0, the indicator column), the mode settings, and one Result per
        /// row. The finished node is attached to xmlRoot last, and the method returns true once it
        /// gets there.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement xmlController = controller.CreateTestResultNode(xmlDoc);    
            XmlElement xmlResult = xmlDoc.CreateElement("TestResult");
            xmlController.AppendChild(xmlResult);

            // These keys are the names LoadTestResult queries for.
            Dictionary<string, string> dicSettings = new Dictionary<string, string> {
                {"EnvSys", this.numEnvelopSystolic.Value.ToString()},
                {"EnvDias", this.numEnvelopDiastolic.Value.ToString()},
            };

            xmlResult.AppendChild(controller.CreateSettingsNode(xmlDoc, dicSettings));

            XmlElement Columns = xmlDoc.CreateElement("Columns");
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement column = xmlDoc.CreateElement("Column");
                column.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                Columns.AppendChild(column);
            }
            xmlResult.AppendChild(Columns);


            dicSettings = new Dictionary<string, string>
            {
                {"BP", radioBtnBP.Checked.ToString()},
                {"SP", radioBtnSP.Checked.ToString()},
               
            };
            xmlResult.AppendChild(controller.CreateSettingsNode(xmlDoc, dicSettings));

            XmlElement Results = xmlDoc.CreateElement("Results");
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                XmlElement result = xmlDoc.CreateElement("Result");
                // Cell indices 2, 3 and 4 are colActual, colMeasured and colError in the column
                // order set in InitializeComponent. A null error or measured cell is saved as an
                // empty string.
                result.SetAttribute("name", dataGridView.Rows[i].Cells[colResultName.Index].Value.ToString());
                result.SetAttribute("expected", dataGridView.Rows[i].Cells[2].Value.ToString());
                result.SetAttribute("error", dataGridView.Rows[i].Cells[4].Value == null ? "" : dataGridView.Rows[i].Cells[4].Value.ToString());
                
                result.InnerText = dataGridView.Rows[i].Cells[3].Value == null ? "" : dataGridView.Rows[i].Cells[3].Value.ToString();
                Results.AppendChild(result);
            }
            xmlResult.AppendChild(Results);

            xmlRoot.AppendChild(xmlController);
            return true;
        }

        /// <summary>
        /// Expects xmlRoot to be the controller node, since every query starts at ./TestResult.
        /// Each setting is optional; a missing node or a parse or range exception leaves the
        /// current value in place.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode xmlSetting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            if (xmlSetting != null)
            {
                try
                {
                    this.numEnvelopSystolic.Value = decimal.Parse(xmlSetting.InnerText);
                }
                catch (Exception)
                {
                }
            }

            xmlSetting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (xmlSetting != null)
            {
                try
                {
                    this.numEnvelopDiastolic.Value = decimal.Parse(xmlSetting.InnerText);
                }
                catch (Exception)
                {
                }
            }

            // BP is applied before SP; because the radio buttons share a panel, checking one
            // unchecks the other, and onTestModeCheckedChange sets testMode to follow the one left
            // checked.
            xmlSetting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"BP\"]");
            if (xmlSetting != null)
            {
                try
                {
                    this.radioBtnBP.Checked = bool.Parse(xmlSetting.InnerText);
                }
                catch (Exception)
                {
                }
            }

            xmlSetting = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"SP\"]");
            if (xmlSetting != null)
            {
                try
                {
                    this.radioBtnSP.Checked = bool.Parse(xmlSetting.InnerText);
                }
                catch (Exception)
                {
                }
            }
           

            // With no saved results the existing rows stay. Otherwise rows are rebuilt in document
            // order with an empty indicator, and grades are recomputed instead of loaded.
            // CalculateError reads rows 0 and 1, so at least two results are needed, and in SP
            // mode it may overwrite the running row's measured value from the live graph.
            XmlNodeList xmlResults = xmlRoot.SelectNodes("./TestResult/Results/Result");
            if (xmlResults == null || xmlResults.Count == 0)
            {
                return true;
            }
            this.dataGridView.Rows.Clear();
            foreach (XmlElement xmlResult in xmlResults)
            {
                this.dataGridView.Rows.Add("", xmlResult.GetAttribute("name"), xmlResult.GetAttribute("expected"), xmlResult.InnerText);
            }
            
            CalculateError();
            return true;
        }

        public void ClearAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells[colMeasured.Index].Value = "";
                dataGridView.Rows[i].Cells[colError.Index].Value = "";
            }
        }

        /// <summary>
        /// Only SP mode uses the timer; BP completion arrives through BloodPressureCallback
        /// instead.
        /// </summary>
        public void StartTest()
        {
            if (testMode == TestMode.SP)
            {
                timer.Start();
                justStart = true;
            }
        }

        /// <summary>
        /// The graph is copied into the running row's TableData in both modes before SP mode stops
        /// the timer and grades from that curve.
        /// </summary>
        public void StopTest()
        {
            SaveGraphResult();

            if (testMode == TestMode.SP)
            {
                timer.Stop();
                CalculateError();
            }
        }

        /// <summary>
        /// In SP mode, first reads curve 0 and rounds its maximum Y to one decimal as the running
        /// row's measured value. Then it grades each of rows 0 and 1: an empty cell gets a blank
        /// grade, otherwise Pass if measured ≤ the limit (150 for row 0, 300 for row 1). For
        /// example, 152.4 fails in row 0 and shows red, but passes in row 1.
        /// </summary>
        private void CalculateError()
        {
            bool pass = false;

            if (testMode == TestMode.SP && AssistantGraphForm.Instance != null)
            {
                TableData data = tableData[runningIndex];
                AssistantGraphForm.Instance.GetCurvePoints(0, ref data.graphX, ref data.graphY);
                if (data.graphY != null)
                {
                    this.dataGridView.Rows[runningIndex].Cells["colMeasured"].Value = Math.Round(data.graphY.Max(), 1);
                }
            }

            for (int i = 0; i < 2; i++)
            {
                if (dataGridView.Rows[i].Cells["colMeasured"].Value == null)
                {
                    dataGridView.Rows[i].Cells["colError"].Value = "";
                }
                else if (string.IsNullOrEmpty(dataGridView.Rows[i].Cells["colMeasured"].Value.ToString()))
                {
                    dataGridView.Rows[i].Cells["colError"].Value = "";
                }
                else
                {
                    double measured = Convert.ToDouble(dataGridView.Rows[i].Cells["colMeasured"].Value);
                    int limit = i == 1 ? 300 : 150;
                    pass = measured <= limit;

                    dataGridView.Rows[i].Cells["colError"].Value = pass ? "Pass" : "Fail";
                    if (!pass)
                    {
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Red;
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = SystemColors.ControlText;
                    }
                }
            }
        }

        /// <summary>
        /// A negative point count returns false and leaves the row data untouched. Arrays are
        /// reallocated only when shorter than count, so a reused array may be longer than the
        /// current curve before GetCurvePoints fills it by ref.
        /// </summary>
        private bool SaveGraphResult()
        {
            int count = AssistantGraphForm.Instance.GetCurvePointsCount(0);
            if (count < 0)
            {
                return false;
            }

            TableData data = tableData[runningIndex];
            if (data.graphX == null || data.graphX.Length < count)
            {
                data.graphX = new double[count];
            }
            if (data.graphY == null || data.graphY.Length < count)
            {
                data.graphY = new double[count];
            }

            AssistantGraphForm.Instance.GetCurvePoints(0, ref data.graphX, ref data.graphY);
            return true;
        }

        /// <summary>
        /// May arrive off the UI thread, so it re-posts itself with BeginInvoke. Only a Finish
        /// status is acted on: the peak is rounded to one decimal into the running row and graded,
        /// and the timing values are ignored.
        /// </summary>
        private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new BPTestCallback(BPTestHandler), new object[] { status, peakPressure, inflatableTime, deflationTime, totalTime });
                return;
            }
            if (status == BPAStatus.Finish)
            {
                this.dataGridView.Rows[runningIndex].Cells["colMeasured"].Value = Math.Round(peakPressure, 1);
                CalculateError();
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
        /// The column order set here (indicator, name, expected, measured, grade) fixes the
        /// positional cell indices used in SaveTestResult; the spinner range set here is replaced
        /// in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioBtnSP = new System.Windows.Forms.RadioButton();
            this.radioBtnBP = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numEnvelopDiastolic = new PrivoTo.SelectableNumericUpDown();
            this.numEnvelopSystolic = new PrivoTo.SelectableNumericUpDown();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeasured = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CausesValidation = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndicate,
            this.colResultName,
            this.colActual,
            this.colMeasured,
            this.colError});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 35);
            this.dataGridView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(613, 140);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.onDisplayCellEndEdit);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.onDataGridViewSelectionChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.radioBtnSP);
            this.panel1.Controls.Add(this.radioBtnBP);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.numEnvelopDiastolic);
            this.panel1.Controls.Add(this.numEnvelopSystolic);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(613, 35);
            this.panel1.TabIndex = 3;
            // 
            // radioBtnSP
            // 
            this.radioBtnSP.AutoSize = true;
            this.radioBtnSP.Location = new System.Drawing.Point(420, 0);
            this.radioBtnSP.Name = "radioBtnSP";
            this.radioBtnSP.Size = new System.Drawing.Size(80, 19);
            this.radioBtnSP.TabIndex = 4;
            this.radioBtnSP.Text = "静态压力 ";
            this.radioBtnSP.UseVisualStyleBackColor = true;
            this.radioBtnSP.CheckedChanged += new System.EventHandler(this.onTestModeCheckedChange);
            // 
            // radioBtnBP
            // 
            this.radioBtnBP.AutoSize = true;
            this.radioBtnBP.Checked = true;
            this.radioBtnBP.Location = new System.Drawing.Point(0, 0);
            this.radioBtnBP.Name = "radioBtnBP";
            this.radioBtnBP.Size = new System.Drawing.Size(77, 19);
            this.radioBtnBP.TabIndex = 3;
            this.radioBtnBP.TabStop = true;
            this.radioBtnBP.Text = "动态血压";
            this.radioBtnBP.UseVisualStyleBackColor = true;
            this.radioBtnBP.CheckedChanged += new System.EventHandler(this.onTestModeCheckedChange);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(113, -1);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "收缩压偏移";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(239, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "舒张压偏移";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numEnvelopDiastolic
            // 
            this.numEnvelopDiastolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEnvelopDiastolic.Location = new System.Drawing.Point(319, 0);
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
            this.numEnvelopDiastolic.TabIndex = 1;
            // 
            // numEnvelopSystolic
            // 
            this.numEnvelopSystolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEnvelopSystolic.Location = new System.Drawing.Point(191, 0);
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
            this.numEnvelopSystolic.TabIndex = 1;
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
            // colResultName
            // 
            this.colResultName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colResultName.FillWeight = 25F;
            this.colResultName.HeaderText = "";
            this.colResultName.Name = "colResultName";
            this.colResultName.ReadOnly = true;
            // 
            // colActual
            // 
            this.colActual.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colActual.FillWeight = 25F;
            this.colActual.HeaderText = "实际压力";
            this.colActual.Name = "colActual";
            // 
            // colMeasured
            // 
            this.colMeasured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeasured.FillWeight = 25F;
            this.colMeasured.HeaderText = "测量压力";
            this.colMeasured.Name = "colMeasured";
            this.colMeasured.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.FillWeight = 25F;
            this.colError.HeaderText = "判断";
            this.colError.Name = "colError";
            this.colError.ReadOnly = true;
            // 
            // TestSettingViewer_YY_9706_230_2_30_201_12_1_104
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(546, 130);
            this.Name = "TestSettingViewer_YY_9706_230_2_30_201_12_1_104";
            this.Size = new System.Drawing.Size(613, 175);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).EndInit();
            this.ResumeLayout(false);
        }
    } 
}
