/*
 * Hosts a grid of test pressure points for a static pressure test, where the user picks rows,
 * enters actual and indicated pressures, and sees measured ones. Reading Pressures scans the
 * enabled rows. It returns the actual pressures of at least 20 as the test list and records which
 * grid rows they came from, plus the enabled rows set to zero. The device callback then writes a
 * measured reading into a row when its point reports Stable. Pressures must be read before
 * StartTest or ClearResult, since those walk the row arrays it fills. SaveTestResult and
 * LoadTestResult move the settings and the grid rows to and from XML, and a header check box over
 * the first column toggles all rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using PrivoTo;
using System.Xml;
using PelbeNor;

namespace MivoZa
{
    public partial class TestSettingViewer_YY_9706_230_2_30_201_12_1_106 : System.Windows.Forms.UserControl,ITestSettingViewer
    {
        /// <summary>
        /// Lets EnableEditCell re-post itself to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);
        /// <summary>
        /// Created once in the constructor, so StaticPressureCallback hands out the same delegate
        /// every time.
        /// </summary>
        private StaticPressureExCallback staticPressureExCb;
        private BPAStatus status;
        private int testIndex;
        /// <summary>
        /// Grid row index for each entry of the array Pressures last returned, so position i in a
        /// device callback maps to grid row enabledRows[i].
        /// </summary>
        private int[] enabledRows;
        /// <summary>
        /// Grid rows that were enabled with an actual pressure of exactly 0 when Pressures was last
        /// read; they are not sent as test points but get a reading from MeasureZeroRows.
        /// </summary>
        private int[] zeroRows;
        /// <summary>
        /// Actual pressure for each starting row; ClearAll restores row i to entry i, so it relies
        /// on the grid having no more rows than this array.
        /// </summary>
        private static int[] defaultPressure = new int[] { 20, 40, 60, 110, 130, 230, 250 };
        private static int rangeMax = 230;
        /// <summary>
        /// Enabled rows whose actual pressure is below this are left out of Pressures, and
        /// onDisplayCellEndEdit raises nonzero entries up to it.
        /// </summary>
        private static int rangeMin = 20;

        public TestSettingViewer_YY_9706_230_2_30_201_12_1_106()
        {
            InitializeComponent();
            staticPressureExCb = new StaticPressureExCallback(this.StaticPressureHandler);
            // Fixed row order matters because enabledRows and zeroRows store grid row indexes.
            foreach (DataGridViewColumn item in dataGridView.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (var item in defaultPressure)
            {
                // Each row starts unchecked with its default actual pressure; the measured and
                // indicated cells stay null.
                dataGridView.Rows.Add(new object[] { false, item });
            }
        }

        public void StartTest()
        {
            // The select-all box is locked during a test; StopTest unlocks it.
            checkSelectAll.Enabled = false;
            IsTesting = true;
            // Writes the current pressure into the zero-pressure rows at the start of the test.
            MeasureZeroRows();
        }

        public void StopTest()
        {
            checkSelectAll.Enabled = true;
            IsTesting = false;
        }

        /// <summary>
        /// 清除测量结果
        /// </summary>
        public void ClearResult()
        {
            // Only rows recorded by the last Pressures read are cleared; other rows keep their
            // values.
            foreach (int rowIndex in enabledRows)
            {            
                dataGridView.Rows[rowIndex].Cells["colMeasured"].Value = "";
                dataGridView.Rows[rowIndex].Cells["colDisplay"].Value = "";
            }
            foreach (var rowIndex in zeroRows)
            {
                dataGridView.Rows[rowIndex].Cells["colMeasured"].Value = "";
                dataGridView.Rows[rowIndex].Cells["colDisplay"].Value = "";
            }
        }

        /// <summary>
        /// 启用所有表格
        /// </summary>
        public void EnableAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = true;
            }
        }

        /// <summary>
        /// 改变编辑单元格的启用状态
        /// </summary>
        /// <param name="enable"></param>
        public void EnableEditCell(bool enable)
        {
            // From a non-UI thread the call is re-posted with BeginInvoke and returns before the
            // controls change.
            if (this.InvokeRequired)
            {
                BeginInvoke(new UpdateUIEnable(EnableEditCell), enable);
                return;
            }
            labelRatedRange.Enabled = enable;
            labelMax.Enabled = enable;          
            labelMin.Enabled = enable;           
            labelMeasureTime.Enabled = enable;         
            labelTimeUnit.Enabled = enable;        
            numMeasureTime.Enabled = enable;
            numUpper.Enabled = enable;
            numLower.Enabled = enable;
            // Locking these columns stops changes to which rows run and at what pressure, while
            // colDisplay stays editable so indicated readings can still be typed in.
            dataGridView.Columns["colActual"].ReadOnly = !enable;         
            dataGridView.Columns["colEnable"].ReadOnly = !enable;
            if (!enable)
            {
                dataGridView.Columns["colActual"].DefaultCellStyle.BackColor = SystemColors.Control;
                dataGridView.Columns["colEnable"].DefaultCellStyle.BackColor = SystemColors.Control;
            }
            else
            {
                dataGridView.Columns["colActual"].DefaultCellStyle.BackColor = Color.White;
                dataGridView.Columns["colEnable"].DefaultCellStyle.BackColor = Color.White;
            }
        }
        
        public double[] Pressures
        {
            get
            {
                // Clearing the current cell ends any edit in progress, so a value still being
                // typed is committed before the rows are read.
                dataGridView.CurrentCell = null;
                ArrayList temp = new ArrayList();//有效的行
                ArrayList temp2 = new ArrayList();//有效行在datagridview里的索引
                ArrayList temp3 = new ArrayList();//额定压力为0的数据行在datagridview里的索引
                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    if ((bool)dataGridView.Rows[i].Cells["colEnable"].Value)
                    {
                        // Example: enabled rows 0, 1 and 2 with actual 0, 10 and 60 give zeroRows
                        // {0}, nothing for row 1, and a result of {60} with enabledRows {2}.
                        if (Convert.ToDouble(dataGridView.Rows[i].Cells["colActual"].Value) < rangeMin)
                        {
                            if (Convert.ToDouble(dataGridView.Rows[i].Cells["colActual"].Value) == 0)
                            {
                                temp3.Add(i);
                            }
                            continue;
                        }
                        temp.Add(Convert.ToDouble(dataGridView.Rows[i].Cells["colActual"].Value));
                        temp2.Add(i);
                    }
                }
                // These arrays are replaced on every read and are what StartTest, ClearResult and
                // the device callback work from.
                zeroRows = (int[])temp3.ToArray(typeof(int));
                enabledRows = (int[])temp2.ToArray(typeof(int));
                // With only zero rows enabled there is no test to run, so their reading is taken
                // here before null is returned.
                if (temp.Count == 0 && temp3.Count != 0)
                {
                    MeasureZeroRows();
                }
                if (temp.Count == 0)
                {
                    // Callers get null, not an empty array, when no row qualifies.
                    return null;
                }
                return (double[])temp.ToArray(typeof(double));
            }
        }

        public string MeasureTime
        {
            get
            {
                return numMeasureTime.Value.ToString();
            }
            set
            {
                // The text must be a whole number from 1 to 999, the range set on numMeasureTime,
                // or Convert.ToInt32 or the control throws.
                numMeasureTime.Value =  Convert.ToInt32(value);
            }
        }

        public StaticPressureExCallback StaticPressureCallback
        {
            get
            {
                return staticPressureExCb;
            }
        }

        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            // The controller's node is built first and attached to xmlRoot only at the end, so
            // xmlRoot is left unchanged if a row throws on the way.
            XmlElement controllerResult = controller.CreateTestResultNode(xmlDoc);
            XmlElement testResult = xmlDoc.CreateElement("TestResult");
            controllerResult.AppendChild(testResult);
            XmlElement columns = xmlDoc.CreateElement("Columns");
            // Starts at 1 to skip the check box column, whose header text is empty.
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement testCol = xmlDoc.CreateElement("Column");
                testCol.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                columns.AppendChild(testCol);
            }
            testResult.AppendChild(columns);
            //1.ode setting内容
            Dictionary<string, string> setInfo = new Dictionary<string, string>()
            {
                {"min",numLower.Value.ToString()},
                {"max",numUpper.Value.ToString()},
                {"measuretime", numMeasureTime.Value.ToString()}              
            };

            // The keys min, max and measuretime are the names LoadTestResult looks up.
            testResult.AppendChild(controller.CreateSettingsNode(xmlDoc, setInfo));
            XmlElement result = xmlDoc.CreateElement("Results");

            //2.result输入内容
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                // Written as True or False, which bool.Parse in LoadTestResult reads back.
                string enable = dataGridView.Rows[i].Cells[0].Value.ToString();
                // Saved as the name attribute and read back with double.Parse, so this cell must hold
                // numeric text for the file to reload.
                string name = dataGridView.Rows[i].Cells[1].Value.ToString();
                // Null cells, such as rows never measured, are saved as empty strings.
                string expected = dataGridView.Rows[i].Cells[2].Value == null ? "" : dataGridView.Rows[i].Cells[2].Value.ToString();
                string indicated = dataGridView.Rows[i].Cells[3].Value == null ? "" : dataGridView.Rows[i].Cells[3].Value.ToString();
                XmlElement enableNode = xmlDoc.CreateElement("Result");
                enableNode.SetAttribute("enable", enable);
                enableNode.SetAttribute("name", name);
                enableNode.SetAttribute("expected", expected);
                // The indicated pressure goes in the element text, not an attribute.
                enableNode.InnerText = indicated;
                result.AppendChild(enableNode);
            }
            testResult.AppendChild(result);
            xmlRoot.AppendChild(controllerResult);
            return true;
        }

        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            //1.node setting
            XmlNode settingMin = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"min\"]");
            // Each setting is optional, and a value that fails to parse or falls outside the
            // control's range is skipped, leaving the current value.
            if (settingMin != null)
            {
                try
                {
                    numLower.Value = decimal.Parse(settingMin.InnerText);
                }
                catch (Exception)
                {
                    //ignore
                }
            }

            XmlNode settingMax = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"max\"]");
            if (settingMax != null)
            {
                try
                {
                    numUpper.Value = decimal.Parse(settingMax.InnerText);
                }
                catch (Exception)
                {
                    //ignore
                }
            }

            XmlNode settingMeasTime = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"measuretime\"]");
            if (settingMeasTime != null)
            {
                try
                {
                    numMeasureTime.Value = decimal.Parse(settingMeasTime.InnerText);
                }
                catch (Exception)
                {
                    //ignore
                }
            }
            //2.result
            XmlNodeList results = xmlRoot.SelectNodes("./TestResult/Results/Result");
            if (results == null)
                return true;
            // Even an empty list clears the grid, so a file with no Result elements leaves no
            // rows.
            dataGridView.Rows.Clear();
            // Rows are rebuilt in file order; a bad enable or name value throws out of this method
            // with the grid partly filled.
            foreach (XmlElement item in results)
            {
                dataGridView.Rows.Add(new object[]
                {
                    bool.Parse(item.GetAttribute("enable")),
                    double.Parse(item.GetAttribute("name")),
                    item.GetAttribute("expected"),
                    item.InnerText                   
                });
            }
            this.CalculateError();
            return true;
        }

        public void ClearAll()
        {
            // Resets each row's actual pressure and blanks its readings but leaves the enable
            // check boxes as they are.
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colActual"].Value = defaultPressure[i];
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colDisplay"].Value = "";
            }
        }

        private void MeasureZeroRows()
        {
            // Off the UI thread the method re-posts itself and returns at once, so the readings
            // appear later.
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(this.MeasureZeroRows));
                return;
            }
            foreach (var item in zeroRows)
            {
                // Formatted to two decimals, so a pressure of 1.5 is shown as 1.50 in a culture
                // using a dot separator.
                dataGridView.Rows[item].Cells["colMeasured"].Value = string.Format("{0:0.00}", MainForm.Instance.Pressure);
            }
        }

        private void CalculateError()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(this.CalculateError));
                return;
            }
            // The local colMeasured holds the colDisplay cell and colActual holds the colMeasured
            // cell; rows where either is empty are skipped.
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                object colMeasured = dataGridView.Rows[i].Cells["colDisplay"].Value;
                object colActual = dataGridView.Rows[i].Cells["colMeasured"].Value;
                if (colMeasured == null || colMeasured.ToString().Equals("") || colActual == null || colActual.ToString().Equals(""))
                {
                    continue;
                }
                double measured2 = Convert.ToDouble(colMeasured);
                double flushed2 = Convert.ToDouble(colActual);
            }
        }

        /// <summary>
        /// 更新选择全部复选框的状态
        /// </summary>
        private void UpdateCheckSelectAllCheckedState()
        {
            // checkSelectAll is created in onLoad, so value changes before the control loads have
            // nothing to update.
            if (checkSelectAll == null)
            {
                return;
            }
            // Only clearing is handled: the header box is unchecked when some row is unchecked,
            // but it is not checked again when every row becomes checked.
            if (checkSelectAll.Checked)
            {
                bool allSelected = true;
                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    if (!(bool)dataGridView[0, i].Value)
                    {
                        allSelected = false;
                        break;
                    }
                }
                if (!allSelected)
                {
                    // The handler is detached around the change so clearing the header does not
                    // also clear every row.
                    checkSelectAll.CheckedChanged -= onSelectAllCheckedChanged;
                    checkSelectAll.Checked = false;
                    checkSelectAll.CheckedChanged += onSelectAllCheckedChanged;
                }
            }             
        }

        private bool IsTesting;

        /// <summary>
        /// Device callback, where index is a position in the array from Pressures, not a grid row.
        /// </summary>
        private void StaticPressureHandler(BPAStatus status, double waitTime, int index)
        {
            this.status = status;
            // On Wait the wait time is cut toward zero, e.g. 2.9 becomes 2, and the assistant
            // device must be an AssistantDeviceBPA700 or the cast throws.
            if (status == BPAStatus.Wait)
            {
                ((AssistantDeviceBPA700)IAssistantDevice.Instance).SetTestWait((int)waitTime);
            }
            testIndex = index;
            if (status == BPAStatus.Stable)
            {
                // Invoke blocks the caller until the reading is written. Example: with enabledRows
                // {1, 3}, index 1 writes the current pressure into grid row 3.
                dataGridView.Invoke(new MethodInvoker(() =>
                {
                    dataGridView.Rows[enabledRows[testIndex]].Cells["colMeasured"].Value = string.Format("{0:0.00}", MainForm.Instance.Pressure);
                }));                
                this.CalculateError();
                
            }
        }
    }


    partial class TestSettingViewer_YY_9706_230_2_30_201_12_1_106
    {
        /// <summary>
        /// Built in onLoad rather than in the designer code, so it stays null until the Load event
        /// has run.
        /// </summary>
        private System.Windows.Forms.CheckBox checkSelectAll;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private MyDataGridView dataGridView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelTimeUnit;
        private System.Windows.Forms.Label labelMeasureTime;
        private SelectableNumericUpDown numMeasureTime;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.Label labelMin;
        private SelectableNumericUpDown numUpper;
        private SelectableNumericUpDown numLower;
        private System.Windows.Forms.Label labelRatedRange;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colEnable;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActual;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeasured;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDisplay;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView = new MyDataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelMax = new System.Windows.Forms.Label();
            this.labelMin = new System.Windows.Forms.Label();
            this.numUpper = new PrivoTo.SelectableNumericUpDown();
            this.numLower = new PrivoTo.SelectableNumericUpDown();
            this.labelRatedRange = new System.Windows.Forms.Label();
            this.labelTimeUnit = new System.Windows.Forms.Label();
            this.labelMeasureTime = new System.Windows.Forms.Label();
            this.numMeasureTime = new PrivoTo.SelectableNumericUpDown();
            this.colEnable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeasured = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDisplay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).BeginInit();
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
            this.colEnable,
            this.colActual,
            this.colMeasured,
            this.colDisplay});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 37);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(546, 183);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.onDisplayCellEndEdit);
            this.dataGridView.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.onDataGridViewCellMouseUp);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.onDataGridViewCellValueChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.labelMax);
            this.panel1.Controls.Add(this.labelMin);
            this.panel1.Controls.Add(this.numUpper);
            this.panel1.Controls.Add(this.numLower);
            this.panel1.Controls.Add(this.labelRatedRange);
            this.panel1.Controls.Add(this.labelTimeUnit);
            this.panel1.Controls.Add(this.labelMeasureTime);
            this.panel1.Controls.Add(this.numMeasureTime);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 37);
            this.panel1.TabIndex = 2;
            // 
            // labelMax
            // 
            this.labelMax.Location = new System.Drawing.Point(167, 2);
            this.labelMax.Margin = new System.Windows.Forms.Padding(0);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(48, 23);
            this.labelMax.TabIndex = 10;
            this.labelMax.Text = "最大值";
            this.labelMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelMin
            // 
            this.labelMin.Location = new System.Drawing.Point(66, 2);
            this.labelMin.Margin = new System.Windows.Forms.Padding(0);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(47, 23);
            this.labelMin.TabIndex = 11;
            this.labelMin.Text = "最小值";
            this.labelMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numUpper
            // 
            this.numUpper.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numUpper.Location = new System.Drawing.Point(215, 2);
            this.numUpper.Margin = new System.Windows.Forms.Padding(0);
            this.numUpper.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numUpper.Name = "numUpper";
            this.numUpper.Size = new System.Drawing.Size(45, 23);
            this.numUpper.TabIndex = 8;
            // 
            // numLower
            // 
            this.numLower.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numLower.Location = new System.Drawing.Point(113, 2);
            this.numLower.Margin = new System.Windows.Forms.Padding(0);
            this.numLower.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numLower.Name = "numLower";
            this.numLower.Size = new System.Drawing.Size(45, 23);
            this.numLower.TabIndex = 9;
            this.numLower.ValueChanged += new System.EventHandler(this.onRatedValueChanged);
            // 
            // labelRatedRange
            // 
            this.labelRatedRange.Location = new System.Drawing.Point(2, 2);
            this.labelRatedRange.Name = "labelRatedRange";
            this.labelRatedRange.Size = new System.Drawing.Size(64, 23);
            this.labelRatedRange.TabIndex = 7;
            this.labelRatedRange.Text = "额定范围:";
            this.labelRatedRange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTimeUnit
            // 
            this.labelTimeUnit.Location = new System.Drawing.Point(391, 2);
            this.labelTimeUnit.Margin = new System.Windows.Forms.Padding(0);
            this.labelTimeUnit.Name = "labelTimeUnit";
            this.labelTimeUnit.Size = new System.Drawing.Size(27, 23);
            this.labelTimeUnit.TabIndex = 6;
            this.labelTimeUnit.Text = "秒";
            this.labelTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMeasureTime
            // 
            this.labelMeasureTime.Location = new System.Drawing.Point(283, 2);
            this.labelMeasureTime.Margin = new System.Windows.Forms.Padding(0);
            this.labelMeasureTime.Name = "labelMeasureTime";
            this.labelMeasureTime.Size = new System.Drawing.Size(63, 23);
            this.labelMeasureTime.TabIndex = 5;
            this.labelMeasureTime.Text = "量测时间";
            this.labelMeasureTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numMeasureTime
            // 
            this.numMeasureTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numMeasureTime.Location = new System.Drawing.Point(346, 2);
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
            // colEnable
            // 
            this.colEnable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colEnable.FillWeight = 4F;
            this.colEnable.HeaderText = "";
            this.colEnable.MinimumWidth = 8;
            this.colEnable.Name = "colEnable";
            this.colEnable.Width = 20;
            // 
            // colActual
            // 
            this.colActual.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colActual.FillWeight = 33F;
            this.colActual.HeaderText = "实际压力";
            this.colActual.MinimumWidth = 8;
            this.colActual.Name = "colActual";
            // 
            // colMeasured
            // 
            this.colMeasured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeasured.FillWeight = 33F;
            this.colMeasured.HeaderText = "测量压力";
            this.colMeasured.MinimumWidth = 8;
            this.colMeasured.Name = "colMeasured";
            this.colMeasured.ReadOnly = true;
            // 
            // colDisplay
            // 
            this.colDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDisplay.FillWeight = 34F;
            this.colDisplay.HeaderText = "指示压力";
            this.colDisplay.MinimumWidth = 8;
            this.colDisplay.Name = "colDisplay";
            // 
            // TestSettingViewer_YY_9706_230_2_30_201_12_1_106
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(546, 220);
            this.Name = "TestSettingViewer_YY_9706_230_2_30_201_12_1_106";
            this.Size = new System.Drawing.Size(546, 220);
            this.Load += new System.EventHandler(this.onLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 界面dataGridView初始化
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {
            // Clears the initial selection, then lays the select-all box over the header cell of
            // the check box column.
            dataGridView.ClearSelection();
            checkSelectAll = new CheckBox();
            Rectangle rect = dataGridView.GetCellDisplayRectangle(0, -1, true);
            checkSelectAll.Size = CheckBoxRenderer.GetGlyphSize(this.CreateGraphics(), System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            Point offset = rect.Location;
            // Centres the glyph in the header cell; for example, a 20-pixel-wide header and a
            // 13-pixel glyph give a 3-pixel left offset.
            offset.Offset((rect.Width - checkSelectAll.Size.Width) / 2, (rect.Height - checkSelectAll.Size.Height) / 2);
            checkSelectAll.Location = offset;
            checkSelectAll.CheckedChanged += new EventHandler(onSelectAllCheckedChanged);
            // Added as a child of the grid so it is drawn over the header.
            dataGridView.Controls.Add(checkSelectAll);
        }

        /// <summary>
        /// dataGridView编辑事件
        /// </summary>
        private void onSelectAllCheckedChanged(object sender, EventArgs e)
        {
            // Detached while rows are set because after row 0 is checked the rest are still
            // unchecked, so UpdateCheckSelectAllCheckedState would clear the header box and the
            // loop would go on writing false.
            dataGridView.CellValueChanged -= onDataGridViewCellValueChanged;
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView[0, i].Value = checkSelectAll.Checked;
            }
            // Commits any check box still in edit so its shown state matches the new value.
            dataGridView.EndEdit();
            dataGridView.CellValueChanged += onDataGridViewCellValueChanged;
        }
        //试验压力改变时触发
        private void onDisplayCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Column 1 is colActual. An emptied cell becomes 0, non-numeric text is left alone,
            // and 0 is kept as a zero row. Other values are clamped to 20..400, e.g. 10 becomes 20
            // and 450 becomes 400.
            if (e.ColumnIndex == 1)
            {
                if (dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                {
                    dataGridView.Rows[e.RowIndex].Cells[1].Value = 0;
                    return;
                }
                double temp;
                if (!double.TryParse(dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out temp))
                {
                    return;
                }
                if (temp == 0)
                {
                    return;
                }
                if (temp > 400 || temp < rangeMin)
                {
                    dataGridView.Rows[e.RowIndex].Cells[1].Value = Math.Min(Math.Max(temp, rangeMin), 400);
                }
            }
            // Column 3 is colDisplay, the indicated pressure.
            if (e.ColumnIndex == 3)
            {
                CalculateError();
            }
        }

        //单元格发生变化更新是否需要选择全部
        private void onDataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                UpdateCheckSelectAllCheckedState();
                return;
            }                        
        }

        //checkbox编辑的情况
        private void onDataGridViewCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                // A check box click is committed only when the cell leaves edit mode, so ending
                // the edit here fires CellValueChanged and updates the header box at once.
                dataGridView.EndEdit();
            }
        }

        //试验压力、指示压力输入验证
        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {            
            // Column 2 is read-only and empty text is accepted; check box values in column 0
            // arrive as True or False and pass through.
            if (e.ColumnIndex == 2)
            {
                return;
            }
            if (e.FormattedValue.ToString() == "")
            {
                return;
            }
            if ((e.ColumnIndex == 3))
            {
                double tempDisplay;
                if (!double.TryParse(e.FormattedValue.ToString(), out tempDisplay))
                {
                    // Cancelling keeps the user in the cell until the text parses as a number.
                    e.Cancel = true;
                    return;
                }
            }
            if (e.ColumnIndex == 1)
            {
                double temp;
                if (!double.TryParse(e.FormattedValue.ToString(), out temp))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void onRatedValueChanged(object sender, EventArgs e)
        {
            // The designer wires this to numLower.ValueChanged.
            int upper = Convert.ToInt32(numUpper.Value);
            int lower = Convert.ToInt32(numLower.Value);

            // Swaps the two when lower exceeds upper. With upper 100, setting lower to 150 ends
            // with lower 100 and upper 150, because the nested ValueChanged from setting numLower
            // sees 100 and 100 and changes nothing.
            if (lower > upper)
            {
                numLower.Value = upper;
                numUpper.Value = lower;
            }
            else if (upper < lower)
            {
                numLower.Value = upper;
                numUpper.Value = lower;
            }
        }        
    }    
}
