/*
 * Shows a two-row grid, Neonatal and Other, for a blood-pressure deflation-time test, plus two
 * spin boxes that set systolic and diastolic envelope shifts. The selected row decides which entry
 * of the static systolic, diastolic and pulse-volume arrays the properties return.
 * IndicateTest(true) records the running row, and BPTestHandler later writes the finished
 * deflation time into that row. CalculateError then marks each measured value Pass or Fail against
 * the 30 limit. SaveTestResult and LoadTestResult move the shift settings and grid rows to and
 * from XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;
using PelbeNor;

namespace MivoZa
{
	public class TestSettingViewer_IEC_80601_2_30_201_11_8_102 : UserControl, ITestSettingViewer
	{
		/// <summary>
		/// Row that receives the next finished measurement; it is set only by IndicateTest(true),
		/// so changing the selection mid-test does not redirect the result.
		/// </summary>
		private int runningIndex = 0;

		private BPTestCallback bloodPressureCb;

		/// <summary>
		/// Pass requires measured &lt; 30, strictly; exactly 30 fails.
		/// </summary>
		private static int passUpperLimit = 30;

		/// <summary>
		/// The arrays are indexed by UtilConfig.AssistantAdult and AssistantNenotal, the same
		/// constants used as grid row indices, so array order must match row order.
		/// </summary>
		private static double[] pulseVol = new double[]{ 0.6, 1.1 };

		private static int[] systolic = new int[]{ 70, 120 };

		private static int[] diastolic = new int[]{ 40, 80 };

		public BPTestCallback BloodPressureCallback
		{
			get
			{
				return this.bloodPressureCb;
			}
		}

		public TestSettingViewer_IEC_80601_2_30_201_11_8_102()
		{
			this.InitializeComponent();
			this.bloodPressureCb = new BPTestCallback(this.BPTestHandler);
			// Sorting is disabled so row positions stay tied to the UtilConfig index constants.
			foreach (DataGridViewColumn dataGridViewColumn in this.dataGridView.Columns)
			{
				dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			// These replace the designer's ±20 limits; both boxes take index 0 of the envelope
			// limits.
			this.numEnvelopSystolic.Maximum = (decimal)ParametersDefault.EnvelopeMax[0];
			this.numEnvelopSystolic.Minimum = (decimal)ParametersDefault.EnvelopeMin[0];
			this.numEnvelopDiastolic.Maximum = (decimal)ParametersDefault.EnvelopeMax[0];
			this.numEnvelopDiastolic.Minimum = (decimal)ParametersDefault.EnvelopeMin[0];
			this.dataGridView.Rows.Add(new object[0]);
			this.dataGridView.Rows.Add(new object[0]);
			this.dataGridView.Rows[0].Cells["colResultName"].Value = "Neonatal";
			this.dataGridView.Rows[0].Cells["colActual"].Value = "<" + TestSettingViewer_IEC_80601_2_30_201_11_8_102.passUpperLimit.ToString();
			this.dataGridView.Rows[1].Cells["colResultName"].Value = "Other";
			this.dataGridView.Rows[1].Cells["colActual"].Value = "<" + TestSettingViewer_IEC_80601_2_30_201_11_8_102.passUpperLimit.ToString();
		}

		public void ClearResult()
		{
			// Clears only the selected row; ClearAll clears every row.
			this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colMeasured"].Value = "";
			this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colError"].Value = "";
		}

		public bool IsAdult
		{
			get
			{
				bool result;
				// Any selected row other than AssistantAdult counts as not adult.
				if (this.dataGridView.CurrentRow.Index == UtilConfig.AssistantAdult)
				{
					result = true;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				if (value)
				{
					this.dataGridView.CurrentCell = this.dataGridView.Rows[UtilConfig.AssistantAdult].Cells[0];
				}
				else
				{
					this.dataGridView.CurrentCell = this.dataGridView.Rows[UtilConfig.AssistantNenotal].Cells[0];
				}
			}
		}

		public int Systolic
		{
			get
			{
				int result;
				if (this.IsAdult)
				{
					result = TestSettingViewer_IEC_80601_2_30_201_11_8_102.systolic[UtilConfig.AssistantAdult];
				}
				else
				{
					result = TestSettingViewer_IEC_80601_2_30_201_11_8_102.systolic[UtilConfig.AssistantNenotal];
				}
				return result;
			}
		}

		public int Diastolic
		{
			get
			{
				int result;
				if (this.IsAdult)
				{
					result = TestSettingViewer_IEC_80601_2_30_201_11_8_102.diastolic[UtilConfig.AssistantAdult];
				}
				else
				{
					result = TestSettingViewer_IEC_80601_2_30_201_11_8_102.diastolic[UtilConfig.AssistantNenotal];
				}
				return result;
			}
		}

		public int EnvelopeSys
		{
			get
			{
				return Convert.ToInt32(this.numEnvelopSystolic.Value);
			}
			set
			{
				this.numEnvelopSystolic.Value = (decimal)Convert.ToInt32(value);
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
				this.numEnvelopDiastolic.Value = (decimal)Convert.ToInt32(value);
			}
		}

		public double PulseVolume
		{
			get
			{
				double result;
				if (this.IsAdult)
				{
					result = TestSettingViewer_IEC_80601_2_30_201_11_8_102.pulseVol[UtilConfig.AssistantAdult];
				}
				else
				{
					result = TestSettingViewer_IEC_80601_2_30_201_11_8_102.pulseVol[UtilConfig.AssistantNenotal];
				}
				return result;
			}
		}

		public void IndicateTest(bool running)
		{
			if (!running)
			{
				this.dataGridView.Rows[0].Cells["colIndicate"].Value = "";
				this.dataGridView.Rows[1].Cells["colIndicate"].Value = "";
			}
			else
			{
				// Captured here because BPTestHandler runs later and must not depend on the
				// selection at that time.
				int rowIndex = this.IsAdult ? UtilConfig.AssistantAdult : UtilConfig.AssistantNenotal;
				this.runningIndex = rowIndex;
				this.dataGridView.Rows[rowIndex].Cells["colIndicate"].Value = "*";
			}
		}

		public void EnableModify(bool enable)
        {
			if (this.InvokeRequired)
            {
				// BeginInvoke is asynchronous, so an off-thread caller returns before the controls
				// change.
				BeginInvoke(new UpdateUIEnable(EnableModify), enable);
			}
			else
            {
				this.numEnvelopSystolic.Enabled = enable;
				this.numEnvelopDiastolic.Enabled = enable;
				this.label1.Enabled = enable;
				this.label2.Enabled = enable;
            }

		}

		public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
		{
			XmlElement xmlElement = controller.CreateTestResultNode(xmlDoc);
			XmlElement xmlElement2 = xmlDoc.CreateElement("TestResult");
			xmlElement.AppendChild(xmlElement2);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary["EnvSys"] = this.numEnvelopSystolic.Value.ToString();
			dictionary["EnvDias"] = this.numEnvelopDiastolic.Value.ToString();
			xmlElement2.AppendChild(controller.CreateSettingsNode(xmlDoc, dictionary));
			XmlElement xmlElement3 = xmlDoc.CreateElement("Columns");
			// Starts at 1 to skip the indicator column, whose header is empty.
			for (int i = 1; i < this.dataGridView.ColumnCount; i++)
			{
				XmlElement xmlElement4 = xmlDoc.CreateElement("Column");
				xmlElement4.SetAttribute("name", this.dataGridView.Columns[i].HeaderText);
				xmlElement3.AppendChild(xmlElement4);
			}
			xmlElement2.AppendChild(xmlElement3);
			XmlElement xmlElement5 = xmlDoc.CreateElement("Results");
			for (int j = 0; j < this.dataGridView.RowCount; j++)
			{
				XmlElement xmlElement6 = xmlDoc.CreateElement("Result");
				// Cells 1 and 2 are name and expected ("<30"); measured (cell 3) becomes the
				// element text and verdict (cell 4) the error attribute, with null stored as "".
				xmlElement6.SetAttribute("name", this.dataGridView.Rows[j].Cells[1].Value.ToString());
				xmlElement6.SetAttribute("expected", this.dataGridView.Rows[j].Cells[2].Value.ToString());
				xmlElement6.SetAttribute("error", (this.dataGridView.Rows[j].Cells[4].Value == null) ? "" : this.dataGridView.Rows[j].Cells[4].Value.ToString());
				xmlElement6.InnerText = ((this.dataGridView.Rows[j].Cells[3].Value == null) ? "" : this.dataGridView.Rows[j].Cells[3].Value.ToString());
				xmlElement5.AppendChild(xmlElement6);
			}
			xmlElement2.AppendChild(xmlElement5);
			xmlRoot.AppendChild(xmlElement);
			return true;
		}

		public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot)
		{
			XmlNode xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvSys\"]");
			if (xmlNode != null)
			{
				try
				{
					// Parse failures and values outside the box's Minimum/Maximum throw, and the
					// exception is swallowed, so the current value is kept; a successful set also
					// fires the clamp handler.
					this.numEnvelopSystolic.Value = decimal.Parse(xmlNode.InnerText);
				}
				catch (Exception)
				{
				}
			}
			xmlNode = xmlRoot.SelectSingleNode("./TestResult/Settings/Setting[@name=\"EnvDias\"]");
			if (xmlNode != null)
			{
				try
				{
					this.numEnvelopDiastolic.Value = decimal.Parse(xmlNode.InnerText);
				}
				catch (Exception)
				{
				}
			}
			XmlNodeList xmlNodeList = xmlRoot.SelectNodes("./TestResult/Results/Result");
			if (xmlNodeList == null || xmlNodeList.Count == 0)
			{
				return true;
			}
			// Rows are rebuilt from the file. If there are no Result elements, the grid is left
			// as it was.
			this.dataGridView.Rows.Clear();
			foreach (XmlElement xmlElement in xmlNodeList)
			{
				try
				{
					// Rows are rebuilt with an empty indicator; the saved error attribute is not
					// read, because CalculateError recomputes verdicts from the measured text.
					this.dataGridView.Rows.Add(new object[]
					{
						null,
						xmlElement.GetAttribute("name"),
						xmlElement.GetAttribute("expected"),
						xmlElement.InnerText
					});
				}
				catch (Exception)
				{
					// If adding the row with its measured text throws, the row is added with only
					// name and expected.
					this.dataGridView.Rows.Add(new object[]
					{
						null,
						xmlElement.GetAttribute("name"),
						xmlElement.GetAttribute("expected")
					});
				}
			}
			this.CalculateError();
			return true;
		}

		public void ClearAll()
		{
			for (int i = 0; i < this.dataGridView.RowCount; i++)
			{
				this.dataGridView.Rows[i].Cells["colMeasured"].Value = "";
				this.dataGridView.Rows[i].Cells["colError"].Value = "";
			}
		}

		private void CalculateError()
		{
			for (int i = 0; i < this.dataGridView.Rows.Count; i++)
			{
				// Rows with no measured value keep their current verdict; for example, 25.4 < 30
				// gives Pass in the default colour, and 31.2 gives Fail in red.
				if (this.dataGridView.Rows[i].Cells["colMeasured"].Value != null && this.dataGridView.Rows[i].Cells["colMeasured"].Value.ToString() != "")
				{
					bool flag = Convert.ToDouble(this.dataGridView.Rows[i].Cells["colMeasured"].Value) < (double)TestSettingViewer_IEC_80601_2_30_201_11_8_102.passUpperLimit;
					this.dataGridView.Rows[i].Cells["colError"].Value = (flag ? "Pass" : "Fail");
					if (!flag)
					{
						this.dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Red;
					}
					else
					{
						this.dataGridView.Rows[i].Cells["colError"].Style.ForeColor = SystemColors.ControlText;
					}
				}
			}
		}

		private void BPTestHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
		{
			// Callbacks from other threads re-post themselves with the same arguments to the UI
			// thread and return.
			if (this.InvokeRequired)
			{
				BeginInvoke(new BPTestCallback(BPTestHandler), status, peakPressure, inflatableTime, deflationTime, totalTime);
				return;
			}
			if (status == BPAStatus.Finish)
			{
				// Only the Finish status is used, and only deflationTime is kept; peak pressure
				// and the other times are ignored.
				this.dataGridView.Rows[this.runningIndex].Cells["colMeasured"].Value = deflationTime;
				this.CalculateError();
			}
		}

		private void onLoad(object sender, EventArgs e)
		{
			this.dataGridView.ClearSelection();
		}

		private void onDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Column 2 is left unchecked; in column 3 an empty entry is allowed, and non-numeric
			// text sets Cancel so the cell stays in edit mode.
			if (e.ColumnIndex == 2)
			{
				return;
			}
			if (e.ColumnIndex == 3)
			{
				if (e.FormattedValue.ToString() == "")
				{
					return;
				}
				double num;
				if (!double.TryParse(e.FormattedValue.ToString(), out num))
				{
					e.Cancel = true;
				}
			}
		}

		private void onNumEvelopValueChange(object sender, EventArgs e)
		{
			// The shift is clamped so that base plus shift stays inside ParametersDefault's
			// limits, with bases of 120 and 80. For example, if SystolicMax[0] were 135, a shift
			// of 20 would become 15. Writing Value back raises ValueChanged again, but the second
			// pass computes the same value, so the box keeps it.
			int systolicShift = (int)this.numEnvelopSystolic.Value;
			int diastolicShift = (int)this.numEnvelopDiastolic.Value;
			int systolicBase = 120;
			int diastolicBase = 80;
			// Any sender other than the systolic box is treated as the diastolic box.
			if (sender == this.numEnvelopSystolic)
			{
				decimal clampedSystolic;
				if (systolicShift > 0)
				{
					clampedSystolic = Math.Min((decimal)systolicShift, (decimal)ParametersDefault.SystolicMax[0] - (decimal)systolicBase);
				}
				else
				{
					// Zero or negative shifts are bounded below by minimum minus base, for example
					// -50 with a minimum of 80 giving -40.
					clampedSystolic = Math.Max((decimal)systolicShift, (decimal)ParametersDefault.SystolicMin[0] - (decimal)systolicBase);
				}
				this.numEnvelopSystolic.Value = clampedSystolic;
			}
			else
			{
				decimal clampedDiastolic;
				if (diastolicShift > 0)
				{
					clampedDiastolic = Math.Min((decimal)diastolicShift, (decimal)ParametersDefault.DiastolicMax[0] - (decimal)diastolicBase);
				}
				else
				{
					clampedDiastolic = Math.Max((decimal)diastolicShift, (decimal)ParametersDefault.DiastolicMin[0] - (decimal)diastolicBase);
				}
				this.numEnvelopDiastolic.Value = clampedDiastolic;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The spin-box limits set here are replaced in the constructor; the decimal int arrays
		/// encode 20 and, with the sign bit set in the last element, -20.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridView = new DataGridView();
			this.panel1 = new Panel();
			this.label1 = new Label();
			this.label2 = new Label();
			this.numEnvelopDiastolic = new SelectableNumericUpDown();
			this.numEnvelopSystolic = new SelectableNumericUpDown();
			this.colIndicate = new DataGridViewTextBoxColumn();
			this.colResultName = new DataGridViewTextBoxColumn();
			this.colActual = new DataGridViewTextBoxColumn();
			this.colMeasured = new DataGridViewTextBoxColumn();
			this.colError = new DataGridViewTextBoxColumn();
			((ISupportInitialize)this.dataGridView).BeginInit();
			this.panel1.SuspendLayout();
			((ISupportInitialize)this.numEnvelopDiastolic).BeginInit();
			((ISupportInitialize)this.numEnvelopSystolic).BeginInit();
			base.SuspendLayout();
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.dataGridView.BorderStyle = BorderStyle.None;
			this.dataGridView.CausesValidation = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new DataGridViewColumn[]
			{
				this.colIndicate,
				this.colResultName,
				this.colActual,
				this.colMeasured,
				this.colError
			});
			this.dataGridView.Dock = DockStyle.Fill;
			this.dataGridView.EditMode = DataGridViewEditMode.EditOnKeystroke;
			this.dataGridView.Location = new Point(0, 30);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.RowHeadersWidth = 62;
			this.dataGridView.RowTemplate.Height = 24;
			this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new Size(468, 100);
			this.dataGridView.TabIndex = 0;
			this.dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
			this.panel1.BackColor = Color.Transparent;
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.numEnvelopDiastolic);
			this.panel1.Controls.Add(this.numEnvelopSystolic);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.panel1.Location = new Point(0, 0);
			this.panel1.Margin = new Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(468, 30);
			this.panel1.TabIndex = 3;
			this.label1.Location = new Point(3, -4);
			this.label1.Margin = new Padding(0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(74, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "Systolic Shift";
			this.label1.TextAlign = ContentAlignment.MiddleLeft;
			this.label2.Location = new Point(135, -4);
			this.label2.Margin = new Padding(0);
			this.label2.Name = "label2";
			this.label2.Size = new Size(79, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Diastolic Shift";
			this.label2.TextAlign = ContentAlignment.MiddleLeft;
			this.numEnvelopDiastolic.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.numEnvelopDiastolic.Location = new Point(214, 0);
			this.numEnvelopDiastolic.Margin = new Padding(0);
			this.numEnvelopDiastolic.Maximum = new decimal(new int[]
			{
				20,
				0,
				0,
				0
			});
			this.numEnvelopDiastolic.Minimum = new decimal(new int[]
			{
				20,
				0,
				0,
				int.MinValue
			});
			this.numEnvelopDiastolic.Name = "numEnvelopDiastolic";
			this.numEnvelopDiastolic.Size = new Size(45, 23);
			this.numEnvelopDiastolic.TabIndex = 1;
			this.numEnvelopDiastolic.ValueChanged += new EventHandler(this.onNumEvelopValueChange);
			this.numEnvelopSystolic.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.numEnvelopSystolic.Location = new Point(79, 0);
			this.numEnvelopSystolic.Margin = new Padding(0);
			this.numEnvelopSystolic.Maximum = new decimal(new int[]
			{
				20,
				0,
				0,
				0
			});
			this.numEnvelopSystolic.Minimum = new decimal(new int[]
			{
				20,
				0,
				0,
				int.MinValue
			});
			this.numEnvelopSystolic.Name = "numEnvelopSystolic";
			this.numEnvelopSystolic.Size = new Size(45, 23);
			this.numEnvelopSystolic.TabIndex = 1;
			this.numEnvelopSystolic.ValueChanged += new EventHandler(this.onNumEvelopValueChange);
			this.colIndicate.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.colIndicate.FillWeight = 4f;
			this.colIndicate.HeaderText = "";
			this.colIndicate.MinimumWidth = 8;
			this.colIndicate.Name = "colIndicate";
			this.colIndicate.ReadOnly = true;
			this.colIndicate.Width = 20;
			this.colResultName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colResultName.FillWeight = 25f;
			this.colResultName.HeaderText = "";
			this.colResultName.MinimumWidth = 8;
			this.colResultName.Name = "colResultName";
			this.colResultName.ReadOnly = true;
			this.colActual.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colActual.FillWeight = 25f;
			this.colActual.HeaderText = "Deflate time";
			this.colActual.MinimumWidth = 8;
			this.colActual.Name = "colActual";
			this.colActual.ReadOnly = true;
			this.colMeasured.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colMeasured.FillWeight = 25f;
			this.colMeasured.HeaderText = "Measured";
			this.colMeasured.MinimumWidth = 8;
			this.colMeasured.Name = "colMeasured";
			this.colMeasured.ReadOnly = true;
			this.colError.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colError.FillWeight = 25f;
			this.colError.HeaderText = "Verdict";
			this.colError.MinimumWidth = 8;
			this.colError.Name = "colError";
			this.colError.ReadOnly = true;
			base.AutoScaleDimensions = new SizeF(7f, 15f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.dataGridView);
			base.Controls.Add(this.panel1);
			base.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.MinimumSize = new Size(468, 130);
			base.Name = "TestSettingViewer_IEC_80601_2_30_201_11_8_102";
			base.Size = new Size(468, 130);
			((ISupportInitialize)this.dataGridView).EndInit();
			this.panel1.ResumeLayout(false);
			((ISupportInitialize)this.numEnvelopDiastolic).EndInit();
			((ISupportInitialize)this.numEnvelopSystolic).EndInit();
			base.ResumeLayout(false);
		}

		private IContainer components;
		private DataGridView dataGridView;
		private Panel panel1;
		private Label label1;
		private Label label2;
		private SelectableNumericUpDown numEnvelopDiastolic;
		private SelectableNumericUpDown numEnvelopSystolic;
		private DataGridViewTextBoxColumn colIndicate;
		private DataGridViewTextBoxColumn colResultName;
		private DataGridViewTextBoxColumn colActual;
		private DataGridViewTextBoxColumn colMeasured;
		private DataGridViewTextBoxColumn colError;
		/// <summary>
		/// Used by EnableModify to marshal itself onto the UI thread.
		/// </summary>
		private delegate void UpdateUIEnable(bool enable);
	}
}
