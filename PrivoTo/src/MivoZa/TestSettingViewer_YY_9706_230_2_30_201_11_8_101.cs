/*
 * Shows a two-row grid of deflation-time checks, one row labelled neonatal mode and one any other
 * mode, with systolic and diastolic envelope offset inputs above it. IndicateTest records the
 * selected row in runningIndex. When the blood pressure callback reports Finish, the deflation
 * time goes into that row's measured cell, and CalculateError rejudges every filled row against
 * passUpperLimit. SaveTestResult writes headers, offsets and rows to XML through the controller,
 * and LoadTestResult reads them back and recalculates. Calls from other threads are queued to the
 * UI thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PelbeNor;
using PrivoTo;

namespace MivoZa
{
    /// <summary>
    /// The selected grid row stands for the chosen mode, so IsAdult, Systolic, Diastolic and
    /// PulseVolume all read it, and rows must keep their positions for those lookups to hold.
    /// </summary>
    public class TestSettingViewer_YY_9706_230_2_30_201_11_8_101 : UserControl, ITestSettingViewer
    {
        #region 回调

        /// <summary>
        /// Set once in the constructor to a lambda forwarding to BPTestHandler, so every read of
        /// BloodPressureCallback returns the same delegate instance.
        /// </summary>
        private BPTestCallback bloodPressureCb;

        /// <summary>
        /// 血压测试结果回调 - 获取实际测试结果
        /// </summary>
        public BPTestCallback BloodPressureCallback
        {
            get
            {
                // Callers may invoke this from any thread, because BPTestHandler moves itself onto
                // the UI thread.
                return bloodPressureCb;
            }
        }

        #endregion

        #region 测试设置

        /// <summary>
        /// 通过测量结果上限 - 相关条款请浏览配套源码类中的介绍
        /// </summary>
        private static int passUpperLimit = 30;

        /// <summary>
        /// 清除结果
        /// </summary>
        public void ClearResult()
        {
            // 显示测量值和判断
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colMeasured"].Value = "";
            // Only the current row is cleared; its indicator, expected text and the verdict colour
            // set by CalculateError stay as they were.
            dataGridView.Rows[dataGridView.CurrentRow.Index].Cells["colError"].Value = "";
        }

        /// <summary>
        /// 清除全部结果
        /// </summary>
        public void ClearAll()
        {
            // Blanks measured and verdict cells in every row, including rows rebuilt by
            // LoadTestResult, so a later CalculateError leaves them without a verdict.
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colMeasured"].Value = "";
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }
        }

        public bool IsAdult
        {
            get
            {
                // True only when the current row index equals UtilConfig.AssistantAdult; any other
                // current row reads as false.
                if (dataGridView.CurrentRow.Index == UtilConfig.AssistantAdult)
                    return true;
                return false;
            }
            set
            {
                if (value)
                {                
                    // Setting CurrentCell moves the grid's current row, which the getter and the
                    // Systolic, Diastolic and PulseVolume lookups read back.
                    dataGridView.CurrentCell = dataGridView.Rows[UtilConfig.AssistantAdult].Cells[0];
                }
                else {
                    dataGridView.CurrentCell = dataGridView.Rows[UtilConfig.AssistantNenotal].Cells[0];
                }
            }
        }
        public int Systolic { 
            get {
                // Uses the same index constant as the selected row to pick from the static table,
                // which holds 70 and 120.
                if (IsAdult == false)
                    return systolic[UtilConfig.AssistantNenotal];
                return systolic[UtilConfig.AssistantAdult];
            }
        }
        public int Diastolic
        {
            get
            {
                // Same lookup as Systolic, on the diastolic table holding 40 and 80.
                if (IsAdult == false)
                    return diastolic[UtilConfig.AssistantNenotal];
                return diastolic[UtilConfig.AssistantAdult];
            }
        }

        public int EnvelopeSys
        {
            get
            {
                // Convert.ToInt32 on a decimal rounds to the nearest integer with ties to even, so
                // 2.5 gives 2 and 3.5 gives 4.
                return Convert.ToInt32(numEnvelopSystolic.Value);
            }
            set
            {
                numEnvelopSystolic.Value = Convert.ToInt32(value);
            }
        }
        public int EnvelopeDia
        {
            get
            {
                // Same conversion as EnvelopeSys, on the diastolic offset control.
                return Convert.ToInt32(numEnvelopDiastolic.Value);
            }
            set
            {
                numEnvelopDiastolic.Value = Convert.ToInt32(value);
            }
        }
        public double PulseVolume
        {
            get
            {
                // Amplitude table holds 0.6 and 1.1, indexed by the selected mode like Systolic.
                if (IsAdult == false)
                    return pulseVol[UtilConfig.AssistantNenotal];
                return pulseVol[UtilConfig.AssistantAdult];
            }
        }

        public void IndicateTest(bool running)
        {
            // Stopping clears the marker on rows 0 and 1 but leaves runningIndex unchanged, so a
            // later Finish callback still writes to the last run's row.
            if (!running) {
                dataGridView.Rows[0].Cells["colIndicate"].Value = "";
                dataGridView.Rows[1].Cells["colIndicate"].Value = "";
                return;
            }
            // Starting marks only the selected row; a "*" left on the other row by an earlier
            // start stays until IndicateTest(false).
            int index = IsAdult == true ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
            // BPTestHandler writes the result to this row, so IndicateTest(true) must run before
            // the test finishes; otherwise the field keeps its last value, or 0 before any run.
            runningIndex = index;
            dataGridView.Rows[index].Cells["colIndicate"].Value = "*";
        }

        /// <summary>
        /// Matches EnableModify's signature so the method can queue itself through BeginInvoke.
        /// </summary>
        private delegate void UpdateUIEnable(bool enable);
        
        public void EnableModify(bool enable)
        {
            // From a worker thread the call is queued and returns at once, so the controls may
            // still have their old Enabled state when the caller continues.
            if (this.InvokeRequired)
            {
                /// 多线程控制，该段代码和TestController.cs中测试完成的代码是对应的
                this.BeginInvoke(new UpdateUIEnable(EnableModify), enable);
                return;
            }
            // Only the two offset inputs and their labels are toggled; the grid is not touched.
            numEnvelopSystolic.Enabled = enable;
            numEnvelopDiastolic.Enabled = enable;
            label1.Enabled = enable;
            label2.Enabled = enable;
        }

        #endregion

        #region 保存测试结果/载入测试结果

        /// <summary>
        /// 保存测试结果 - 该测试结果是经过检验的合格设备所留下的测试数据
        ///               该测试结果将作为下次进行测试的参考
        /// </summary>
        /// <param name="controller">测试控制器</param>
        /// <param name="xmlDoc">Xml文档</param>
        /// <param name="xmlRoot">Xml根节点</param>
        /// <param name="playZoneSave">是否演示区保存 1.true -> 如果控制器控制演示区则保存测试结果 2.false -> xml包中是否有测试结果</param>
        /// <returns>保存成功返回true，否则返回false</returns>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            // 获取TestResult节点
            XmlElement testResultNode = controller.CreateTestResultNode(xmlDoc);
            // 创建测试结果节点
            XmlElement testResult = xmlDoc.CreateElement("TestResult");
            // TestResult hangs under the controller's node here, but that node joins xmlRoot only
            // at the last step.
            testResultNode.AppendChild(testResult);
            // 创建列节点
            XmlElement columns = xmlDoc.CreateElement("Columns");
            // Starting at 1 leaves out the indicator column, so four headers are written: name
            // (empty text), expected, measured and verdict.
            for (int j = 1; j < dataGridView.ColumnCount; j++)
            {
                // 创建列名节点
                XmlElement columnName = xmlDoc.CreateElement("Column");
                columnName.SetAttribute("name", dataGridView.Columns[j].HeaderText);
                columns.AppendChild(columnName);
            }
            testResult.AppendChild(columns);

            // 创建设置节点
            Dictionary<string, string> settings = new Dictionary<string, string>()
            {
                { "EnvSys", numEnvelopSystolic.Value.ToString() },
                { "EnvDias", numEnvelopDiastolic.Value.ToString() }
            };
            // Offsets are stored as decimal text under EnvSys and EnvDias, the names
            // LoadTestResult searches for under Settings/Setting.
            XmlElement settingNode = controller.CreateSettingsNode(xmlDoc, settings);
            testResult.AppendChild(settingNode);

            // 创建结果节点
            XmlElement results = xmlDoc.CreateElement("Results");
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                // 创建单一结果节点
                XmlElement result = xmlDoc.CreateElement("Result");
                // Cells are read by position: 1 name, 2 expected text such as "<30", 3 measured
                // time, 4 verdict; an empty measured or verdict cell becomes an empty string.
                result.SetAttribute("name", dataGridView.Rows[i].Cells[1].Value.ToString());
                result.SetAttribute("expected", dataGridView.Rows[i].Cells[2].Value.ToString());
                result.SetAttribute("error", dataGridView.Rows[i].Cells[4].Value == null ? "" : dataGridView.Rows[i].Cells[4].Value.ToString());
                result.InnerText = dataGridView.Rows[i].Cells[3].Value == null ? "" : dataGridView.Rows[i].Cells[3].Value.ToString();
                results.AppendChild(result);
            }
            testResult.AppendChild(results);

            // 保存结果节点
            xmlRoot.AppendChild(testResultNode);
            return true;
        }

        /// <summary>
        /// 读取测试结果 - 将xml包中且符合的测试结果显示出来
        /// </summary>
        /// <param name="controller">测试控制器</param>
        /// <param name="xmlDoc">Xml文档</param>
        /// <param name="xmlRoot">Xml根节点</param>
        /// <returns>如果载入成功返回true，否则返回false</returns>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            // //BpaTestResult/Settings/Setting[@name="Test"]
            XmlNode envSys = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
            // Paths are relative to xmlRoot, so the caller must pass the node that directly
            // contains TestResult.
            if (envSys != null)
            {
                try
                {
                    // Text that fails to parse, or a value the control rejects, is dropped by the
                    // empty catch and the offset keeps its current value.
                    numEnvelopSystolic.Value = decimal.Parse(envSys.InnerText);
                }
                catch (Exception) { }
            }
            XmlNode envDias = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
            if (envDias != null)
            {
                try
                {
                    numEnvelopDiastolic.Value = decimal.Parse(envDias.InnerText);
                }
                catch (Exception) { }
            }
            // //BpaTestResult/Results/Result
            XmlNodeList singleResults = xmlRoot.SelectNodes("./TestResult/Results/Result");
            // Offsets read above stay applied even when no results follow.
            if (singleResults == null || singleResults.Count == 0)
                return true;

            // SelectNodes gives an empty list rather than null when nothing matches, so an empty
            // list also leaves the grid as it was. Rows are rebuilt in file
            // order, and that order decides which row is neonatal and which is the other mode.
            dataGridView.Rows.Clear();

            // 创建结果集
            foreach (XmlElement singeResult in singleResults)
            {
                try
                {
                    // The leading null fills the indicator column; the verdict column is left for
                    // CalculateError.
                    dataGridView.Rows.Add(
                         null,
                         singeResult.GetAttribute("name"), singeResult.GetAttribute("expected"), singeResult.InnerText
                    );
                }
                catch (Exception) {
                    // If adding with the measured text throws, the row is added again without it,
                    // so name and expected value still appear with no measurement.
                    dataGridView.Rows.Add(null,singeResult.GetAttribute("name"), singeResult.GetAttribute("expected"));
                }
            }
            // 计算测试结果
            CalculateError();

            return true;
        }

        #endregion

        #region 构造
        public TestSettingViewer_YY_9706_230_2_30_201_11_8_101()
        {
            InitializeComponent();

            bloodPressureCb = (status, peakPressure, inflatableTime, deflationTime, totalTime) =>
            {
                BPTestHandler(status, peakPressure, inflatableTime, deflationTime, totalTime);
            };
            
            // Sorting is off because rows are labelled by position, and IsAdult, IndicateTest and
            // runningIndex address them by index.
            foreach (DataGridViewColumn c in dataGridView.Columns) {
                c.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // Both inputs take their range from element 0 of the default envelope limits,
            // replacing the range set in InitializeComponent, which must therefore run first.
            numEnvelopSystolic.Maximum = (decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopSystolic.Minimum = (decimal)ParametersDefault.EnvelopeMin[0];
            numEnvelopDiastolic.Maximum = (decimal)ParametersDefault.EnvelopeMax[0];
            numEnvelopDiastolic.Minimum = (decimal)ParametersDefault.EnvelopeMin[0];

            // AllowUserToAddRows is off, so these two rows are the only ones until LoadTestResult
            // rebuilds the grid.
            dataGridView.Rows.Add();
            dataGridView.Rows.Add();
            dataGridView.Rows[0].Cells["colResultName"].Value = "新生儿模式";
            // The pass rule is shown as text, for example "<30" while passUpperLimit is 30;
            // CalculateError uses the field, not this text.
            dataGridView.Rows[0].Cells["colActual"].Value = "<"+passUpperLimit.ToString();
            dataGridView.Rows[1].Cells["colResultName"].Value = "其他任意模式";
            dataGridView.Rows[1].Cells["colActual"].Value = "<" + passUpperLimit.ToString();
        }

        #endregion

        #region 内部实现
        /// <summary>
        /// 成人和新生儿的脉形波振幅
        /// </summary>
        private static double[] pulseVol = new double[]{
            0.6, 1.1 };
        /// <summary>
        /// 成人和新生儿的脉形波收缩压
        /// </summary>
        private static int[] systolic = new int[]{
            70, 120 };
        /// <summary>
        /// 成人和新生儿的脉形波舒张压
        /// </summary>
        private static int[] diastolic = new int[]{
            40, 80 };

        /// <summary>
        /// Row index of the current run, set by IndicateTest(true) and read by BPTestHandler.
        /// </summary>
        int runningIndex;

        /// <summary>
        /// 计算测试结果的误差
        /// </summary>
        private void CalculateError()
        {
            // 根据测试结果填写误差
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                // Rows without a measurement keep whatever verdict they had; only filled rows are
                // rejudged.
                if (dataGridView.Rows[i].Cells["colMeasured"].Value != null &&
                    dataGridView.Rows[i].Cells["colMeasured"].Value != "")
                {
                    double result = Convert.ToDouble(dataGridView.Rows[i].Cells["colMeasured"].Value);
                    // Pass needs a value strictly below the limit: 29.9 gives Pass, while 30 or
                    // 30.5 gives Fail in red.
                    bool success = result < passUpperLimit ? true : false;
                    dataGridView.Rows[i].Cells["colError"].Value = success ? "Pass" : "Fail";
                    if (success == false)
                    {
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Red;
                    }
                    else
                    {
                        // Resetting the colour keeps a row that failed before and passes now from
                        // staying red.
                        dataGridView.Rows[i].Cells["colError"].Style.ForeColor = SystemColors.ControlText;
                    }
                }
            }
        }

        /// <summary>
        /// 尝试转换
        /// </summary>
        /// <param name="obj">使用ToString()进行转换</param>
        /// <param name="value">转换成功返回的值</param>
        /// <returns>转换成功返回true，否则返回false</returns>
        private bool DoubleParse(object obj, out double value)
        {
            // value is 0.0 whenever the method returns false, including for null input.
            value = 0.0;
            if (obj != null && double.TryParse(obj.ToString(), out value))
                return true;
            return false;
        }

        /// <summary>
        /// 血压测试回调处理
        /// </summary>
        /// <param name="status">测试状态</param>
        /// <param name="peakPressure">最高血压值</param>
        /// <param name="inflatableTime">充气耗时</param>
        /// <param name="deflationTime">放气耗时</param>
        /// <param name="totalTime">总耗时</param>
        private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {           
            // The same arguments are queued with BeginInvoke, so the caller does not wait for the
            // grid update.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new BPTestCallback(BPTestHandler), status, peakPressure, inflatableTime, deflationTime, totalTime);
                return;
            }
            // Other statuses are ignored; on Finish the shown value is the deflation time, not
            // peak pressure or total time.
            if (status == BPAStatus.Finish)
            {
                // 显示测量值和判断
                dataGridView.Rows[runningIndex].Cells["colMeasured"].Value = deflationTime;

                // 计算测试结果
                CalculateError();
            }
        }

        /// <summary>
        /// 加载时取消数据表格选中
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {
            // Removes the highlight the grid applies to a row when first shown.
            dataGridView.ClearSelection();
        }



        /// <summary>
        /// 输入数据验证
        /// </summary>
        private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Column 2 returns at once, and every column other than 3 passes without a check.
            if (e.ColumnIndex == 2)
                return;
            if (e.ColumnIndex == 3)
            {
                // An empty entry is accepted, so a measurement can be cleared.
                if (e.FormattedValue.ToString() == "")
                    return;

                double value;
                if (!double.TryParse(e.FormattedValue.ToString(), out value))
                {
                    // Cancelling keeps focus in the cell until the text parses as a double.
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 释放构造组件
        /// </summary>
        /// <param name="disposing">如果是托管资源则为true，否则为false</param>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose runs either way, so the control itself is always torn down.
            base.Dispose(disposing);
        }

        /// <summary>
        /// 构造组件
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeasured = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numEnvelopDiastolic = new PrivoTo.SelectableNumericUpDown();
            this.numEnvelopSystolic = new PrivoTo.SelectableNumericUpDown();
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
            this.dataGridView.Location = new System.Drawing.Point(0, 37);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(468, 93);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            // 
            // colIndicate
            // 
            this.colIndicate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colIndicate.FillWeight = 6F;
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
            this.colResultName.MinimumWidth = 8;
            this.colResultName.Name = "colResultName";
            // 
            // colActual
            // 
            this.colActual.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colActual.FillWeight = 25F;
            this.colActual.HeaderText = "放气时间（秒）";
            this.colActual.MinimumWidth = 8;
            this.colActual.Name = "colActual";
            this.colActual.ReadOnly = true;
            // 
            // colMeasured
            // 
            this.colMeasured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeasured.FillWeight = 25F;
            this.colMeasured.HeaderText = "测量时间（秒）";
            this.colMeasured.MinimumWidth = 8;
            this.colMeasured.Name = "colMeasured";
            this.colMeasured.ReadOnly = true;
            // 
            // colError
            // 
            this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colError.FillWeight = 25F;
            this.colError.HeaderText = "判断";
            this.colError.MinimumWidth = 8;
            this.colError.Name = "colError";
            this.colError.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.numEnvelopDiastolic);
            this.panel1.Controls.Add(this.numEnvelopSystolic);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(468, 37);
            this.panel1.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "收缩压偏移";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(135, 0);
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
            this.numEnvelopDiastolic.Location = new System.Drawing.Point(216, 0);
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
            this.numEnvelopDiastolic.Size = new System.Drawing.Size(45, 31);
            this.numEnvelopDiastolic.TabIndex = 1;
            // 
            // numEnvelopSystolic
            // 
            this.numEnvelopSystolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEnvelopSystolic.Location = new System.Drawing.Point(79, 0);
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
            this.numEnvelopSystolic.Size = new System.Drawing.Size(45, 31);
            this.numEnvelopSystolic.TabIndex = 1;
            // 
            // TestSettingViewer_YY_9706_230_2_30_201_11_8_101
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(468, 130);
            this.Name = "TestSettingViewer_YY_9706_230_2_30_201_11_8_101";
            this.Size = new System.Drawing.Size(468, 130);
            this.Load += new System.EventHandler(this.onLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 数据表格
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView;

        /// <summary>
        /// 组件
        /// </summary>
        private IContainer components;

        /// <summary>
        /// 数据表格列 - 测试名称
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colResultName;

        /// <summary>
        /// 数据表格列 - 数据
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colActual;

        /// <summary>
        /// 数据表格列 - 误差值
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colError;

        /// <summary>
        /// 数据表格列 - 测试值
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeasured;

        /// <summary>
        /// 放气包络收缩压偏移量
        /// </summary>
        private SelectableNumericUpDown numEnvelopSystolic;

        /// <summary>
        /// 步进包络舒张压偏移量
        /// </summary>
        private SelectableNumericUpDown numEnvelopDiastolic;

        /// <summary>
        /// 面板
        /// </summary>
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// 脉形波收缩压标签
        /// </summary>
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// 脉形尾舒张压标签
        /// </summary>
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// 数据表格列 - 指示器
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;

        #endregion
    }
}
