/*
 * Loads a recorded pressure file, shows the systolic, diastolic, heart-rate and pulse-volume
 * values taken from it, and replays it on the BPA700 as a test. onLoadClick passes the file to
 * PlayDataLoadForm.Convert and then shows that form. When the form closes, onLoadFormClosing
 * copies its arrays and parameters into this control. StartTest gives those fields and a status
 * callback to BPA700.RunPlayDataPP. The callback moves Wait, Busy and Finish onto the UI thread,
 * and Finish ends the test through StopTest and TestCompleted.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Timer = System.Windows.Forms.Timer;
using MivoZa;
using PelbeNor;
using Newtonsoft.Json;
using Multimedia;

using LangTag = System.String;

namespace PrivoTo
{
	public class PlayDataControl : UserControl, ITestItem
	{
		TestResultBaseControl resultBaseControl;
		public CollapsibleGroupBox Owner { get; set; }
		public bool loadEnable = false;

		List<double> rawData;
		List<double> p2tData;

		/// <summary>
		/// Filled from loadForm in onLoadFormClosing. StartTest refuses to run while any of these
		/// arrays is null or Systolic is zero.
		/// </summary>
		float[] resultPT;
		float[] resultPressure;
		float[] resultAmplitude;
		int[] valleysIndex;
		int[] peaksIndex;
		PlayDataPPParameters resultParam;

		/// <summary>
		/// Created once, so every RunPlayDataPP call gets the same delegate object and this control
		/// keeps it referenced.
		/// </summary>
		PlayDataCallback resultCallback;
		PlayDataLoadForm loadForm;

		bool testing = false;
		/// <summary>
		/// The pressure unit the stored results are currently expressed in. SetPressureUnit
		/// converts values only when the new unit differs from it.
		/// </summary>
		int preivousPressureUnit;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Label labelFileName;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.TextBox textBoxFileName;
		private MivoZa.ImageButton imageButton1;
		private System.Windows.Forms.Label labelSystolic;
		private System.Windows.Forms.Label labelDiastolic;
		private System.Windows.Forms.Label labelHR;
		private System.Windows.Forms.Label labelPulseVolume;
		private System.Windows.Forms.TextBox textBoxDiastolic;
		private System.Windows.Forms.TextBox textBoxSystolic;
		private System.Windows.Forms.TextBox textBoxHR;
		private System.Windows.Forms.TextBox textBoxPulseVolume;
		private System.Windows.Forms.Label labelSystolicPressureUnit;
		private System.Windows.Forms.Label labelDiatolicPressureUnit;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;

		public PlayDataControl(bool autoSequenceMode = false)
		{
			InitializeComponent();

			rawData = new List<double>();
			p2tData = new List<double>();

			loadForm = new PlayDataLoadForm();
			loadForm.FormClosing += new FormClosingEventHandler(onLoadFormClosing);

			resultCallback = new PlayDataCallback(ResultHandler);

			// Seeding the previous unit with the current one means the call below only relabels
			// the unit labels and the load form, and skips converting resultParam, which holds
			// nothing yet. loadForm must already exist here because SetPressureUnit calls into it.
			preivousPressureUnit = MainForm.Instance.CurrentPressureUnit;

			SetPressureUnit(preivousPressureUnit);
		}

		public bool LoadEnable
		{
			get {
				return loadEnable;
			}
		}

		private void EnableControls(bool enable)
		{
			btnLoad.Enabled = enable;

			if (btnStart.Enabled) {
				btnStart.BackColor = Color.White;
			} else {
				btnStart.BackColor = SystemColors.Control;
			}
		}

		private void TestCompleted()
		{
			// This guard means that when a Finish callback and a user Stop both arrive, the device
			// is stopped and the owner notified once.
			if (!testing) {
				return;
			}

			BPA700.StopTest();

			btnStart.Text = Utils.GetLangText("Start");
			testing = false;
			Owner.onTestCompleted();
			Owner.IsCountDownMode = false;
			EnableControls(true);
			GetResultControl().FitAxisToGraph();
		}

		/// <summary>
		/// Status callback for RunPlayDataPP. Each branch uses BeginInvoke so the owner is touched
		/// only on this control's UI thread. Wait shows a countdown of waitTime, Busy leaves
		/// countdown mode, and Finish stops the test as if Stop had been pressed.
		/// </summary>
		void ResultHandler(BPAStatus status, double waitTime)
		{
			if (status == BPAStatus.Wait) {
				this.BeginInvoke(new MethodInvoker(delegate
				{
					Owner.IsCountDownMode = true;
					Owner.SetWaitTime(waitTime);
				}));
			} else if (status == BPAStatus.Busy) {
				this.BeginInvoke(new MethodInvoker(delegate
				{
					Owner.IsCountDownMode = false;
				}));
			} else if (status == BPAStatus.Finish) {
				this.BeginInvoke(new MethodInvoker(delegate
				{
					this.StopTest();
				}));
			}
		}

		public void AutoSequence(bool enable)
		{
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
			return Utils.GetLangText("PlayDataName");
		}

		public void SetResultControl(Control control)
		{
			// The graph control is created on the first call and reused afterwards. The host's
			// existing children are removed before it is added and docked.
			if (resultBaseControl == null) {
				this.resultBaseControl = new TestResultBaseControl(0);
				this.resultBaseControl.OnlyGraphMode = true;
				this.resultBaseControl.SetGraphPressureUnit(MainForm.Instance.CurrentPressureUnit);
			}
			control.Controls.Clear();
			control.Controls.Add(this.resultBaseControl);
			this.resultBaseControl.Dock = DockStyle.Fill;
		}

		public TestResultBaseControl GetResultControl()
		{
			return this.resultBaseControl;
		}

		public int GetTestType()
		{
			return 5;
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
			return false;
		}

		public void SetPressureUnit(int currentUnit)
		{
			// Unit labels are found by name: each label whose Name contains PressureUnit gets the
			// unit text for currentUnit.
			foreach (var lb in this.Controls.OfType<System.Windows.Forms.Label>()) {
				if (lb.Name.Contains("PressureUnit")) {
					lb.Text = MainForm.Instance.unitTexts[currentUnit];
				}
			}

			loadForm.SetPressureUnitUI(currentUnit);

			// Need to convert
			if (preivousPressureUnit != currentUnit) {
				EnableControls(true);

				// Unit 0 divides by MMHG_TO_KPA and shows one decimal; any other unit multiplies
				// by it and shows two. For example, Systolic 120 moving away from unit 0 becomes
				// 120 × MMHG_TO_KPA, rounded to 2 places.
				int textDecimalLength = 2;
				float convertValue = (float)ParametersDefault.MMHG_TO_KPA;
				if (currentUnit == 0) {
					convertValue = 1f / (float)ParametersDefault.MMHG_TO_KPA;
					textDecimalLength = 1;
				}
				// Values are scaled in place, so switching away and back returns them to the
				// original values, apart from float rounding.
				resultParam.Systolic *= convertValue;
				resultParam.Diastolic *= convertValue;
				resultParam.MeanArterialPressure *= convertValue;

				textBoxSystolic.Text = Math.Round(resultParam.Systolic, textDecimalLength).ToString();
				textBoxDiastolic.Text = Math.Round(resultParam.Diastolic, textDecimalLength).ToString();

				// Only the first ValleyIndexLength - 1 entries of resultPressure are scaled.
				// resultPT and resultAmplitude are left as they are.
				if (resultPressure != null) {
					for (int i = 0; i < resultParam.ValleyIndexLength - 1; i++) {
						resultPressure[i] *= convertValue;
					}
				}

				preivousPressureUnit = currentUnit;
			}
		}

		public void SetStartEnable(bool enable)
		{
			btnStart.Enabled = enable;
			if (btnStart.Enabled) {
				btnStart.BackColor = Color.White;
			} else {
				btnStart.BackColor = SystemColors.Control;
			}
		}

		public bool StartTest()
		{
			if (testing) {
				return false;
			}

			if (resultPT == null || resultPressure == null || resultAmplitude == null || valleysIndex == null || peaksIndex == null || resultParam.Systolic == 0) {
				Program.ShowMessageBox(null, "Parameters are empty", "Play Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if (resultParam.Systolic == 0 || resultParam.Diastolic == 0) {
				Program.ShowMessageBox(null, "Didn't set systolic / diastolic", "Play Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// The unit is read from MainForm when the call is made, while the arrays are in
			// preivousPressureUnit. The two agree once SetPressureUnit has run for the current
			// unit.
			if (!BPA700.RunPlayDataPP((BPAPressureUnit)MainForm.Instance.CurrentPressureUnit, resultPT, resultPressure, resultAmplitude, valleysIndex, peaksIndex, resultParam, resultCallback)) {
				Program.ShowMessageBox(null, Utils.GetLangText("StartTestFail"), "Play Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// State changes only after the device accepts the run, so a failed start leaves the
			// control idle.
			testing = true;
			Owner.onTestStarted();
			EnableControls(false);

			btnStart.Text = Utils.GetLangText("Stop");
			return true;
		}

		public bool StopTest()
		{
			// Returns true only when a test was running. onStartClick relies on this to make one
			// button toggle between start and stop.
			if (testing) {
				TestCompleted();
				return true;
			}
			return false;
		}

		public void UpdateLanguage()
		{
			if (resultBaseControl != null) {
				resultBaseControl.UpdateLanguage();
			}

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(this.GetType());
			MainForm.Instance.RefreshResources(this, resources);

			btnStart.Text = Utils.GetLangText("Start");
			if (testing) {
				btnStart.Text = Utils.GetLangText("Stop");
			}

			if (loadForm != null) {
				loadForm.UpdateLanguage();
			}
		}

		#region Event Functions

		private void onStartClick(object sender, EventArgs e)
		{
			resultBaseControl.UpdateLanguage();

			if (StopTest()) {
				return;
			}

			// Without a play-data licence, each start uses up one trial. Trials remain while the
			// stored count is below MaxPlayDataTrialTimes. The activation dialog appears when the
			// one-time FlagShowPlayDataTrial is set or the trials are used up, and Cancel aborts
			// the start. For example, with a maximum of 5 and a count of 4, the start goes ahead,
			// the count becomes 5, and the next click forces the dialog.
			if (!Licence.SupportPlayData) {
				int trialTimes = BPA700.GetPlayDataTrialTimes();
				bool trialEnabled = (trialTimes < Licence.MaxPlayDataTrialTimes);

				if (MainForm.Instance.FlagShowPlayDataTrial || !trialEnabled) {
					ActivateLicenseForm form = new ActivateLicenseForm(LicenceFeature.LicensePlayData, trialEnabled);
					form.TrialEnabled = trialEnabled;

					MainForm.Instance.FlagShowPlayDataTrial = false;
					if (form.ShowDialog() == DialogResult.Cancel) {
						return;
					}
				}

				// The count is stored before StartTest runs, so a start that then fails still uses
				// a trial.
				trialTimes++;
				BPA700.SetPlayDataTrialTimes(trialTimes);
			}

			StartTest();
		}

		private void onLoadClick(object sender, EventArgs e)
		{
			OpenFileDialog loadDialog = new OpenFileDialog();
			loadDialog.Filter = "Text files (*.txt)|*.txt|CSV files (*.csv)|*.csv";
			loadDialog.FilterIndex = 1;
			string directory = Properties.Settings.Default.PlayDataDirectory;
			if (string.IsNullOrEmpty(directory)) {
				loadDialog.InitialDirectory = Utils.RecordDataFolder();
			} else {
				loadDialog.InitialDirectory = directory;
			}

			if (loadDialog.ShowDialog() == DialogResult.OK) {
				string fileName = loadDialog.FileName;
				if (File.Exists(fileName)) {

					loadEnable = true;
					textBoxFileName.Text = Path.ChangeExtension(Path.GetFileName(fileName), null);
					int version = -1;

					Cursor.Current = Cursors.WaitCursor;
					// On failure, the result text boxes are blanked. On success, the load form is
					// shown modally, and its closing handler fills the result fields before Start
					// is enabled.
					if (!loadForm.Convert(fileName, version)) {
						textBoxFileName.Text = "";
						textBoxSystolic.Text = "";
						textBoxDiastolic.Text = "";
						textBoxHR.Text = "";
						textBoxPulseVolume.Text = "";
					} else {
						loadForm.ShowDialog();
						Cursor.Current = Cursors.Default;

						SetStartEnable(true);

						// Save last open directory
						string directoryPath = Path.GetDirectoryName(loadDialog.FileName);
						// The folder is remembered in user settings and becomes the dialog's
						// starting folder next time. When the setting is empty, RecordDataFolder
						// is used instead.
						Properties.Settings.Default.PlayDataDirectory = directoryPath;
						Properties.Settings.Default.Save();
					}
				}
			}
		}

		private void onRadioCheckedChanged(object sender, EventArgs e)
		{
			GetResultControl().ResetAllCurve();

			textBoxFileName.Text = "";
			rawData.Clear();
			p2tData.Clear();

			SetStartEnable(true);
		}

		private void onHelpClick(object sender, EventArgs e)
		{
			PlayDataInforForm playDataInforForm = new PlayDataInforForm();
			playDataInforForm.ShowDialog();
		}

		private void onMivoZaFormatClick(object sender, EventArgs e)
		{
			HtmlHelpForm helpForm = new HtmlHelpForm("Help - MivoZa format", "help/mivoza-format.html");
			helpForm.ShowDialog(this);
		}

		/// <summary>
		/// Runs however the load form closes, replacing every result field with what the form
		/// currently holds.
		/// </summary>
		private void onLoadFormClosing(object sender, EventArgs e)
		{
			loadEnable = false;
			resultPT = loadForm.ResultPT;
			resultPressure = loadForm.ResultPressure;
			resultAmplitude = loadForm.ResultAmplitude;
			valleysIndex = loadForm.ValleysIndex;
			peaksIndex = loadForm.PeaksIndex;
			resultParam = loadForm.ResultParam;

			textBoxSystolic.Text = Math.Round(resultParam.Systolic, 1).ToString();
			textBoxDiastolic.Text = Math.Round(resultParam.Diastolic, 1).ToString();
			textBoxHR.Text = resultParam.HeartRate.ToString();
			textBoxPulseVolume.Text = Math.Round(resultParam.PulseVolume, 2).ToString();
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
		/// Designer layout: applies localized resources, wires the Load, Start and format-help
		/// buttons, and makes the result boxes read-only so they change only through loading or
		/// unit conversion.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayDataControl));
			this.btnLoad = new System.Windows.Forms.Button();
			this.labelFileName = new System.Windows.Forms.Label();
			this.btnStart = new System.Windows.Forms.Button();
			this.textBoxFileName = new System.Windows.Forms.TextBox();
			this.labelSystolic = new System.Windows.Forms.Label();
			this.labelDiastolic = new System.Windows.Forms.Label();
			this.labelHR = new System.Windows.Forms.Label();
			this.labelPulseVolume = new System.Windows.Forms.Label();
			this.textBoxDiastolic = new System.Windows.Forms.TextBox();
			this.textBoxSystolic = new System.Windows.Forms.TextBox();
			this.textBoxHR = new System.Windows.Forms.TextBox();
			this.textBoxPulseVolume = new System.Windows.Forms.TextBox();
			this.labelSystolicPressureUnit = new System.Windows.Forms.Label();
			this.labelDiatolicPressureUnit = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.imageButton1 = new MivoZa.ImageButton();
			this.SuspendLayout();

			resources.ApplyResources(this.btnLoad, "btnLoad");
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.onLoadClick);

			resources.ApplyResources(this.labelFileName, "labelFileName");
			this.labelFileName.ForeColor = System.Drawing.Color.Black;
			this.labelFileName.Name = "labelFileName";

			this.btnStart.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.btnStart, "btnStart");
			this.btnStart.Name = "btnStart";
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.onStartClick);

			resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
			this.textBoxFileName.Name = "textBoxFileName";
			this.textBoxFileName.ReadOnly = true;

			resources.ApplyResources(this.labelSystolic, "labelSystolic");
			this.labelSystolic.Name = "labelSystolic";

			resources.ApplyResources(this.labelDiastolic, "labelDiastolic");
			this.labelDiastolic.Name = "labelDiastolic";

			resources.ApplyResources(this.labelHR, "labelHR");
			this.labelHR.Name = "labelHR";

			resources.ApplyResources(this.labelPulseVolume, "labelPulseVolume");
			this.labelPulseVolume.Name = "labelPulseVolume";

			resources.ApplyResources(this.textBoxDiastolic, "textBoxDiastolic");
			this.textBoxDiastolic.Name = "textBoxDiastolic";
			this.textBoxDiastolic.ReadOnly = true;

			resources.ApplyResources(this.textBoxSystolic, "textBoxSystolic");
			this.textBoxSystolic.Name = "textBoxSystolic";
			this.textBoxSystolic.ReadOnly = true;

			resources.ApplyResources(this.textBoxHR, "textBoxHR");
			this.textBoxHR.Name = "textBoxHR";
			this.textBoxHR.ReadOnly = true;

			resources.ApplyResources(this.textBoxPulseVolume, "textBoxPulseVolume");
			this.textBoxPulseVolume.Name = "textBoxPulseVolume";
			this.textBoxPulseVolume.ReadOnly = true;

			resources.ApplyResources(this.labelSystolicPressureUnit, "labelSystolicPressureUnit");
			this.labelSystolicPressureUnit.Name = "labelSystolicPressureUnit";

			resources.ApplyResources(this.labelDiatolicPressureUnit, "labelDiatolicPressureUnit");
			this.labelDiatolicPressureUnit.Name = "labelDiatolicPressureUnit";

			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";

			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";

			this.imageButton1.BackColor = System.Drawing.SystemColors.Control;
			this.imageButton1.BackgroundImage = global::PrivoTo.Properties.Resources.BPA700_Icon14px_Tips;
			resources.ApplyResources(this.imageButton1, "imageButton1");
			this.imageButton1.DisableImage = null;
			this.imageButton1.HoverImage = global::PrivoTo.Properties.Resources.BPA700_Icon14px_Tips_mouseOn;
			this.imageButton1.Name = "imageButton1";
			this.imageButton1.NormalImage = global::PrivoTo.Properties.Resources.BPA700_Icon14px_Tips;
			this.imageButton1.PressImage = global::PrivoTo.Properties.Resources.BPA700_Icon14px_Tips_mouseDown;
			this.imageButton1.Click += new System.EventHandler(this.onMivoZaFormatClick);

			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.labelDiatolicPressureUnit);
			this.Controls.Add(this.labelSystolicPressureUnit);
			this.Controls.Add(this.textBoxPulseVolume);
			this.Controls.Add(this.textBoxHR);
			this.Controls.Add(this.textBoxSystolic);
			this.Controls.Add(this.textBoxDiastolic);
			this.Controls.Add(this.labelPulseVolume);
			this.Controls.Add(this.labelHR);
			this.Controls.Add(this.labelDiastolic);
			this.Controls.Add(this.labelSystolic);
			this.Controls.Add(this.imageButton1);
			this.Controls.Add(this.textBoxFileName);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.labelFileName);
			this.Controls.Add(this.btnLoad);
			this.DoubleBuffered = true;
			this.Name = "PlayDataControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
