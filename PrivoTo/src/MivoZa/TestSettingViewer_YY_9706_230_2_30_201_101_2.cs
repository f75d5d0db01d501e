/*
 * A WinForms user control that shows a two-row static-pressure test table with targets of 180 and
 * 360 mmHg and judges each row Pass or Fail from a pressure sampled during the test. The host
 * takes the device callback from StaticPressureCallback and calls IndicateTest(true) to fix which
 * row is under test. StartTest and StopTest run a timer that raises TestCompleted if pressure
 * stays more than 3 below target for too long. The measure time and the table round-trip through
 * XML in SaveTestResult and LoadTestResult, and colors are refreshed after loading or editing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;
using PrivoTo;
namespace MivoZa
{
	/// <summary>
	/// 測試
	/// </summary>
	public class TestSettingViewer_YY_9706_230_2_30_201_101_2 : UserControl, ITestSettingViewer
	{
        /// <summary>
        /// Limit in seconds for abortCounter, which gains Period/1000 per low tick; with Period 10
        /// each tick adds 0.01, so the limit is passed after just over 3000 consecutive low ticks.
        /// </summary>
        private const int abortTime = 30;
        private double abortCounter = 0;

        #region 事件
        /// <summary>
        /// Raised by CalculateError once a result is written, and by onAbortDetermination when the
        /// abort limit is passed.
        /// </summary>
        public EventHandler TestCompleted;
        #endregion 事件

		private Multimedia.Timer timer = new Multimedia.Timer();
        private PelbeNor.StaticPressureExCallback staticPressureExCb = null;
        private PelbeNor.BPAStatus status;
        /// <summary>
        /// Index of the row under test, set only by IndicateTest(true); CalculateError and
        /// onAbortDetermination use it to index testPressures and the grid, so it stays 0 until
        /// IndicateTest(true) is called.
        /// </summary>
        private int currentRow;
        /// <summary>
        /// Pressure sampled when the callback reports Stable and compared at Finish; if Finish
        /// comes without a Stable first, the previous sample (initially 0) is judged.
        /// </summary>
        private double measured; 
        /// <summary>
        /// Parallel to the grid rows by index: row 0 (newborn mode) is 180 and row 1 (any other
        /// mode) is 360.
        /// </summary>
        private double[] testPressures = new double[] { 180, 360};

        private delegate void UpdateUIEnable(bool enable);

		public TestSettingViewer_YY_9706_230_2_30_201_101_2()
		{
			InitializeComponent();
            // Kept in a field so StaticPressureCallback hands out the same delegate instance every
            // time.
            staticPressureExCb = new PelbeNor.StaticPressureExCallback(StaticPressureHandler);
            // Sorting is turned off so row order keeps matching testPressures indexes.
            foreach (var item in dataGridView.Columns)
            {
                ((DataGridViewColumn)item).SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // Row order must match testPressures; IsAdult treats row 1 as the adult row.
            dataGridView.Rows.Add("", "新生儿模式", 180);
            dataGridView.Rows.Add("", "其他任意模式", 360);
            timer.Resolution = 100;
            timer.Period = 10;
            timer.Tick += this.onAbortDetermination;
        }
        #region ITestSettingViewer 成員
        /// <summary>
        /// 清除目前列的測試結果
        /// </summary>
        public void ClearResult()
        {
            // Needs a current cell; with none, reading RowIndex throws NullReferenceException.
            dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells["colError"].Value = "";
        }

        /// <summary>
        /// 目前選取列的測試壓力
        /// </summary>
        public double Pressures
        {
            // The value comes from the selected row's index, not from the grid cell, so selecting
            // row 1 returns 360 even if its displayed text differs.
            get { return testPressures[dataGridView.CurrentCell.RowIndex]; }
            
        }

        
        /// <summary>
        /// 是否為成人測試
        /// </summary>
        public bool IsAdult
        {
            get
            {
                if (dataGridView.CurrentRow.Index == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            set
            {
                if (value)
                {
                    // Moving CurrentCell also moves the current row, which Pressures and
                    // IndicateTest read next.
                    dataGridView.CurrentCell = dataGridView.Rows[1].Cells[0];
                }
                else
                {                    
                    dataGridView.CurrentCell = dataGridView.Rows[0].Cells[0];
                }
            }
        }
        
        /// <summary>
        /// 量測時間
        /// </summary>
        public string MeasureTime
        {
            get { return numMeasureTime.Value.ToString(); }
            // Non-numeric text makes Convert.ToInt32 throw; the control's range is 1 to 999.
            set { numMeasureTime.Value = Convert.ToInt32(value); }
        }
        #endregion

        /// <summary>
        /// 清除所有測試結果
        /// </summary>
        public void ClearAll()
        {       
            // Commits any pending edit first so the editing control does not write its value back
            // over the cleared cells.
            dataGridView.EndEdit();
            for(int i = 0; i < dataGridView.RowCount; i++)
            {
                dataGridView.Rows[i].Cells["colError"].Value = "";
            }
        }
        
        /// <summary>
        /// 標示成【*】
        /// </summary>
        /// <param name="running">true = 測試中</param>
        public void IndicateTest(bool running)
        {

            if (!running)
            {
                for(int i = 0; i < dataGridView.Rows.Count; i++)
                { 
                    dataGridView.Rows[i].Cells["colIndicate"].Value = "";
                }
            }
            else
            {
                dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells["colIndicate"].Value = "*";
                // Remembers the marked row for the callback and the abort check while the test
                // runs.
                currentRow = dataGridView.CurrentCell.RowIndex;
            }
        }
        public void StartTest()
        {
            // Resets the low-pressure time so time left over from an earlier run does not count
            // toward the abort.
            abortCounter = 0;
            timer.Start();
        }
        public void StopTest()
        {
            timer.Stop();
        }
        /// <summary>
        /// 設定量測時間是否可編輯
        /// </summary>
        public void EnableEditCell(bool enable)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke is asynchronous, so on a worker thread this returns before the
                // controls change.
                this.BeginInvoke(new UpdateUIEnable(EnableEditCell), enable);
                return;
            }

            numMeasureTime.Enabled = enable;
            labelMeasureTime.Enabled = enable;
            labelTimeUnit.Enabled = enable;
        }
        public PelbeNor.StaticPressureExCallback StaticPressureCallback
        {
            get 
            { 
                return staticPressureExCb; 
            }
        }
        /// <summary>
        /// 儲存測試結果
        /// </summary>
        /// <param name="controller">測試控制器</param>
        /// <param name="xmlDoc">XML檔</param>
        /// <param name="xmlRoot">節點</param>
        /// <param name="playZoneSave">是否儲存波形</param>
        /// <returns>true=儲存成功；false=儲存失敗</returns>
        public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false) 
        {

        	// Builds test node > TestResult > Settings, Columns and Results under xmlRoot; the
        	// method returns true whenever it finishes without an exception.
        	XmlElement xmlTest = controller.CreateTestResultNode(xmlDoc);
			xmlRoot.AppendChild(xmlTest);

			XmlElement xmlResult = xmlDoc.CreateElement("TestResult");
			xmlTest.AppendChild(xmlResult);

			Dictionary<string, string> settings = new Dictionary<string, string>()
			{
				{"MeasureTime", numMeasureTime.Value.ToString()},
			};
			xmlResult.AppendChild(controller.CreateSettingsNode(xmlDoc, settings));
			

			XmlElement xmlColumns = xmlDoc.CreateElement("Columns");
			// Starts at 1 to skip the indicator column.
			for (int i = 1; i < dataGridView.ColumnCount; i++)
			{
				XmlElement xmlColumn = xmlDoc.CreateElement("Column");
				xmlColumn.SetAttribute("name", dataGridView.Columns[i].HeaderText);
				xmlColumns.AppendChild(xmlColumn);
			}
			xmlResult.AppendChild(xmlColumns);

			XmlElement xmlResults = xmlDoc.CreateElement("Results");
			for (int i = 0; i < dataGridView.RowCount; i++)
			{
				XmlElement xmlSingleResult = xmlDoc.CreateElement("Result");
				xmlSingleResult.SetAttribute("name", dataGridView.Rows[i].Cells[1].Value.ToString());
				xmlSingleResult.SetAttribute("expected", dataGridView.Rows[i].Cells[2].Value.ToString());

				// EditedFormattedValue is used so a judgement picked in the combo box but not yet
				// committed is still saved.
				xmlSingleResult.SetAttribute("error", dataGridView.Rows[i].Cells[3].EditedFormattedValue.ToString());
				xmlResults.AppendChild(xmlSingleResult);
			}
			xmlResult.AppendChild(xmlResults);

            return true;
            
        }
        /// <summary>
        /// 讀取測試結果
        /// </summary>
        /// <param name="controller">測試控制器</param>
        /// <param name="xmlDoc">XML檔</param>
        /// <param name="xmlRoot">節點</param>
        /// <returns>true=讀取成功；false=讀取失敗</returns>
        public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
        {
        	// Path is relative to xmlRoot and matches the layout SaveTestResult writes.
        	XmlNode xmlMeasureTime = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"MeasureTime\"]");
			if (xmlMeasureTime != null)
			{
				try
				{
					// A value that will not parse or is out of range is ignored and the current
					// value stays.
					numMeasureTime.Value = decimal.Parse(xmlMeasureTime.InnerText);
				}
				catch(Exception)
				{
					
				}
				
			}


			XmlNodeList xmlResults = xmlRoot.SelectNodes("./TestResult/Results/Result");
			if (xmlResults == null)
			{
				return true;
			}
			
			// Clearing the current cell first ends any edit on it before the rows are removed.
			dataGridView.CurrentCell = null;
			dataGridView.Rows.Clear();

			for (int i = 0; i < xmlResults.Count; i++)
			{
				XmlElement xmlSingleResult = xmlResults[i] as XmlElement;
				try
				{
					// GetAttribute returns an empty string for a missing attribute, so a result
					// without an error attribute loads with an empty judgement.
					dataGridView.Rows.Add("", xmlSingleResult.GetAttribute("name"), xmlSingleResult.GetAttribute("expected"), xmlSingleResult.GetAttribute("error"));
				}
				catch(Exception)
				{
					dataGridView.Rows.Add("", xmlSingleResult.GetAttribute("name"), xmlSingleResult.GetAttribute("expected"));
				}
			}

			// Re-applies red to loaded Fail cells, since the new cells have default styles.
			UpdateResultColor();

            // Expects at least two loaded results; fewer rows make this indexing throw.
            dataGridView.Rows[0].Cells[0].ReadOnly = true;
            dataGridView.Rows[0].Cells[1].ReadOnly = true;
            dataGridView.Rows[1].Cells[0].ReadOnly = true;
            dataGridView.Rows[1].Cells[1].ReadOnly = true;
            return true;
        }

        /// <summary>
        /// Wait passes the wait time, truncated to int, to the assistant device; Stable samples the
        /// main form's pressure; Finish judges the row.
        /// </summary>
        private void StaticPressureHandler(PelbeNor.BPAStatus status, double waitTime, int index)
        {
            this.status = status;

            if (status == PelbeNor.BPAStatus.Wait)
            {
                ((AssistantDeviceBPA700)IAssistantDevice.Instance).SetTestWait((int)waitTime);
            }

            if (status == PelbeNor.BPAStatus.Stable)
            {
                measured = MainForm.Instance.Pressure;
            }

            if (status == PelbeNor.BPAStatus.Finish)
            {
                CalculateError();
            }
        }
        private void CalculateError()
        {
            double expected = testPressures[currentRow];
            // Tolerance is the larger of 3 and 2% of the measured value: measured 362 against 360
            // gives 7.24 and a difference of 2, so Pass; measured 170 against 180 gives 3.4 and a
            // difference of 10, so Fail.
            double range = Math.Max(3, measured * 0.02);
            if (Math.Abs(measured - expected) > range)
            {
                dataGridView.Rows[currentRow].Cells["colError"].Value = "Fail";
                dataGridView.Rows[currentRow].Cells["colError"].Style.ForeColor = Color.Red;
            }
            else
            {
                dataGridView.Rows[currentRow].Cells["colError"].Value = "Pass";
                dataGridView.Rows[currentRow].Cells["colError"].Style.ForeColor = Color.Black;
            }
            if (TestCompleted != null)
            {
                TestCompleted(this, null);
            }
        }
        /// <summary>
		/// 更新顯示結果
		/// </summary>
		private void UpdateResultColor()
		{

			for (int i = 0; i < dataGridView.RowCount; i++)
			{
				// Convert.ToString turns a null value into an empty string, so empty cells get
				// black text.
				if (Convert.ToString(dataGridView.Rows[i].Cells["colError"].Value) == "Fail")
				{
					dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Red;
				}
				else
				{
					dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Black;
				}
			}
			// Forces a repaint so the new colors show at once.
			dataGridView.Invalidate();
		}
		/// <summary>
		/// 控制項加載
		/// </summary>
		private void onLoad(object sender, EventArgs e)
		{
			// Starts with no row highlighted when the control appears.
			dataGridView.ClearSelection();
		}


private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
{
}

private void onCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
{
}
private void onCellEndEdit(object sender, DataGridViewCellEventArgs e)
{
    // Column 3 is colError; edits to other columns do not change colors.
    if (e.ColumnIndex != 3)
    {
        return;            
    }
    UpdateResultColor();            
}
private void onEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
{
    DataGridViewCell dgvCell = dataGridView.CurrentCell;
    DataGridViewComboBoxCell dgvComboBox = dgvCell as DataGridViewComboBoxCell;

    // Only combo box cells, i.e. colError, get the drop-down handler.
    if (dgvComboBox != null)
    {
        ComboBox comboBox = (ComboBox)e.Control;

        comboBox.DropDown += (object s, EventArgs args) =>
        {
            // Turns the text black when the drop-down opens and the cell already holds one of the
            // listed items.
            if (dgvComboBox.Value != null && comboBox.Items.Contains(dgvComboBox.Value.ToString()))
            {
                comboBox.ForeColor = Color.Black;
            }
        };
    }
}
private void onComboBoxDropDown(object sender, EventArgs e)
{
    // Resets the judgement color of the current row to black.
    dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells["colError"].Style.ForeColor = Color.Black;
}

private void onAbortDetermination(object sender, EventArgs e)
{
    // Pressure below target minus 3 counts as low: for the 180 row, 176 adds time, while 177 or
    // more resets the counter to 0.
    if (MainForm.Instance.Pressure < testPressures[currentRow] - 3)
    {
        abortCounter += (double)timer.Period / 1000;
        if (abortCounter > abortTime)
        {
            // The counter is not reset here, so each further low tick raises the event again until
            // StopTest stops the timer.
            TestCompleted(this, null);           
        }
    }
    else
    {
        abortCounter = 0;
    }
}
		/// <summary>
		/// 清理所有正在使用的資源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{                
				// Disposes the designer container when called from Dispose(), before the base
				// control releases its handle.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region 元件設計工具產生的程式碼

		private IContainer components = null;
		private DataGridView dataGridView;
		private Panel panel1;
		private Label labelTimeUnit;
		private Label labelMeasureTime;
		private SelectableNumericUpDown numMeasureTime;
		private DataGridViewTextBoxColumn colIndicate;
		private DataGridViewTextBoxColumn colResultName;
		private DataGridViewTextBoxColumn colActual;
		private DataGridViewComboBoxColumn colError;

		/// <summary>
		/// Sets up the four-column grid (indicator, name, target pressure, Pass/Fail judgement) and
		/// the measure-time box with range 1 to 999 and default 30, and wires the grid and Load
		/// events.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridView = new DataGridView();
			this.panel1 = new Panel();
			this.labelTimeUnit = new Label();
			this.labelMeasureTime = new Label();
			this.numMeasureTime = new SelectableNumericUpDown();
			this.colIndicate = new DataGridViewTextBoxColumn();
			this.colResultName = new DataGridViewTextBoxColumn();
			this.colActual = new DataGridViewTextBoxColumn();
			this.colError = new DataGridViewComboBoxColumn();
			((ISupportInitialize)(this.dataGridView)).BeginInit();
			this.panel1.SuspendLayout();
			((ISupportInitialize)(this.numMeasureTime)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.dataGridView.BorderStyle = BorderStyle.None;
			this.dataGridView.CausesValidation = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
				this.colIndicate,
				this.colResultName,
				this.colActual,
				this.colError});
			this.dataGridView.Dock = DockStyle.Fill;
			this.dataGridView.EditMode = DataGridViewEditMode.EditOnKeystroke;
			this.dataGridView.Location = new Point(0, 30);
			this.dataGridView.MinimumSize = new Size(498, 123);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.RowTemplate.Height = 24;
			this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new Size(498, 123);
			this.dataGridView.TabIndex = 0;
			this.dataGridView.CellEndEdit += new DataGridViewCellEventHandler(this.onCellEndEdit);
			this.dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
			this.dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.onEditingControlShowing);
			// 
			// panel1
			// 
			this.panel1.BackColor = Color.Transparent;
			this.panel1.Controls.Add(this.labelTimeUnit);
			this.panel1.Controls.Add(this.labelMeasureTime);
			this.panel1.Controls.Add(this.numMeasureTime);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.panel1.Location = new Point(0, 0);
			this.panel1.Margin = new Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(498, 30);
			this.panel1.TabIndex = 3;
			// 
			// labelTimeUnit
			// 
			this.labelTimeUnit.Location = new Point(113, -1);
			this.labelTimeUnit.Margin = new Padding(0);
			this.labelTimeUnit.Name = "labelTimeUnit";
			this.labelTimeUnit.Size = new Size(30, 23);
			this.labelTimeUnit.TabIndex = 6;
			this.labelTimeUnit.Text = "秒";
			this.labelTimeUnit.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// labelMeasureTime
			// 
			this.labelMeasureTime.Location = new Point(3, -1);
			this.labelMeasureTime.Margin = new Padding(0);
			this.labelMeasureTime.Name = "labelMeasureTime";
			this.labelMeasureTime.Size = new Size(62, 23);
			this.labelMeasureTime.TabIndex = 5;
			this.labelMeasureTime.Text = "量测时间";
			this.labelMeasureTime.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// numMeasureTime
			// 
			this.numMeasureTime.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.numMeasureTime.Location = new Point(65, 0);
			this.numMeasureTime.Margin = new Padding(0);
			this.numMeasureTime.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.numMeasureTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numMeasureTime.Name = "numMeasureTime";
			this.numMeasureTime.Size = new Size(45, 23);
			this.numMeasureTime.TabIndex = 4;
			this.numMeasureTime.Value = new decimal(new int[] { 30, 0, 0, 0 });
			// 
			// colIndicate
			// 
			this.colIndicate.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.colIndicate.FillWeight = 4F;
			this.colIndicate.HeaderText = "";
			this.colIndicate.MinimumWidth = 8;
			this.colIndicate.Name = "colIndicate";
			this.colIndicate.Width = 20;
			// 
			// colResultName
			// 
			this.colResultName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colResultName.FillWeight = 33.33F;
			this.colResultName.HeaderText = "";
			this.colResultName.Name = "colResultName";
			// 
			// colActual
			// 
			this.colActual.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colActual.FillWeight = 33.33F;
			this.colActual.HeaderText = "充气压力 (mmHg)";
			this.colActual.Name = "colActual";
			this.colActual.ReadOnly = true;
			// 
			// colError
			// 
			this.colError.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colError.DisplayStyleForCurrentCellOnly = true;
			this.colError.FillWeight = 33.33F;
			this.colError.HeaderText = "判断";
			this.colError.Items.AddRange(new object[] {
				"Pass",
				"Fail"});
			this.colError.MinimumWidth = 8;
			this.colError.Name = "colError";
			// 
			// TestSettingViewer_YY_9706_230_2_30_201_101_2
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.panel1);
			this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new Padding(3, 4, 3, 4);
			this.MinimumSize = new Size(498, 153);
			this.Name = "TestSettingViewer_YY_9706_230_2_30_201_101_2";
			this.Size = new Size(498, 153);
			this.Load += new EventHandler(this.onLoad);
			((ISupportInitialize)(this.dataGridView)).EndInit();
			this.panel1.ResumeLayout(false);
			((ISupportInitialize)(this.numMeasureTime)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
