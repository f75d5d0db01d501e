/*
 * A WinForms control that holds a grid of static-pressure checkpoints, one row each, with columns
 * for enable, actual, measured and indicated pressure, plus rated min/max and measure-time inputs.
 * A caller reads Pressures to get the enabled non-zero set points, which also records the grid
 * rows behind them in enabledRows and zeroRows. Then StartTest fills the zero rows with the live
 * pressure, and StaticPressureCallback writes the live pressure into each row as a step reports
 * Stable. SaveTestResult and LoadTestResult move the settings and the whole grid to and from XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using PelbeNor;
using PrivoTo;
using System.Xml;

namespace MivoZa
{
    public class TestSettingViewer_IEC_80601_2_30_201_12_1_106 : UserControl, ITestSettingViewer
    {
        /// <summary>
        /// One grid row is created per entry, in this order. ClearAll restores row i to entry i by
        /// position.
        /// </summary>
        private static int[] defaultPressure = new int[] {20, 40, 60, 110, 130, 230, 250};
        private static int rangeMax = 230;
        private static int rangeMin = 20;

        /// <summary>
        /// Lets EnableEditCell re-post itself to the UI thread with its bool argument.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);

        #region properties

        /// <summary>
        /// Builds the default rows unchecked, with one row per defaultPressure entry. Sorting is
        /// turned off so that row indices stay fixed; enabledRows, zeroRows and ClearAll all
        /// address rows by index.
        /// </summary>
        public TestSettingViewer_IEC_80601_2_30_201_12_1_106() :
            base()
        {
            InitializeComponent();
            staticPressureExCb = new StaticPressureExCallback(StaticPressureHandler);
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (int pressure in defaultPressure)
            {
                dataGridView.Rows.Add(new object[] { false, pressure});
            }
        }

        #endregion

        #region interface

        /// <summary>
        /// Uses checkSelectAll, which only exists after onLoad, and zeroRows, which is only
        /// assigned by the Pressures getter. So the control must be loaded and Pressures read
        /// before this call.
        /// </summary>
        public void StartTest()
        {
            checkSelectAll.Enabled = false;
            IsTesting = true;
            MeasureZeroRows();
        }

        public void StopTest()
        {
            checkSelectAll.Enabled = true;
            IsTesting = false;
        }

        /// <summary>
        /// Blanks only the rows recorded by the last Pressures read, so it relies on that read
        /// having happened.
        /// </summary>
        public void ClearResult()
        {
            foreach (int i in enabledRows)
            {
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colDisplay"].Value = "";
            }
            foreach (int i in zeroRows)
            {
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colDisplay"].Value = "";
            }
        }

        public void EnableAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = true;
            }
        }

        /// <summary>
        /// When called off the UI thread, it re-posts itself with BeginInvoke and returns at once,
        /// so the change is applied later and asynchronously. The grey or white back colour mirrors
        /// whether the enable and actual columns can be edited.
        /// </summary>
        public void EnableEditCell(bool enable)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateUIEnable(EnableEditCell), new object[] { enable });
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

        /// <summary>
        /// Setting CurrentCell to null ends any edit in progress, so a value still being typed is
        /// committed before it is read. Enabled rows below 20 are left out, and only exact zeros
        /// are kept in zeroRows. For example, enabled actual values {0, 15, 40, 60} in rows 0 to 3
        /// give zeroRows=[0], enabledRows=[2,3] and return {40,60}. Index k of the returned array
        /// matches grid row enabledRows[k].
        /// </summary>
        public double[] Pressures
        {
            get
            {
                dataGridView.CurrentCell = null;
                ArrayList pressures = new ArrayList();
                ArrayList index = new ArrayList();
                ArrayList zero = new ArrayList();
                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    if ((bool)dataGridView.Rows[i].Cells["colEnable"].Value)
                    {
                        if (Convert.ToDouble(dataGridView.Rows[i].Cells["colActual"].Value) < 20)
                        {
                            if (Convert.ToDouble(dataGridView.Rows[i].Cells["colActual"].Value) == 0)
                            {
                                zero.Add(i);
                            }
                            continue;
                        }
                        pressures.Add(Convert.ToDouble(dataGridView.Rows[i].Cells["colActual"].Value));
                        index.Add(i);
                    }
                }
                zeroRows = (int[])zero.ToArray(typeof(int));
                enabledRows = (int[])index.ToArray(typeof(int));
                // When only zero rows are enabled, there is no pressure sequence to run, so those
                // rows get the live reading here and the getter returns null.
                if (pressures.Count == 0 && zero.Count != 0)
                {
                    MeasureZeroRows();
                }
                if (pressures.Count == 0)
                {
                    return null;
                }
                return (double[])pressures.ToArray(typeof(double));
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
                // Convert.ToInt32 throws on text that is not a whole number. NumericUpDown also
                // rejects values outside 1..999.
                numMeasureTime.Value = Convert.ToInt32(value);
            }
        }

        public StaticPressureExCallback StaticPressureCallback
        {
            get
            {
                return staticPressureExCb;
            }
        }

        /// <summary>
        /// Header names start at column 1, which skips the checkbox column with its empty header.
        /// Each Result stores the enable flag, the actual pressure as name, the measured pressure
        /// as expected, and the indicated pressure as inner text. Measured and indicated become ""
        /// when empty.
        /// </summary>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            XmlElement xmlTestResult = controller.CreateTestResultNode(xmlDoc);
            XmlElement xmlResult = xmlDoc.CreateElement("TestResult");
            xmlTestResult.AppendChild(xmlResult);

            XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
            for (int i = 1; i < dataGridView.ColumnCount; i++)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("Column");
                xmlColumn.SetAttribute("name", dataGridView.Columns[i].HeaderText);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlResult.AppendChild(xmlColumns);

            Dictionary<string, string> settings = new Dictionary<string, string>();
            settings["min"] = numLower.Value.ToString();
            settings["max"] = numUpper.Value.ToString();
            settings["measuretime"] = numMeasureTime.Value.ToString();
            xmlResult.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));

            XmlElement xmlResults = xmlDoc.CreateElement("Results");
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                XmlElement xmlItem = xmlDoc.CreateElement("Result");
                xmlItem.SetAttribute("enable", dataGridView.Rows[i].Cells[0].Value.ToString());
                xmlItem.SetAttribute("name", dataGridView.Rows[i].Cells[1].Value.ToString());
                xmlItem.SetAttribute("expected", dataGridView.Rows[i].Cells[2].Value == null ? "" :
                    dataGridView.Rows[i].Cells[2].Value.ToString());
                xmlItem.InnerText = dataGridView.Rows[i].Cells[3].Value == null ? "" :
                    dataGridView.Rows[i].Cells[3].Value.ToString();
                xmlResults.AppendChild(xmlItem);
            }
            xmlResult.AppendChild(xmlResults);

            xmlRoot.AppendChild(xmlTestResult);
            return true;
        }

        /// <summary>
        /// Paths are relative to xmlRoot, so xmlRoot must be the element that directly holds
        /// TestResult. A setting that is missing, cannot be parsed, or is out of range for its
        /// NumericUpDown is skipped, and the current value stays.
        /// </summary>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlNode xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"min\"]");
            if (xmlNode != null)
            {
                try
                {
                    numLower.Value = decimal.Parse(xmlNode.InnerText);
                }
                catch (Exception)
                {

                }
            }
            xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"max\"]");
            if (xmlNode != null)
            {
                try
                {
                    numUpper.Value = decimal.Parse(xmlNode.InnerText);
                }
                catch (Exception)
                {

                }
            }
            xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"measuretime\"]");
            if (xmlNode != null)
            {
                try
                {
                    numMeasureTime.Value = decimal.Parse(xmlNode.InnerText);
                }
                catch (Exception)
                {

                }
            }
            XmlNodeList xmlItems = xmlRoot.SelectNodes("./TestResult/Results/Result");
            if (xmlItems == null)
            {
                return true;
            }
            // The saved rows replace the grid completely. An empty Results list leaves it with no
            // rows.
            dataGridView.Rows.Clear();
            foreach (XmlElement xmlItem in xmlItems)
            {
                dataGridView.Rows.Add(new object[] {
                    bool.Parse(xmlItem.GetAttribute("enable")),
                    double.Parse(xmlItem.GetAttribute("name")),
                    xmlItem.GetAttribute("expected"),
                    xmlItem.InnerText
                });
            }
            CalculateError();
            return true;
        }

        /// <summary>
        /// Row i gets defaultPressure[i], so the row count must not exceed that array's length.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colActual"].Value = defaultPressure[i];
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colDisplay"].Value = "";
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Posts itself asynchronously when called off the UI thread. Each zero row gets the
        /// current pressure to two decimals, for example 0.034 becomes "0.03".
        /// </summary>
        private void MeasureZeroRows()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(MeasureZeroRows));
                return;
            }
            foreach (int i in zeroRows)
            {
                dataGridView.Rows[i].Cells["colMeasured"].Value =
                    String.Format("{0:0.00}", MainForm.Instance.Pressure);
            }
        }

        /// <summary>
        /// Re-posts itself to the UI thread. Rows are only read when both the indicated and the
        /// measured cells hold non-empty text.
        /// </summary>
        private void CalculateError()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(CalculateError));
                return;
            }
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                object measured = dataGridView.Rows[i].Cells["colDisplay"].Value;
                object standard = dataGridView.Rows[i].Cells["colMeasured"].Value;
                if (measured != null && !measured.ToString().Equals("") && standard != null &&
                    !standard.ToString().Equals(""))
                {
                    double measuredValue = Convert.ToDouble(measured);
                    double standardValue = Convert.ToDouble(standard);
                }
            }
        }
        #endregion

        #region control events

        /// <summary>
        /// Only ever clears the header box, and never sets it. The handler is detached during the
        /// change because otherwise onSelectAllCheckedChanged would push false into every row.
        /// </summary>
        private void UpdateCheckSelectAllCheckedState()
        {
            if (checkSelectAll == null)
            {
                return;
            }
            if (checkSelectAll.Checked)
            {
                bool flag = true;
                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    if (!((bool)dataGridView[0, i].Value))
                    {
                        flag = false;
                        break;
                    }
                }
                if (!flag)
                {
                    checkSelectAll.CheckedChanged -= new EventHandler(onSelectAllCheckedChanged);
                    checkSelectAll.Checked = false;
                    checkSelectAll.CheckedChanged += new EventHandler(onSelectAllCheckedChanged);
                }
            }
        }

        /// <summary>
        /// The index is a position in the last Pressures array, and enabledRows maps it back to a
        /// grid row. Invoke blocks this thread until the cell is written. So testIndex cannot
        /// change before the lambda reads it, and CalculateError sees the new value.
        /// </summary>
        private void StaticPressureHandler(BPAStatus status, double waitTime, int index)
        {
            this.status = status;
            if (status == BPAStatus.Wait)
            {
                ((AssistantDeviceBPA700)IAssistantDevice.Instance).SetTestWait((int)waitTime);
            }
            testIndex = index;
            if (status == BPAStatus.Stable)
            {
                dataGridView.Invoke(new MethodInvoker(() => {
                    dataGridView.Rows[this.enabledRows[testIndex]].Cells["colMeasured"].Value =
                        String.Format("{0:0.00}", MainForm.Instance.Pressure);
                }));
                CalculateError();
            }
        }

        /// <summary>
        /// The header checkbox is built here, not in the designer code, and placed at the centre of
        /// column 0's header cell, which is row -1. For example, a 20-pixel-wide header with a
        /// 13-pixel glyph gives an x offset of (20-13)/2 = 3.
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
            checkSelectAll = new CheckBox();
            Rectangle rect = dataGridView.GetCellDisplayRectangle(0, -1, true);
            checkSelectAll.Size = CheckBoxRenderer.GetGlyphSize(this.CreateGraphics(), CheckBoxState.UncheckedNormal);
            Point point = rect.Location;
            point.Offset((rect.Width - checkSelectAll.Size.Width)/2, (rect.Height - checkSelectAll.Size.Height)/2);
            checkSelectAll.Location = point;
            checkSelectAll.CheckedChanged += new EventHandler(onSelectAllCheckedChanged);
            dataGridView.Controls.Add(checkSelectAll);
        }

        /// <summary>
        /// CellValueChanged is detached while rows are set. Otherwise the first row change while
        /// ticking would find unticked rows and clear the header box in the middle of the loop.
        /// </summary>
        private void onSelectAllCheckedChanged(object sender, EventArgs e)
        {
            dataGridView.CellValueChanged -= new DataGridViewCellEventHandler(onDataGridViewCellValueChanged);
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView[0, i].Value = checkSelectAll.Checked;
            }
            dataGridView.EndEdit();
            dataGridView.CellValueChanged += new DataGridViewCellEventHandler(onDataGridViewCellValueChanged);
        }

        /// <summary>
        /// Actual pressure (column 1): an empty cell becomes 0, and 0 is kept as a zero-pressure
        /// row. Any other number is clamped to 20..400, so 450 becomes 400 and 5 becomes 20. Text
        /// that cannot be parsed is left as it is.
        /// </summary>
        private void onDisplayCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                if (dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                {
                    dataGridView.Rows[e.RowIndex].Cells[1].Value = 0;
                    return;
                }
                double value;
                if (!double.TryParse(dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out value))
                {
                    return;
                }
                if (value == 0)
                {
                    return;
                }
                else if (value > 400 || value < 20)
                {
                    dataGridView.Rows[e.RowIndex].Cells[1].Value = Math.Min(Math.Max(value, 20.0), 400.0);
                }
            }
            if (e.ColumnIndex == 3)
            {
                this.CalculateError();
            }
        }

        private void onDataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                this.UpdateCheckSelectAllCheckedState();
                return;
            }
        }

        /// <summary>
        /// Commits a checkbox click straight away. A checkbox cell otherwise stays in edit mode
        /// until focus leaves it, and CellValueChanged would not fire.
        /// </summary>
        private void onDataGridViewCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                dataGridView.EndEdit();
            }
        }

        /// <summary>
        /// Column 2 is skipped, and empty input is always accepted. In columns 1 and 3, text that
        /// cannot be parsed as a number cancels validation, which keeps the editor open.
        /// </summary>
        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                return;
            }
            if (e.FormattedValue.ToString() == "")
            {
                return;
            }
            double val;
            if (e.ColumnIndex == 3 && !double.TryParse(e.FormattedValue.ToString(), out val))
            {
                e.Cancel = true;
            }
            if (e.ColumnIndex == 1 && !double.TryParse(e.FormattedValue.ToString(), out val))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Swaps the two bounds when the minimum passes the maximum: lower 300 and upper 200 become
        /// lower 200 and upper 300. Setting numLower raises this handler again, but then both
        /// values are 200, so nothing more happens.
        /// </summary>
        private void onRatedValueChanged(object sender, EventArgs e)
        {
            int upper = Convert.ToInt32(numUpper.Value);
            int lower = Convert.ToInt32(numLower.Value);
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
        #endregion

        #region fields

        /// <summary>
        /// Created once in the constructor, so StaticPressureCallback always returns the same
        /// delegate instance.
        /// </summary>
        private StaticPressureExCallback staticPressureExCb;

        private BPAStatus status;

        private int testIndex;

        /// <summary>
        /// Grid row for each element of the last Pressures result, in the same order.
        /// </summary>
        int[] enabledRows;

        /// <summary>
        /// Grid rows that are enabled with an actual pressure of exactly 0.
        /// </summary>
        int[] zeroRows;

        /// <summary>
        /// Null until onLoad runs.
        /// </summary>
        private System.Windows.Forms.CheckBox checkSelectAll;

        private bool IsTesting;
        #endregion

        #region Component

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView = new MivoZa.MyDataGridView();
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
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 37);
            this.panel1.TabIndex = 2;
            // 
            // labelMax
            // 
            this.labelMax.Location = new System.Drawing.Point(170, -4);
            this.labelMax.Margin = new System.Windows.Forms.Padding(0);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(30, 23);
            this.labelMax.TabIndex = 10;
            this.labelMax.Text = "Max";
            this.labelMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelMin
            // 
            this.labelMin.Location = new System.Drawing.Point(84, -4);
            this.labelMin.Margin = new System.Windows.Forms.Padding(0);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(30, 23);
            this.labelMin.TabIndex = 11;
            this.labelMin.Text = "Min";
            this.labelMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numUpper
            // 
            this.numUpper.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.numUpper.Location = new System.Drawing.Point(200, 0);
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
            this.numLower.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.numLower.Location = new System.Drawing.Point(114, 0);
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
            this.labelRatedRange.Location = new System.Drawing.Point(-3, -4);
            this.labelRatedRange.Name = "labelRatedRange";
            this.labelRatedRange.Size = new System.Drawing.Size(84, 23);
            this.labelRatedRange.TabIndex = 7;
            this.labelRatedRange.Text = "Rated  range:";
            this.labelRatedRange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTimeUnit
            // 
            this.labelTimeUnit.Location = new System.Drawing.Point(394, -4);
            this.labelTimeUnit.Margin = new System.Windows.Forms.Padding(0);
            this.labelTimeUnit.Name = "labelTimeUnit";
            this.labelTimeUnit.Size = new System.Drawing.Size(59, 23);
            this.labelTimeUnit.TabIndex = 6;
            this.labelTimeUnit.Text = "second(s)";
            this.labelTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMeasureTime
            // 
            this.labelMeasureTime.Location = new System.Drawing.Point(265, -4);
            this.labelMeasureTime.Margin = new System.Windows.Forms.Padding(0);
            this.labelMeasureTime.Name = "labelMeasureTime";
            this.labelMeasureTime.Size = new System.Drawing.Size(81, 23);
            this.labelMeasureTime.TabIndex = 5;
            this.labelMeasureTime.Text = "Measure Time";
            this.labelMeasureTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numMeasureTime
            // 
            this.numMeasureTime.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.numMeasureTime.Location = new System.Drawing.Point(346, 0);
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
            this.colActual.HeaderText = "Actual pressure";
            this.colActual.MinimumWidth = 8;
            this.colActual.Name = "colActual";
            // 
            // colMeasured
            // 
            this.colMeasured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeasured.FillWeight = 33F;
            this.colMeasured.HeaderText = "Measured pressure";
            this.colMeasured.MinimumWidth = 8;
            this.colMeasured.Name = "colMeasured";
            this.colMeasured.ReadOnly = true;
            // 
            // colDisplay
            // 
            this.colDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDisplay.FillWeight = 34F;
            this.colDisplay.HeaderText = "Indicated pressure";
            this.colDisplay.MinimumWidth = 8;
            this.colDisplay.Name = "colDisplay";
            // 
            // TestSettingViewer_IEC_80601_2_30_201_12_1_106
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.MinimumSize = new System.Drawing.Size(546, 220);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_12_1_106";
            this.Size = new System.Drawing.Size(546, 220);
            this.Load += new System.EventHandler(this.onLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMeasureTime)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Column order 0 enable, 1 actual, 2 measured, 3 indicated is what the numeric cell
        /// indices in the event handlers and SaveTestResult rely on.
        /// </summary>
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
        #endregion
    }
}
