/*
 * Lets the user set up and run a leak test on the connected device through static BPA700 calls. It
 * works either on its own with a Start/Stop button, or as one item of an auto sequence inside the
 * CollapsibleGroupBox set as Owner. Before a run or a sequence save, UpdataParameters copies the
 * numeric inputs into pressure and time, and GetSetting and SetSetting move the same inputs to and
 * from a LeakSetting. The device reports back through resultCallback into ResultHandler, which
 * posts to the UI thread, drives the Owner countdown and, on Finish, ends the run in
 * TestCompleted. The testing flag guards start and stop, and most methods dereference Owner, so
 * Owner must be set before they are called.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using MivoZa;
using PelbeNor;

namespace PrivoTo
{
	public class LeakControl : UserControl, ITestItem
	{
        /// <summary>
        /// Created on first use in SetResultControl and null until then, which is why
        /// UpdateLanguage, SetPressureUnit and StopTest check it first.
        /// </summary>
        private LeakResultControl resultControl;
        private TestResultBaseControl resultBaseControl;
        /// <summary>
        /// One delegate that wraps ResultHandler, kept in a field so that every BPA700 run,
        /// calibration and sequence save gets the same instance.
        /// </summary>
        LeakageTestCallback resultCallback;

        /// <summary>
        /// Height given to TestResultBaseControl when it is first created.
        /// </summary>
        private int expandHeight = 100;

        /// <summary>
        /// Copies of the target pressure and duration inputs, taken by UpdataParameters just before
        /// a test starts or a sequence step is saved.
        /// </summary>
        double pressure;
        int time;
        /// <summary>
        /// prePressureUnit holds the last unit applied, so ranges are reset only when the unit
        /// really changes; it starts at 0.
        /// </summary>
        int prePressureUnit;
        int curPressureUnit;
        /// <summary>
        /// Filled by BPA700.GetLeakageCalibrationRate through ref, then copied into numCalibration.
        /// </summary>
        private double calibrationRate;

        /// <summary>
        /// Follows checkBoxCalibration, and tells ResultHandler whether a Finish result is a
        /// calibration rate or a leakage value.
        /// </summary>
        bool calibrationOn = false;
        bool testing = false;
        bool IsConnected = false;
        bool IsAutoSequenceMode;
        /// <summary>
        /// Set by every input change handler and cleared only by ClearEditedFlag.
        /// </summary>
        bool edited;

        IContainer components;
        private Button btnLeakStart;
        private Label labelTargetPressure;
        private Label labelDuration;
        private SelectableNumericUpDown numTargetPressure;
        private SelectableNumericUpDown numDuration;
        private Label labelPressureUnit;
        private Label labelDurationUnit;
        private CheckBox checkBoxCalibration;
        private Label labelCalibrationUnit;
        private SelectableNumericUpDown numCalibration;
        private CheckBox checkBoxPort1;

        /// <summary>
        /// The controls must exist before AutoSequence touches them, so InitializeComponent runs
        /// first.
        /// </summary>
        public LeakControl(bool autoSequenceMode = false)
		{
			InitializeComponent();
            resultCallback = new LeakageTestCallback(ResultHandler);
            AutoSequence(autoSequenceMode);
        }

        public CollapsibleGroupBox Owner { get; set; }

        /// <summary>
        /// The calibration rate is read from the device only when connected is true.
        /// </summary>
        public void onConnected(bool connected)
        {
            IsConnected = connected;
            GetCalibrationRate();
            SetStartEnable(connected);
        }

        /// <summary>
        /// In auto-sequence mode the Owner caption becomes the 1-based position plus the test name,
        /// so ListIndex 2 gives "3. " followed by the leak test name. While a test runs, the button
        /// caption is set back to Stop after the resource refresh.
        /// </summary>
        public void UpdateLanguage()
        {
            if (resultBaseControl != null)
            {
                resultBaseControl.UpdateLanguage();
            }

            ComponentResourceManager res = new ComponentResourceManager(this.GetType());
            MainForm.Instance.RefreshResources(this, res);

            if (resultControl != null)
            {
                ComponentResourceManager resultRes = new ComponentResourceManager(resultControl.GetType());
                MainForm.Instance.RefreshResources(resultControl, resultRes);
                resultControl.RestoreResultText();
            }

            if (IsAutoSequenceMode)
            {
                Owner.Text = string.Format("{0}. {1}", Owner.ListIndex + 1, GetName());
            }

            if (testing)
            {
                btnLeakStart.Text = Utils.GetLangText("Stop");
            }
        }

        /// <summary>
        /// Every child Label whose Name contains "PressureUnit" gets the unit text. The calibration
        /// label reads mmHg/min for mmHg and kPa/min for any other unit.
        /// </summary>
        public void SetPressureUnit(int currentUnit)
        {
            foreach (Label control in Controls.OfType<Label>())
            {
                if (control.Name.Contains("PressureUnit"))
                {
                    control.Text = MainForm.Instance.unitTexts[currentUnit];
                }
            }

            if(currentUnit == (int)PressureUnit.mmHg)
            {
                labelCalibrationUnit.Text = "mmHg/min";
            }
            else
            {
                labelCalibrationUnit.Text = "kPa/min";
            }

            if (resultControl != null)
            {
                resultControl.SetPressureUnit(currentUnit);
            }

            // Limits are reset only on a real unit change, so calling this again with the same
            // unit keeps the current values.
            if (currentUnit != prePressureUnit)
            {
                ParametersDefault.SetParameterRange(numTargetPressure, currentUnit, (decimal)ParametersDefault.StaticPressureMax[currentUnit], (decimal)ParametersDefault.StaticPressureMin[currentUnit]);
                ParametersDefault.SetParameterRange(numCalibration, currentUnit, (decimal)ParametersDefault.LeakCalibration[currentUnit], 0);
                // A kPa calibration rate shows two decimals; any other unit shows one.
                numCalibration.DecimalPlaces = (currentUnit == (int)PressureUnit.kPa ? 2 : 1);
            }

            curPressureUnit = currentUnit;
            prePressureUnit = currentUnit;
        }

        public string GetName()
        {
            return Utils.GetLangText("LeakTestName");
        }

        public int GetTestType()
        {
            return (int)TestType.LeakageTest;
        }

        public int GetIndex()
        {
            return Owner.ListIndex;
        }

        /// <summary>
        /// The unit is applied first so the input ranges match it. Port2 is always false, and Index
        /// comes from Owner's position.
        /// </summary>
        public LeakSetting GetSetting(int pressureUnit)
        {
            SetPressureUnit(pressureUnit);

            LeakSetting setting = new LeakSetting();
            setting.Index = Owner.ListIndex;
            setting.Port1 = checkBoxPort1.Checked;
            setting.Port2 = false;
            setting.Pressure = (double)numTargetPressure.Value;
            setting.Time = (int)numDuration.Value;
            setting.CalibrationRate = (double)numCalibration.Value;

            return setting;
        }

        /// <summary>
        /// The unit is applied first so that unit's ranges are in place before values are assigned.
        /// Any value that differs from the current one raises ValueChanged, which sets edited.
        /// </summary>
        public void SetSetting(LeakSetting setting, int pressureUnit)
        {
            SetPressureUnit(pressureUnit);

            Owner.ListIndex = setting.Index;
            checkBoxPort1.Checked = setting.Port1;
            numCalibration.Value = (decimal)setting.CalibrationRate;
            numDuration.Value = (decimal)setting.Time;
            numTargetPressure.Value = (decimal)setting.Pressure;
        }

        public void ClearEditedFlag()
        {
            edited = false;
        }

        public bool IsEdited()
        {
            return edited;
        }

        public bool IsTesting()
        {
            return testing;
        }

        /// <summary>
        /// Returns true unconditionally, so this item never blocks a start; CheckParameterSaved
        /// does the same.
        /// </summary>
        public bool CheckParameterStartable()
        {
            return true;
        }

        public bool CheckParameterSaved()
        {
            return true;
        }

        /// <summary>
        /// Takes a fresh snapshot of the inputs, then registers the step with BPA700 at the given
        /// order, with Port2 false. The call's result is returned as is.
        /// </summary>
        public bool SaveAutoSequence(int order)
        {
            UpdataParameters();

            return BPA700.SaveLeakageAutoSequenceTest(pressure, time, (double)numCalibration.Value, checkBoxPort1.Checked, false, order, resultCallback);
        }

        /// <summary>
        /// Auto-sequence mode shows the port checkbox, hides the start button and disables the
        /// calibration checkbox. IsConnected is synced from MainForm only when an instance exists.
        /// </summary>
        public void AutoSequence(bool enable)
        {
            IsAutoSequenceMode = enable;
            checkBoxPort1.Visible = enable;
            btnLeakStart.Visible = !enable;
            checkBoxCalibration.Enabled = !enable;

            if (MainForm.Instance != null)
            {
                IsConnected = MainForm.Instance.Connected;
            }

            GetCalibrationRate();
        }

        /// <summary>
        /// Whether the button is enabled comes from MainForm.Instance.Connected: white when
        /// enabled, the system control color when not.
        /// </summary>
        public void SetStartEnable(bool enable)
        {
            btnLeakStart.Enabled = MainForm.Instance.Connected;
            if (btnLeakStart.Enabled)
            {
                btnLeakStart.BackColor = Color.White;
            }
            else
            {
                btnLeakStart.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        /// <summary>
        /// Refuses to start while a test is running. With calibration checked, only a calibration
        /// at the target pressure runs. Otherwise, in auto-sequence mode, port 0 follows the
        /// checkbox and port 1 is turned off before the run. If the device call fails, an error box
        /// is shown, false is returned and the controls stay unlocked. On success the Owner is
        /// notified, the inputs are locked and the button reads Stop.
        /// </summary>
        public bool StartTest()
        {
            if (testing)
            {
                return false;
            }

            if (checkBoxCalibration.Checked == true)
            {
                if (!BPA700.RunLeakageCalibration((double)numTargetPressure.Value, resultCallback))
                {
                    testing = false;
                    Program.ShowMessageBox(null, Utils.GetLangText("StartTestFail"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                if (IsAutoSequenceMode)
                {
                    MainForm.Instance.EnablePort(0, checkBoxPort1.Checked);
                    MainForm.Instance.EnablePort(1, false);
                }

                UpdataParameters();

                if (!BPA700.RunLeakageTest(pressure, time, (double)numCalibration.Value, resultCallback))
                {
                    testing = false;
                    Program.ShowMessageBox(null, Utils.GetLangText("StartTestFail"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            testing = true;
            Owner.onTestStarted();
            EnableControls(false);
            btnLeakStart.Text = Utils.GetLangText("Stop");

            return true;
        }

        /// <summary>
        /// Returns false when idle, which lets onLeakStartClick fall through to StartTest.
        /// Otherwise it clears the result text and ends the run.
        /// </summary>
        public bool StopTest()
        {
            if (testing)
            {
                if (resultControl != null)
                {
                    resultControl.ClearResultText();
                }
                TestCompleted();
                return true;
            }

            return false;
        }

        public TestResultBaseControl GetResultControl()
        {
            return resultBaseControl;
        }

        /// <summary>
        /// Both result controls are built once with the current graph unit and reused afterwards.
        /// The target container loses all its children and then holds the base control, filling it.
        /// </summary>
        public void SetResultControl(Control control)
        {
            if (resultBaseControl == null)
            {
                resultBaseControl = new TestResultBaseControl(expandHeight);
                resultBaseControl.SetGraphPressureUnit(MainForm.Instance.CurrentPressureUnit);
            }

            if (resultControl == null)
            {
                resultControl = new LeakResultControl();
            }

            control.Controls.Clear();
            control.Controls.Add(resultBaseControl);
            resultBaseControl.Dock = DockStyle.Fill;
            resultBaseControl.SetResultTestControl(resultControl);
        }

        /// <summary>
        /// Fills the whole client area with ControlLight; the base background painting is not
        /// called.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            Brush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.ClientRectangle.Height),
                SystemColors.ControlLight, SystemColors.ControlLight);
            pe.Graphics.FillRectangle(brush, ClientRectangle);
        }

        private void GetCalibrationRate()
        {
            if (IsConnected)
            {
                BPA700.GetLeakageCalibrationRate(ref calibrationRate);
                numCalibration.Value = (decimal)calibrationRate;
            }
        }

        private void UpdataParameters()
        {
            pressure = (double)numTargetPressure.Value;
            time = (int)numDuration.Value;
        }

        /// <summary>
        /// The calibration checkbox stays disabled in auto-sequence mode. Duration is only toggled
        /// when calibration is unchecked, because calibration mode keeps it disabled.
        /// </summary>
        private void EnableControls(bool enable)
        {
            checkBoxCalibration.Enabled = enable && !IsAutoSequenceMode;
            numCalibration.Enabled = enable;
            labelCalibrationUnit.Enabled = enable;
            numTargetPressure.Enabled = enable;

            if (checkBoxCalibration.Checked == false)
            {
                numDuration.Enabled = enable;
            }

            checkBoxPort1.Enabled = enable;
        }

        /// <summary>
        /// The early return means StopTest and a Finish callback can both reach this, but it runs
        /// only once per test. It stops the device, restores the Start caption, clears testing,
        /// tells Owner the test has ended and leaves countdown mode, then unlocks the inputs and
        /// fits the graph axis.
        /// </summary>
        private void TestCompleted()
        {
            if (!testing) return;

            BPA700.StopTest();

            btnLeakStart.Text = Utils.GetLangText("Start");
            
            testing = false;

            Owner.onTestCompleted();
            Owner.IsCountDownMode = false;

            EnableControls(true);

            GetResultControl().FitAxisToGraph();
        }

        /// <summary>
        /// Each branch posts its work to the UI thread with BeginInvoke. Wait shows a countdown of
        /// waitTime, Busy ends the countdown, and any other status is ignored.
        /// </summary>
        private void ResultHandler(BPAStatus status, double waitTime, double leakage, int calibrationPass)
        {
            if (status == BPAStatus.Wait)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    Owner.IsCountDownMode = true;
                    Owner.SetWaitTime(waitTime);
                });
            }
            else if (status == BPAStatus.Busy)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    Owner.IsCountDownMode = false;
                });
            }
            else if (status == BPAStatus.Finish)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    // In calibration mode a calibrationPass of 1 shows the failure message, and
                    // any other value writes leakage into numCalibration as the new rate.
                    // Otherwise leakage is shown as the test result.
                    if (calibrationOn)
                    {
                        if (calibrationPass == 1)
                        {
                            Program.ShowMessageBox(null, Utils.GetLangText("LeakCalibrationFail"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            numCalibration.Value = (decimal)leakage;
                        }
                    }
                    else
                    {
                        resultControl.UpdateResultText(leakage);
                    }

                    TestCompleted();
                });
            }
        }

        /// <summary>
        /// The button toggles: a running test is stopped, and otherwise a new one starts.
        /// </summary>
        private void onLeakStartClick(object sender, EventArgs e)
        {
            if (StopTest()) return;

            StartTest();
        }

        private void onTargetPressureValueChanged(object sender, EventArgs e)
        {
            edited = true;
        }

        private void onTimeValueChanged(object sender, EventArgs e)
        {
            edited = true;
        }

        private void onPortCheckedChanged(object sender, EventArgs e)
        {
            edited = true;
        }

        private void onCalibrationValueChanged(object sender, EventArgs e)
        {
            edited = true;
        }

        /// <summary>
        /// Duration is disabled during calibration because a calibration run passes only the target
        /// pressure.
        /// </summary>
        private void onCalibrationCheckedChanged(object sender, EventArgs e)
        {
            calibrationOn = checkBoxCalibration.Checked;
            numDuration.Enabled = !checkBoxCalibration.Checked;

            SetStartEnable(true);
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
        /// Designer layout. Target pressure runs from 20 to 400 with a default of 300, duration
        /// from 3 to 999 with a default of 60, the calibration input steps by 0.1, and Port1 starts
        /// checked.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LeakControl));
            this.btnLeakStart = new Button();
            this.labelTargetPressure = new Label();
            this.labelDuration = new Label();
            this.numTargetPressure = new SelectableNumericUpDown();
            this.numDuration = new SelectableNumericUpDown();
            this.labelPressureUnit = new Label();
            this.labelDurationUnit = new Label();
            this.checkBoxCalibration = new CheckBox();
            this.labelCalibrationUnit = new Label();
            this.numCalibration = new SelectableNumericUpDown();
            this.checkBoxPort1 = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numTargetPressure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCalibration)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLeakStart
            // 
            this.btnLeakStart.BackColor = Color.Transparent;
            this.btnLeakStart.FlatAppearance.BorderColor = SystemColors.ControlDark;
            resources.ApplyResources(this.btnLeakStart, "btnLeakStart");
            this.btnLeakStart.ForeColor = Color.Black;
            this.btnLeakStart.Name = "btnLeakStart";
            this.btnLeakStart.UseVisualStyleBackColor = true;
            this.btnLeakStart.Click += new EventHandler(this.onLeakStartClick);
            // 
            // labelTargetPressure
            // 
            resources.ApplyResources(this.labelTargetPressure, "labelTargetPressure");
            this.labelTargetPressure.ForeColor = Color.Black;
            this.labelTargetPressure.Name = "labelTargetPressure";
            // 
            // labelDuration
            // 
            resources.ApplyResources(this.labelDuration, "labelDuration");
            this.labelDuration.ForeColor = Color.Black;
            this.labelDuration.Name = "labelDuration";
            // 
            // numTargetPressure
            // 
            resources.ApplyResources(this.numTargetPressure, "numTargetPressure");
            this.numTargetPressure.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numTargetPressure.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numTargetPressure.Name = "numTargetPressure";
            this.numTargetPressure.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numTargetPressure.ValueChanged += new EventHandler(this.onTargetPressureValueChanged);
            // 
            // numDuration
            // 
            resources.ApplyResources(this.numDuration, "numDuration");
            this.numDuration.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numDuration.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numDuration.Name = "numDuration";
            this.numDuration.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numDuration.ValueChanged += new EventHandler(this.onTimeValueChanged);
            // 
            // labelPressureUnit
            // 
            resources.ApplyResources(this.labelPressureUnit, "labelPressureUnit");
            this.labelPressureUnit.ForeColor = Color.Black;
            this.labelPressureUnit.Name = "labelPressureUnit";
            // 
            // labelDurationUnit
            // 
            resources.ApplyResources(this.labelDurationUnit, "labelDurationUnit");
            this.labelDurationUnit.ForeColor = Color.Black;
            this.labelDurationUnit.Name = "labelDurationUnit";
            // 
            // checkBoxCalibration
            // 
            this.checkBoxCalibration.ForeColor = Color.Black;
            resources.ApplyResources(this.checkBoxCalibration, "checkBoxCalibration");
            this.checkBoxCalibration.Name = "checkBoxCalibration";
            this.checkBoxCalibration.UseVisualStyleBackColor = true;
            this.checkBoxCalibration.CheckedChanged += new EventHandler(this.onCalibrationCheckedChanged);
            // 
            // labelCalibrationUnit
            // 
            this.labelCalibrationUnit.ForeColor = Color.Black;
            resources.ApplyResources(this.labelCalibrationUnit, "labelCalibrationUnit");
            this.labelCalibrationUnit.Name = "labelCalibrationUnit";
            // 
            // numCalibration
            // 
            this.numCalibration.DecimalPlaces = 1;
            this.numCalibration.ForeColor = Color.Black;
            this.numCalibration.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.numCalibration, "numCalibration");
            this.numCalibration.Name = "numCalibration";
            this.numCalibration.ValueChanged += new EventHandler(this.onCalibrationValueChanged);
            // 
            // checkBoxPort1
            // 
            resources.ApplyResources(this.checkBoxPort1, "checkBoxPort1");
            this.checkBoxPort1.Checked = true;
            this.checkBoxPort1.CheckState = CheckState.Checked;
            this.checkBoxPort1.Name = "checkBoxPort1";
            this.checkBoxPort1.UseVisualStyleBackColor = true;
            this.checkBoxPort1.CheckedChanged += new EventHandler(this.onPortCheckedChanged);
            // 
            // LeakControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxPort1);
            this.Controls.Add(this.numCalibration);
            this.Controls.Add(this.labelCalibrationUnit);
            this.Controls.Add(this.checkBoxCalibration);
            this.Controls.Add(this.labelDurationUnit);
            this.Controls.Add(this.labelPressureUnit);
            this.Controls.Add(this.numDuration);
            this.Controls.Add(this.numTargetPressure);
            this.Controls.Add(this.labelDuration);
            this.Controls.Add(this.labelTargetPressure);
            this.Controls.Add(this.btnLeakStart);
            this.ForeColor = Color.Black;
            this.Name = "LeakControl";
            ((System.ComponentModel.ISupportInitialize)(this.numTargetPressure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCalibration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
