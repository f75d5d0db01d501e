/*
 * Edits the settings of an overpressure test (inflation on or off, target pressure, two
 * thresholds, port 1), sends them to BPA700 to run at once or to save as one step of an auto
 * sequence, and shows the progress and results. Before each device call, UpdataParameters copies
 * the control values into fields. Device status comes back through ResultHandler, which moves the
 * work onto the UI thread with BeginInvoke. A Finish status fills in the result text and then
 * calls TestCompleted. Owner must be set, and SetResultControl must have run, before a test
 * reports results, because those paths use both without a null check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MivoZa;
using PelbeNor;

namespace PrivoTo
{
    /// <summary>
    /// Plain data carrier used by GetSetting and SetSetting; the pressure values are in whatever
    /// unit index those calls receive.
    /// </summary>
    public class OverpressureSetting
    {
        public int Index;
        public bool Port1;
        public bool Port2;
        public bool Inflation;
        public double Pressure;
        public double Threshold1;
        public double Threshold2;
    }

    public partial class OverPressureControl : UserControl, ITestItem
    {
        /// <summary>
        /// Snapshot filled by UpdataParameters; the BPA700 calls read these fields, not the
        /// controls.
        /// </summary>
        bool inflation;
        double pressure, threshold1, threshold2;        
        /// <summary>
        /// Height given to TestResultBaseControl when it is first created.
        /// </summary>
        int expandHeight = 150;
        /// <summary>
        /// The last unit SetPressureUnit applied. It starts at 0, so a first call with unit 0 does
        /// not reset the ranges.
        /// </summary>
        int prePressureUnit;        
        /// <summary>
        /// True from a successful RunOverpressureTest until TestCompleted runs.
        /// </summary>
        bool testing = false;
        /// <summary>
        /// Set by every value-change handler and cleared only by ClearEditedFlag, so SetSetting
        /// marks the control edited whenever it changes a value.
        /// </summary>
        bool edited = false;
        OverPressureResultControl resultControl;
        TestResultBaseControl resultBaseControl;
        /// <summary>
        /// Built once in the constructor, so the same delegate goes to both RunOverpressureTest and
        /// SaveAutoSequenceTest.
        /// </summary>
        OverpressureTestCallback resultCallback;    

        private bool IsAutoSequenceMode = false;    

        #region Initialization
        /// <summary>
        /// At construction all three numeric fields follow the inflation box. Calling AutoSequence
        /// last sets which of the port box and the start button is visible.
        /// </summary>
        public OverPressureControl(bool autoSequenceMode = false)
        {
            this.InitializeComponent();

            resultCallback = new OverpressureTestCallback(ResultHandler);

            numTargetPressure.Enabled = checkBoxInflation.Checked;
            numThreshold1.Enabled = checkBoxInflation.Checked;
            numThreshold2.Enabled = checkBoxInflation.Checked;
            AutoSequence(autoSequenceMode);
        }
        #endregion

        public MivoZa.CollapsibleGroupBox Owner { get; set; }
        public void onConnected(bool connected) { SetStartEnable(connected); }

        #region Public
        /// <summary>
        /// Reloads the resources for this control and the result control, then restores the result
        /// text. In auto-sequence mode the owner title is rebuilt from the 1-based position, e.g.
        /// ListIndex 2 gives "3. " plus the name. While a test runs, the button caption is put back
        /// to Stop.
        /// </summary>
        public void UpdateLanguage()
        {
            if (resultBaseControl != null) resultBaseControl.UpdateLanguage();
            ComponentResourceManager resources = new ComponentResourceManager(GetType());
            MainForm.Instance.RefreshResources(this, resources);
            if (resultControl != null)
            {
                ComponentResourceManager resources2 = new ComponentResourceManager(resultControl.GetType());
                MainForm.Instance.RefreshResources(resultControl, resources2);
                resultControl.RestoreResultText();
            }

            if (IsAutoSequenceMode)
            {
                Owner.Text = string.Format("{0}. {1}", Owner.ListIndex + 1, GetName());
            }

            if (testing) { btnOverStart.Text = Utils.GetLangText("Stop"); }
        }

        /// <summary>
        /// Every Label whose name contains "PressureUnit" gets the unit text. Min and max for the
        /// three fields are reset from the ParametersDefault tables only when the unit index
        /// differs from the last one applied.
        /// </summary>
        public void SetPressureUnit(int currentUnit)
        {
            foreach (Label label in this.Controls.OfType<Label>())
            {
                if (label.Name.Contains("PressureUnit"))
                    label.Text = MainForm.Instance.unitTexts[currentUnit];                    
            }            
            if (resultControl != null) resultControl.SetPressureUnit(currentUnit);
            if (currentUnit != prePressureUnit)
            {
                ParametersDefault.SetParameterRange(numTargetPressure, currentUnit, (decimal)ParametersDefault.StaticPressureMax[currentUnit], (decimal)ParametersDefault.StaticPressureMin[currentUnit]);
                ParametersDefault.SetParameterRange(numThreshold1, currentUnit, (decimal)ParametersDefault.Threshold1Max[currentUnit], (decimal)ParametersDefault.Threshold1Min[currentUnit]);
                ParametersDefault.SetParameterRange(numThreshold2, currentUnit, (decimal)ParametersDefault.Threshold2Max[currentUnit], (decimal)ParametersDefault.Threshold2Min[currentUnit]);
            }
            prePressureUnit = currentUnit;
        }

        public string GetName()
        {
            return Utils.GetLangText("OverpressureName");
        }

        public int GetTestType()
        {
            return 3;
        }

        public int GetIndex()
        {
            return Owner.ListIndex;
        }

        /// <summary>
        /// The unit is applied first, so the ranges match the unit the caller asked for. Port2 is
        /// always false.
        /// </summary>
        public OverpressureSetting GetSetting(int pressureUnit)
        {
            SetPressureUnit(pressureUnit);
            OverpressureSetting setting = new OverpressureSetting()
            {
                Index = Owner.ListIndex,
                Port1 = checkBoxPort1.Checked,
                Port2 = false,
                Inflation = checkBoxInflation.Checked,
                Pressure = (double)numTargetPressure.Value,
                Threshold1 = (double)numThreshold1.Value,
                Threshold2 = (double)numThreshold2.Value,
            };

            return setting;
        }

        /// <summary>
        /// The unit is applied before the values, so each value is checked against that unit's
        /// range. NumericUpDown.Value throws ArgumentOutOfRangeException if a value falls outside
        /// Minimum or Maximum.
        /// </summary>
        public void SetSetting(OverpressureSetting setting, int pressureUnit)
        {
            SetPressureUnit(pressureUnit);

            Owner.ListIndex = setting.Index;
            checkBoxPort1.Checked = setting.Port1;
            checkBoxInflation.Checked = setting.Inflation;
            numTargetPressure.Value = (decimal)setting.Pressure;
            numThreshold1.Value = (decimal)setting.Threshold1;
            numThreshold2.Value = (decimal)setting.Threshold2;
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

        public bool CheckParameterStartable()
        {
            return true;
        }

        public bool CheckParameterSaved()
        {
            return true;
        }

        /// <summary>
        /// Takes a fresh snapshot, then stores the step at the given order with port 2 off.
        /// </summary>
        public bool SaveAutoSequence(int order)
        {
            UpdataParameters();
            return BPA700.SaveOverpressureAutoSequenceTest(inflation, pressure, threshold1, threshold2, checkBoxPort1.Checked, false, order, resultCallback);
        }

        /// <summary>
        /// The button is enabled only when the main form is connected and enable is true. It is
        /// white when enabled and the system control colour when not.
        /// </summary>
        public void SetStartEnable(bool enable)
        {
            btnOverStart.Enabled = MainForm.Instance.Connected && enable;
            if (btnOverStart.Enabled)
                btnOverStart.BackColor = Color.White;
            else
                btnOverStart.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Returns false if a test is already running or the device refuses to start. In
        /// auto-sequence mode, port 0 follows the checkbox and port 1 is turned off before the run.
        /// The fields are set to testing only after the device accepts the start.
        /// </summary>
        public bool StartTest()
        {
            if (testing) return false;

            if (IsAutoSequenceMode)
            {
                MainForm.Instance.EnablePort(0, checkBoxPort1.Checked);
                MainForm.Instance.EnablePort(1, false);
            }

            UpdataParameters();
            if (!BPA700.RunOverpressureTest(inflation, pressure, threshold1, threshold2, resultCallback))
            {
                testing = false;
                Program.ShowMessageBox(null, Utils.GetLangText("StartTestFail"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            testing = true;
            Owner.onTestStarted();
            EnableControls(false);
            btnOverStart.Text = Utils.GetLangText("Stop");
            return true;
        }

        /// <summary>
        /// Returns false when no test is running; onOverStartClick relies on this to start a test
        /// instead.
        /// </summary>
        public bool StopTest()
        {
            if (!testing) return false;

            if (resultControl != null)
                resultControl.ClearResultText();
            TestCompleted();
            return true;
        }

        public TestResultBaseControl GetResultControl() { return resultBaseControl; }

        /// <summary>
        /// In auto-sequence mode the port box is shown and the start button is hidden; otherwise
        /// the reverse.
        /// </summary>
        public void AutoSequence(bool enable)
        {
            IsAutoSequenceMode = enable;

            checkBoxPort1.Visible = enable;
            btnOverStart.Visible = !enable;            
        }

        public void SetResultControl(Control control)
        {    
            if (resultBaseControl == null)
            {
                resultBaseControl = new TestResultBaseControl(expandHeight);
                resultBaseControl.SetGraphPressureUnit(MainForm.Instance.CurrentPressureUnit);
            }

            if (resultControl == null)
            {
                resultControl = new OverPressureResultControl();
                resultControl.ClearResultText();
            }

            control.Controls.Clear();
            control.Controls.Add(resultBaseControl);

            resultBaseControl.Dock = DockStyle.Fill;
            resultBaseControl.SetResultTestControl(resultControl);
            resultBaseControl.SetRefLineY(0, (double)numThreshold1.Value);
            resultBaseControl.SetRefLineY(1, (double)numThreshold2.Value);

            resultBaseControl.DrawRefLine(0, true);
            resultBaseControl.DrawRefLine(1, true);
        }
        #endregion

        #region Private
        /// <summary>
        /// The gradient runs between two equal colours, so the result is a solid ControlLight fill.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            Brush backBrush;
            backBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(0, this.ClientRectangle.Height), SystemColors.ControlLight, SystemColors.ControlLight);
            pe.Graphics.FillRectangle(backBrush, this.ClientRectangle);
        }
       
        private void UpdataParameters()
        {
            inflation = checkBoxInflation.Checked;
            pressure = (double)numTargetPressure.Value;
            threshold1 = (double)numThreshold1.Value;
            threshold2 = (double)numThreshold2.Value;
        }

        /// <summary>
        /// When enabling, the target pressure field is turned on only if inflation is checked. The
        /// threshold fields are turned on regardless.
        /// </summary>
        private void EnableControls(bool enable)
        {            
            checkBoxInflation.Enabled = enable;
            if (checkBoxInflation.Checked) numTargetPressure.Enabled = enable;
            numThreshold1.Enabled = enable;
            numThreshold2.Enabled = enable;

            checkBoxPort1.Enabled = enable;
        }		

        /// <summary>
        /// The testing guard makes a second call do nothing; this matters because both StopTest and
        /// a Finish callback can reach it. It also turns off the owner's countdown and fits the
        /// graph axes.
        /// </summary>
        private void TestCompleted()
        {
            if (!testing) return;

            BPA700.StopTest();
            btnOverStart.Text = Utils.GetLangText("Start");
            testing = false;
            EnableControls(true); 
            
            Owner.onTestCompleted();            
            Owner.IsCountDownMode = false;

            GetResultControl().FitAxisToGraph();
        }
        #endregion

        #region UI
        /// <summary>
        /// A single button toggles the test: if StopTest ends a running test, no new test starts.
        /// </summary>
        private void onOverStartClick(object sender, EventArgs e)
        {
            if (StopTest()) return;            

            StartTest();
        }
     
        /// <summary>
        /// Each status is marshalled to the UI thread. Wait starts the owner's countdown with the
        /// given time, Busy ends the countdown, and Finish shows the measured values before
        /// completing the test. Any other status is ignored.
        /// </summary>
        private void ResultHandler(BPAStatus status, double waitTime, double peakPressure, double inflatableTime, double deflationTime, double totalTime, double overTime, double over10Time)
        {
            if (status == BPAStatus.Wait)
            {
                this.BeginInvoke((MethodInvoker)(() => { Owner.IsCountDownMode = true; Owner.SetWaitTime(waitTime); }));
            }
            else if (status == BPAStatus.Busy)//測試中
            {
                this.BeginInvoke((MethodInvoker)(() => { Owner.IsCountDownMode = false; }));
            }
            else if (status == BPAStatus.Finish)//完成                
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    resultControl.UpdateResultText(peakPressure, inflatableTime, deflationTime, totalTime, overTime, over10Time);
                    TestCompleted();
                }));
            }
        }

        /// <summary>
        /// After construction, only the target pressure field follows this box; the thresholds stay
        /// as they are.
        /// </summary>
        private void onInflationCheckedChanged(object sender, EventArgs e)
        {
            edited = true;
            numTargetPressure.Enabled = checkBoxInflation.Checked;
        }

        private void onThreshold2ValueChanged(object sender, EventArgs e)
        {
            edited = true;
            if (resultBaseControl != null)
                resultBaseControl.SetRefLineY(1, (double)numThreshold2.Value);
        }

        private void onTargetPressureValueChanged(object sender, EventArgs e) { edited = true; }
        private void onPortCheckedChanged(object sender, EventArgs e) { edited = true; }
        private void onThreshold1ValueChanged(object sender, EventArgs e)
        {
            edited = true;
            if (resultBaseControl != null)
                resultBaseControl.SetRefLineY(0, (double)numThreshold1.Value);
        }
        #endregion
    }
}
