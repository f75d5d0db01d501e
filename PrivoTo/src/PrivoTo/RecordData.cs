/*
 * Records a pressure trace from the BPA700 and saves the graph data to a file the user chooses.
 * StartTest starts a static-pressure run on the device and a periodic timer that watches the
 * graph's last pressure. The run ends when pressure has risen above a start threshold and then
 * fallen below a stop threshold, or when the device reports Finish. TestCompleted then stops the
 * timer and the device, re-enables Edit and opens the save dialog, whose chosen path receives the
 * graph data.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MivoZa;
using PelbeNor;

namespace PrivoTo
{
	public class RecordData : UserControl, ITestItem
	{
		public CollapsibleGroupBox Owner { get; set; }

		/// <summary>
		/// Ten-entry buffers passed by ref to RunStaticPressureEx; nothing else in this class uses
		/// them.
		/// </summary>
		private double[] pressureItems = new double[10];
		private byte[] pressureChecks = new byte[10];

		private Multimedia.Timer pressureTimer;
		private TestResultBaseControl resultBaseControl;
		private StaticPressureExCallback resultCallback;
		private RecordDataSaveForm saveForm;

		private CustomButton btnStart = new CustomButton();
		private ToolTip tipBrowse = new ToolTip();
		private ToolTip tipEdit = new ToolTip();

		private int time = 0;
		/// <summary>
		/// Thresholds in mmHg. SetPressureUnit copies them into refStartPressure and
		/// refStopPressure, converted when the unit is 1.
		/// </summary>
		private const double START_DETECT_PRESSURE = 25;
		private const double STOP_PRESSURE = 5;
		private double refStartPressure = 25;
		private double refStopPressure = 5;
		/// <summary>
		/// Holds -1 while idle. StartTest resets it to 0, and onPressureTimer counts ticks above
		/// refStartPressure, so the stop threshold takes effect only after pressure has first
		/// risen.
		/// </summary>
		private int touchRefTimes = -1;
		private bool testing = false;

		private System.ComponentModel.IContainer components = null;
		private MivoZa.ImageButton btnBrowse;
		private MivoZa.ImageButton btnEdit;

		public RecordData()
		{
			InitializeComponent();

			// The start button is built in code, and the designer buttons are placed in a row
			// beside it, 15 pixels apart: Edit at x = 70 + 15 = 85, and Browse at 85 + 26 + 15 =
			// 126.
			btnStart.Size = new System.Drawing.Size(70, 26);
			btnStart.Location = new Point(0, 10);
			btnStart.Click += new EventHandler(onStartClick);
			this.Controls.Add(btnStart);

			btnEdit.Size = new System.Drawing.Size(26, 26);
			btnEdit.Location = new Point(btnStart.Size.Width + 15, 10);
			btnEdit.Enabled = false;

			btnBrowse.Size = new System.Drawing.Size(26, 26);
			btnBrowse.Location = new Point(btnEdit.Location.X + btnEdit.Size.Width + 15, 10);

			resultCallback = new StaticPressureExCallback(ResultHandler);
			saveForm = new RecordDataSaveForm();

			// Ticks every PressureSamplingTime, and runs only between StartTest and TestCompleted.
			pressureTimer = new Multimedia.Timer();
			pressureTimer.Resolution = 15;
			pressureTimer.Period = UtilConfig.PressureSamplingTime;
			pressureTimer.Mode = Multimedia.TimerMode.Periodic;
			pressureTimer.Tick += new EventHandler(onPressureTimer);
			pressureTimer.SynchronizingObject = this;
		}

		public void AutoSequence(bool enable)
		{
			;// Do Nothing
		}

		public bool CheckParameterSaved()
		{
			return false;
		}

		public bool CheckParameterStartable()
		{
			return false;
		}

		public int GetIndex()
		{
			return Owner.ListIndex;
		}

		public string GetName()
		{
			return Utils.GetLangText("RecordDataName");
		}

		public TestResultBaseControl GetResultControl()
		{
			return resultBaseControl;
		}

		public int GetTestType()
		{
			return 4;
		}

		public void ClearEditedFlag()
		{
			// Do nothing
		}

		public bool IsEdited()
		{
			return false;
		}

		public bool IsTesting()
		{
			return testing;
		}

		public void onConnected(bool connected)
		{
			SetStartEnable(connected);
		}

		public bool SaveAutoSequence(int order)
		{
			return true; // Do Nothing
		}

		public void SetPressureUnit(int currentUnit)
		{
			saveForm.SetPressureUnit(currentUnit);

			// Unit 1 scales both thresholds by MMHG_TO_KPA, so 25 becomes 25 × MMHG_TO_KPA. Any
			// other unit uses the mmHg constants unchanged.
			if (currentUnit == 1) {
				refStartPressure = START_DETECT_PRESSURE * ParametersDefault.MMHG_TO_KPA;
				refStopPressure = STOP_PRESSURE * ParametersDefault.MMHG_TO_KPA;
			} else {
				refStartPressure = START_DETECT_PRESSURE;
				refStopPressure = STOP_PRESSURE;
			}
		}

		public void SetResultControl(Control control)
		{
			if (resultBaseControl == null)
			{
				this.resultBaseControl = new TestResultBaseControl(0);
				this.resultBaseControl.OnlyGraphMode = true;
				this.resultBaseControl.SetGraphPressureUnit(MainForm.Instance.CurrentPressureUnit);
			}
			control.Controls.Clear();
			control.Controls.Add(this.resultBaseControl);
			this.resultBaseControl.Dock = DockStyle.Fill;
		}

		public void SetStartEnable(bool enable)
		{
			btnStart.Enabled = enable;
			if (btnStart.Enabled)
			{
				btnStart.BackColor = Color.White;
			}
			else
			{
				btnStart.BackColor = SystemColors.Control;
			}
		}

		public bool StartTest()
		{
			if (testing) {
				return false;
			}

			// If the device refuses the run, a message is shown and the control stays idle with
			// the timer stopped.
			if (!BPA700.RunStaticPressureEx(ref pressureItems, ref pressureChecks, time, resultCallback, false)) {
				Program.ShowMessageBox(null, Utils.GetLangText("StartTestFail"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			pressureTimer.Start();
			touchRefTimes = 0;
			btnStart.Start();
			testing = true;
			EnableControls(false);
			Owner.onTestStarted();

			return true;
		}

		public bool StopTest()
		{
			if (!testing) {
				return false;
			}

			TestCompleted();
			return true;
		}

		public void UpdateLanguage()
		{
			if (resultBaseControl != null) {
				resultBaseControl.UpdateLanguage();
			}

			ComponentResourceManager resources = new ComponentResourceManager(this.GetType());
			MainForm.Instance.RefreshResources(this, resources);
			saveForm.UpdateLanguage();
			UpdateToolTipLanguage();
		}

		public void UpdateToolTipLanguage()
		{
			tipBrowse.SetToolTip(btnBrowse, Utils.GetLangText("RecordBrowse"));
			tipEdit.SetToolTip(btnEdit, Utils.GetLangText("RecordEdit"));
		}

		private void EnableControls(bool enable)
		{
			if (btnStart.Enabled) {
				btnStart.BackColor = Color.White;
			} else {
				btnStart.BackColor = SystemColors.Control;
			}
			// Edit is disabled during a run and enabled after it, so saving again is possible only
			// when nothing is recording.
			btnEdit.Enabled = enable;
		}

		private void SaveOutput()
		{
			// The path is read after the modal dialog closes, so the data goes to whatever
			// FileFullPath the form holds at that point.
			saveForm.ShowDialog();
			resultBaseControl.SaveGraphDataToFile(saveForm.FileFullPath);
		}

		private void TestCompleted()
		{
			// The guard comes first so the timer and the Finish callback cannot both stop the
			// device and open the save dialog. Off the UI thread, the call queues itself again
			// through BeginInvoke.
			if (!testing) {
				return;
			}

			if (this.InvokeRequired) {
				this.BeginInvoke(new MethodInvoker(TestCompleted));
			} else {

				pressureTimer.Stop();
				BPA700.StopTest();
				btnStart.Stop();

				testing = false;
				Owner.onTestCompleted();
				Owner.IsCountDownMode = false;
				EnableControls(true);
				GetResultControl().FitAxisToGraph();

				// The default name is BPA700. followed by the local time in yyyyMMdd - HHmmss
				// form, and the form's old data is cleared before it is shown.
				saveForm.FileName = "BPA700." + System.DateTime.Now.ToString("yyyyMMdd - HHmmss");
				saveForm.ClearData();
				SaveOutput();
			}
		}

		private void onPressureTimer(object sender, EventArgs e)
		{
			// With the mmHg defaults, a trace that rises past 25 on any tick and later drops below
			// 5 ends the test.
			if (resultBaseControl.LastPressure > refStartPressure) {
				touchRefTimes++;
			}

			if (touchRefTimes > 0 && resultBaseControl.LastPressure < refStopPressure) {
				TestCompleted();
			}
		}

		void ResultHandler(BPAStatus status, double waitTime, int index)
		{
			// Only Finish is handled. It goes through the same guarded TestCompleted as a stop
			// from the timer.
			if (status == BPAStatus.Finish) {
				this.BeginInvoke(new MethodInvoker(delegate {
					TestCompleted();
				}));
			}
		}

		#region Event Functions

		private void onStartClick(object sender, EventArgs e)
		{
			// The same button starts and stops a run, because StopTest returns true only when a
			// run was actually stopped.
			if (StopTest()) {
				return;
			}

			StartTest();
		}

		private void onEditClick(object sender, EventArgs e)
		{
			SaveOutput();
		}

		private void onBrowseClick(object sender, EventArgs e)
		{
			string folder = Utils.RecordDataFolder();
			// The shell opens the record folder only when RecordDataFolder returns a path.
			if (folder != null)
			{
				Utils.OpenWithShell(folder);
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout of the Edit and Browse image buttons; the constructor overwrites their
		/// sizes and positions.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnBrowse = new MivoZa.ImageButton();
			this.btnEdit = new MivoZa.ImageButton();
			this.SuspendLayout();

			this.btnBrowse.BackColor = System.Drawing.Color.Transparent;
			this.btnBrowse.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnBrowse.DisableImage = global::PrivoTo.Properties.Resources.Icon_RecodeData_OpenFile26x26px_disable;
			this.btnBrowse.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnBrowse.HoverImage = global::PrivoTo.Properties.Resources.Icon_RecodeData_OpenFile26x26px_mouseOn;
			this.btnBrowse.Location = new System.Drawing.Point(56, 44);
			this.btnBrowse.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.NormalImage = global::PrivoTo.Properties.Resources.Icon_RecodeData_OpenFile26x26px;
			this.btnBrowse.PressImage = global::PrivoTo.Properties.Resources.Icon_RecodeData_OpenFile26x26px_mouseDown;
			this.btnBrowse.Size = new System.Drawing.Size(30, 32);
			this.btnBrowse.TabIndex = 0;
			this.btnBrowse.Click += new System.EventHandler(this.onBrowseClick);

			this.btnEdit.BackColor = System.Drawing.Color.Transparent;
			this.btnEdit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.btnEdit.DisableImage = global::PrivoTo.Properties.Resources.Icon_RecodeData_Edit26x26px_disable;
			this.btnEdit.HoverImage = global::PrivoTo.Properties.Resources.Icon_RecodeData_Edit26x26px_mouseOn;
			this.btnEdit.Location = new System.Drawing.Point(64, 118);
			this.btnEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.NormalImage = global::PrivoTo.Properties.Resources.Icon_RecodeData_Edit26x26px;
			this.btnEdit.PressImage = global::PrivoTo.Properties.Resources.Icon_RecodeData_Edit26x26px_mouseDown;
			this.btnEdit.Size = new System.Drawing.Size(31, 34);
			this.btnEdit.TabIndex = 1;
			this.btnEdit.Click += new System.EventHandler(this.onEditClick);

			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnBrowse);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MinimumSize = new System.Drawing.Size(175, 188);
			this.Name = "RecordData";
			this.Size = new System.Drawing.Size(175, 188);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
