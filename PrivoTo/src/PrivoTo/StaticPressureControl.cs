/*
 * Edits and runs a static pressure test of ten steps that share one hold time, either on its own
 * through its Start button or as one item of an auto sequence hosted by a CollapsibleGroupBox.
 * UpdataParameters copies the shown values into the pressures, checks, time and inflation fields
 * just before each BPA700 run or sequence save, and both calls share the one resultCallback.
 * Device progress comes back through ResultHandler, which posts to the UI thread: Wait shows a
 * countdown on Owner, and Finish ends the run through TestCompleted, the same path that Stop
 * takes. The testing flag gates starting and stopping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MivoZa;
using PelbeNor;

namespace PrivoTo
{
    /// <summary>
    /// Static pressure test: up to ten pressure steps, each held for the same duration. The texts
    /// are set in code; there is no resx.
    /// </summary>
    public class StaticPressureControl : UserControl, ITestItem
    {
        /// <summary>
        /// Sizes the arrays and the step controls; the device calls always receive all ten entries,
        /// ticked or not.
        /// </summary>
        public const int STEP_COUNT = 10;

        private TestResultBaseControl resultBaseControl;
        /// <summary>
        /// Kept in a field, so the delegate object lives as long as this control.
        /// </summary>
        private StaticPressureExCallback resultCallback;

        private double[] pressures = new double[STEP_COUNT];
        /// <summary>
        /// One flag byte per step, 1 when ticked and 0 otherwise, filled by UpdataParameters.
        /// </summary>
        private byte[] checks = new byte[STEP_COUNT];
        private int time;
        private bool inflation;
        /// <summary>
        /// Starts at 0, so a first SetPressureUnit call with unit 0 does not touch the designer's
        /// 20–400 ranges.
        /// </summary>
        private int prePressureUnit;

        /// <summary>
        /// True only from a successful device start until TestCompleted.
        /// </summary>
        private bool testing = false;
        private bool edited = false;
        private bool IsAutoSequenceMode = false;

        private IContainer components = null;
        private Button btnStart;
        private CheckBox checkBoxInflation;
        private CheckBox checkBoxPort1;
        private Label labelDuration;
        private SelectableNumericUpDown numDuration;
        private Label labelDurationUnit;
        private Label labelTargetPressure;
        private Label labelPressureUnit;
        /// <summary>
        /// Built in InitializeComponent's loop; index i is "Step i+1".
        /// </summary>
        private CheckBox[] checkBoxSteps;
        private SelectableNumericUpDown[] numPressures;

        /// <summary>
        /// One callback delegate is kept for every run and save call.
        /// </summary>
        public StaticPressureControl(bool autoSequenceMode = false)
        {
            InitializeComponent();
            resultCallback = new StaticPressureExCallback(ResultHandler);
            // Applies the visibility of Start and Port 1 for the chosen mode.
            AutoSequence(autoSequenceMode);
        }

        /// <summary>
        /// Must be set before GetIndex, GetSetting, SetSetting, StartTest or any device callback,
        /// since those read it directly.
        /// </summary>
        public CollapsibleGroupBox Owner { get; set; }

        public void onConnected(bool connected)
        {
            // SetStartEnable still ANDs the argument with MainForm's own connection state.
            SetStartEnable(connected);
        }

        public void UpdateLanguage()
        {
            if (resultBaseControl != null)
            {
                resultBaseControl.UpdateLanguage();
            }

            if (IsAutoSequenceMode)
            {
                // For example, ListIndex 2 gives the title "3. " followed by the test name.
                Owner.Text = string.Format("{0}. {1}", Owner.ListIndex + 1, GetName());
            }

            MainForm.Instance.RefreshResources(this, new ComponentResourceManager(typeof(StaticPressureControl)));
            // Set after RefreshResources because the button text depends on whether a test is
            // running.
            btnStart.Text = Utils.GetLangText(testing ? "Stop" : "Start");
        }

        public void SetPressureUnit(int currentUnit)
        {
            labelPressureUnit.Text = MainForm.Instance.unitTexts[currentUnit];

            // As in LeakControl: the ranges (and values) are converted only on a unit change.
            if (currentUnit != prePressureUnit)
            {
                // Each of the ten boxes gets the unit's static-pressure range, with the maximum
                // passed before the minimum.
                foreach (SelectableNumericUpDown num in numPressures)
                {
                    ParametersDefault.SetParameterRange(num, currentUnit, (decimal)ParametersDefault.StaticPressureMax[currentUnit], (decimal)ParametersDefault.StaticPressureMin[currentUnit]);
                }
            }

            prePressureUnit = currentUnit;
        }

        public string GetName()
        {
            return Utils.GetLangText("StaticPressureName");
        }

        public int GetTestType()
        {
            // The fixed type code of this test; SetResultControl also creates its result control
            // with 0.
            return 0;
        }

        public int GetIndex()
        {
            return Owner.ListIndex;
        }

        /// <summary>
        /// The unit is applied first, so the pressures are read in pressureUnit. Port 2 is always
        /// false.
        /// </summary>
        public StaticPressureSetting GetSetting(int pressureUnit)
        {
            // Applying the unit first converts the ranges when the unit differs, before any value
            // is read.
            SetPressureUnit(pressureUnit);

            StaticPressureSetting setting = new StaticPressureSetting();
            setting.Index = Owner.ListIndex;
            setting.Port1 = checkBoxPort1.Checked;
            setting.Port2 = false;
            setting.Inflation = checkBoxInflation.Checked;
            setting.Time = (int)numDuration.Value;
            setting.Items = new List<StaticPressureItemSetting>();
            // All ten items are written, with Enable carrying each step's tick.
            for (int i = 0; i < STEP_COUNT; i++)
            {
                setting.Items.Add(new StaticPressureItemSetting() { Enable = checkBoxSteps[i].Checked, Pressure = (double)numPressures[i].Value });
            }

            return setting;
        }

        /// <summary>
        /// The unit is applied before the values. Values are clamped to the ranges; missing items
        /// keep the shown values.
        /// </summary>
        public void SetSetting(StaticPressureSetting setting, int pressureUnit)
        {
            SetPressureUnit(pressureUnit);

            // The host's list position is overwritten by the stored index.
            Owner.ListIndex = setting.Index;
            checkBoxPort1.Checked = setting.Port1;
            checkBoxInflation.Checked = setting.Inflation;
            Utils.SetNumericUpDownValue(numDuration, setting.Time);
            if (setting.Items != null)
            {
                // A shorter list sets only its own steps; for example, four items set steps 1–4
                // and leave steps 5–10 as they are, and entries beyond ten are ignored.
                for (int i = 0; i < STEP_COUNT && i < setting.Items.Count; i++)
                {
                    checkBoxSteps[i].Checked = setting.Items[i].Enable;
                    Utils.SetNumericUpDownValue(numPressures[i], setting.Items[i].Pressure);
                }
            }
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
        /// Startable when at least one step is ticked.
        /// </summary>
        public bool CheckParameterStartable()
        {
            // With no step ticked this is false.
            return checkBoxSteps.Any(c => c.Checked);
        }

        public bool CheckParameterSaved()
        {
            // Always true: this control has nothing to save apart from the sequence data.
            return true;
        }

        public bool SaveAutoSequence(int order)
        {
            // Copied first, so the saved sequence matches the values shown.
            UpdataParameters();

            // Port 2 is passed as false, as in GetSetting; order is this item's position in the
            // sequence.
            return BPA700.SaveStaticPressureAutoSequence(ref pressures, ref checks, time, inflation, checkBoxPort1.Checked, false, order, resultCallback);
        }

        /// <summary>
        /// Sequence mode hides Start and shows the port box.
        /// </summary>
        public void AutoSequence(bool enable)
        {
            IsAutoSequenceMode = enable;
            checkBoxPort1.Visible = enable;
            btnStart.Visible = !enable;
        }

        public void SetStartEnable(bool enable)
        {
            // Needs both the argument and a live connection, so onConnected(true) while MainForm
            // is disconnected still leaves Start disabled.
            btnStart.Enabled = MainForm.Instance.Connected && enable;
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
            // A second start while a test is running returns false without calling the device.
            if (testing)
            {
                return false;
            }

            if (IsAutoSequenceMode)
            {
                // Port 1 follows its box and port 2 is forced off, matching the Port2 = false that
                // GetSetting writes.
                MainForm.Instance.EnablePort(0, checkBoxPort1.Checked);
                MainForm.Instance.EnablePort(1, false);
            }

            UpdataParameters();

            // On failure only the message is shown; testing stays false and the controls stay
            // editable.
            if (!BPA700.RunStaticPressureEx(ref pressures, ref checks, time, resultCallback, inflation))
            {
                Program.ShowMessageBox(null, Utils.GetLangText("StartTestFail"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Set only after the device accepted the run, so Stop and TestCompleted act only on a
            // started test.
            testing = true;
            Owner.onTestStarted();
            // Editing is locked during the run, so the values stay those that were sent.
            EnableControls(false);
            btnStart.Text = Utils.GetLangText("Stop");

            return true;
        }

        public bool StopTest()
        {
            if (!testing)
            {
                return false;
            }

            TestCompleted();
            return true;
        }

        public TestResultBaseControl GetResultControl()
        {
            return resultBaseControl;
        }

        /// <summary>
        /// There is no static-pressure result panel: the result view shows the graph only.
        /// </summary>
        public void SetResultControl(Control control)
        {
            if (resultBaseControl == null)
            {
                resultBaseControl = new TestResultBaseControl(0);
                resultBaseControl.OnlyGraphMode = true;
                resultBaseControl.SetGraphPressureUnit(MainForm.Instance.CurrentPressureUnit);
            }

            control.Controls.Clear();
            control.Controls.Add(resultBaseControl);
            resultBaseControl.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Copies the values into the arrays that the device calls use: all ten steps, with a
        /// flag byte of 1 for each ticked step.
        /// </summary>
        private void UpdataParameters()
        {
            for (int i = 0; i < STEP_COUNT; i++)
            {
                pressures[i] = (double)numPressures[i].Value;
                // Ticked steps get 1 and unticked steps get 0; their pressures are still copied.
                checks[i] = (byte)(checkBoxSteps[i].Checked ? 1 : 0);
            }
            time = (int)numDuration.Value;
            inflation = checkBoxInflation.Checked;
        }

        private void EnableControls(bool enable)
        {
            checkBoxInflation.Enabled = enable;
            checkBoxPort1.Enabled = enable;
            numDuration.Enabled = enable;
            for (int i = 0; i < STEP_COUNT; i++)
            {
                checkBoxSteps[i].Enabled = enable;
                numPressures[i].Enabled = enable;
            }
        }

        /// <summary>
        /// Reached from StopTest and from the Finish callback; the guard makes the second call
        /// harmless.
        /// </summary>
        private void TestCompleted()
        {
            if (!testing) return;

            // Issued on every completion, including one that the device's Finish status started.
            BPA700.StopTest();

            btnStart.Text = Utils.GetLangText("Start");
            testing = false;

            Owner.onTestCompleted();
            // Leaves any countdown view that Wait had turned on.
            Owner.IsCountDownMode = false;

            EnableControls(true);

            // Uses the result control created in SetResultControl, so that call must come before a
            // test completes.
            GetResultControl().FitAxisToGraph();
        }

        /// <summary>
        /// May arrive on any thread; all UI work is posted with BeginInvoke.
        /// </summary>
        private void ResultHandler(BPAStatus status, double waitTime, int index)
        {
            // Wait turns on the countdown with the device's waitTime; Busy and Stable turn it off;
            // Finish completes the test; any other status is ignored.
            if (status == BPAStatus.Wait)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    Owner.IsCountDownMode = true;
                    Owner.SetWaitTime(waitTime);
                });
            }
            else if (status == BPAStatus.Busy || status == BPAStatus.Stable)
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
                    TestCompleted();
                });
            }
        }

        private void onStartClick(object sender, EventArgs e)
        {
            // StopTest returns true only while a test runs, so one click either stops the test or
            // starts one.
            if (StopTest()) return;

            StartTest();
        }

        private void onValueChanged(object sender, EventArgs e)
        {
            // Code changes such as SetSetting raise these events too when a value changes, so they
            // also set the flag until ClearEditedFlag.
            edited = true;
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
        /// The designer values are a 10 s duration in the range 1–999 and step pressures in the
        /// range 20–400, which SetPressureUnit later replaces for the unit in use.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnStart = new Button();
            this.checkBoxInflation = new CheckBox();
            this.checkBoxPort1 = new CheckBox();
            this.labelDuration = new Label();
            this.numDuration = new SelectableNumericUpDown();
            this.labelDurationUnit = new Label();
            this.labelTargetPressure = new Label();
            this.labelPressureUnit = new Label();
            this.checkBoxSteps = new CheckBox[STEP_COUNT];
            this.numPressures = new SelectableNumericUpDown[STEP_COUNT];
            ((ISupportInitialize)(this.numDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            this.btnStart.FlatAppearance.BorderColor = SystemColors.ControlDark;
            this.btnStart.ForeColor = Color.Black;
            this.btnStart.Location = new Point(10, 8);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(80, 28);
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new EventHandler(this.onStartClick);
            // 
            // checkBoxInflation
            // 
            this.checkBoxInflation.AutoSize = true;
            this.checkBoxInflation.Checked = true;
            this.checkBoxInflation.CheckState = CheckState.Checked;
            this.checkBoxInflation.Location = new Point(100, 13);
            this.checkBoxInflation.Name = "checkBoxInflation";
            this.checkBoxInflation.Text = "Inflation";
            this.checkBoxInflation.UseVisualStyleBackColor = true;
            this.checkBoxInflation.CheckedChanged += new EventHandler(this.onValueChanged);
            // 
            // checkBoxPort1
            // 
            this.checkBoxPort1.AutoSize = true;
            this.checkBoxPort1.Checked = true;
            this.checkBoxPort1.CheckState = CheckState.Checked;
            this.checkBoxPort1.Location = new Point(190, 13);
            this.checkBoxPort1.Name = "checkBoxPort1";
            this.checkBoxPort1.Text = "Port 1";
            this.checkBoxPort1.UseVisualStyleBackColor = true;
            this.checkBoxPort1.CheckedChanged += new EventHandler(this.onValueChanged);
            // 
            // labelDuration
            // 
            this.labelDuration.AutoSize = true;
            this.labelDuration.Location = new Point(10, 48);
            this.labelDuration.Name = "labelDuration";
            this.labelDuration.Text = "Duration per step";
            // 
            // numDuration
            // 
            this.numDuration.Location = new Point(130, 45);
            this.numDuration.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numDuration.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDuration.Name = "numDuration";
            this.numDuration.Size = new Size(70, 23);
            this.numDuration.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numDuration.ValueChanged += new EventHandler(this.onValueChanged);
            // 
            // labelDurationUnit
            // 
            this.labelDurationUnit.AutoSize = true;
            this.labelDurationUnit.Location = new Point(205, 48);
            this.labelDurationUnit.Name = "labelDurationUnit";
            this.labelDurationUnit.Text = "s";
            // 
            // labelTargetPressure
            // 
            this.labelTargetPressure.AutoSize = true;
            this.labelTargetPressure.Location = new Point(10, 80);
            this.labelTargetPressure.Name = "labelTargetPressure";
            this.labelTargetPressure.Text = "Target pressure";
            // 
            // labelPressureUnit
            // 
            this.labelPressureUnit.AutoSize = true;
            this.labelPressureUnit.Location = new Point(205, 80);
            this.labelPressureUnit.Name = "labelPressureUnit";
            this.labelPressureUnit.Text = "mmHg";
            // 
            // checkBoxSteps, numPressures: step i holds 40 * (i + 1) mmHg by default
            // 
            for (int i = 0; i < STEP_COUNT; i++)
            {
                CheckBox check = new CheckBox();
                check.AutoSize = true;
                check.Checked = true;
                check.CheckState = CheckState.Checked;
                check.Location = new Point(10, 108 + i * 28);
                check.Name = "checkBoxStep" + (i + 1);
                check.Text = "Step " + (i + 1);
                check.UseVisualStyleBackColor = true;
                check.CheckedChanged += new EventHandler(this.onValueChanged);

                SelectableNumericUpDown num = new SelectableNumericUpDown();
                ((ISupportInitialize)(num)).BeginInit();
                num.Location = new Point(130, 105 + i * 28);
                num.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
                num.Minimum = new decimal(new int[] { 20, 0, 0, 0 });
                num.Name = "numPressure" + (i + 1);
                num.Size = new Size(70, 23);
                num.Value = 40 * (i + 1);
                num.ValueChanged += new EventHandler(this.onValueChanged);
                ((ISupportInitialize)(num)).EndInit();

                this.checkBoxSteps[i] = check;
                this.numPressures[i] = num;
                this.Controls.Add(check);
                this.Controls.Add(num);
            }
            // 
            // StaticPressureControl
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLight;
            this.Controls.Add(this.labelPressureUnit);
            this.Controls.Add(this.labelTargetPressure);
            this.Controls.Add(this.labelDurationUnit);
            this.Controls.Add(this.numDuration);
            this.Controls.Add(this.labelDuration);
            this.Controls.Add(this.checkBoxPort1);
            this.Controls.Add(this.checkBoxInflation);
            this.Controls.Add(this.btnStart);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.Black;
            this.Name = "StaticPressureControl";
            this.Size = new Size(280, 392);
            ((ISupportInitialize)(this.numDuration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
