/*
 * Lets the user set up and run one blood-pressure simulation test item, either as a direct test or
 * as a step in an automatic sequence. The user picks a method (default parameters or a customized
 * envelope), an adult or neonatal waveform, pressures, envelope shifts, heart rate and pulse
 * volume. These are copied into defaultParam or envelopeCustomized and handed to BPA700 on a
 * background thread. Results come back through ResultHandler and are marshalled to the UI thread
 * with BeginInvoke. StopTest saves the graph data, a graph image and a CSV of the parameters under
 * one timestamped path. A change of pressure unit converts every stored pressure and re-ranges the
 * numeric controls, with their ValueChanged handlers detached while it does so.
 */
using System;
using System.Collections;
using System.Linq;
using System.Drawing.Printing;
using System.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using ZedGraph;
using Label = System.Windows.Forms.Label;
using PelbeNor;
using MivoZa;

namespace PrivoTo
{
    public partial class BPTestControl : UserControl, ITestItem
    {
        /// <summary>
        /// Host group box for this item. GetIndex, GetSetting, SetSetting, StartTest and
        /// TestCompleted use it directly, so it must be set before any of them runs. The
        /// method-type handler is the only place that checks it for null.
        /// </summary>
        public CollapsibleGroupBox Owner { get; set; }
        /// <summary>
        /// Parameters for the Default method. The constructor assigns its members without ever
        /// creating it, which only works if BPCommon is a value type, so assignments between this
        /// field and defaultAdult or defaultNeonatal copy the values. The waveform handler swaps it
        /// with one of those two saved copies.
        /// </summary>
        public BPCommon defaultParam;
        /// <summary>
        /// Saved adult copy of defaultParam. It is refreshed only when the waveform changes from
        /// adult to neonatal, or by a unit conversion.
        /// </summary>
        public BPCommon defaultAdult;
        /// <summary>
        /// Saved neonatal copy of defaultParam. It is refreshed only when the waveform changes from
        /// neonatal to adult, or by a unit conversion.
        /// </summary>
        public BPCommon defaultNeonatal;
        /// <summary>
        /// Parameters for the Linear (customized) method. Its Header holds the same kind of values
        /// as defaultParam, and the other fields are the envelope points checked by the second
        /// CheckParameterRange overload.
        /// </summary>
        public BPEnvelopeCustomized envelopeCustomized;
        /// <summary>
        /// Mirrors comboBoxMethodType.SelectedIndex through a cast, so BPMethodType.Default and
        /// Linear must equal the combo indexes 0 and 1, which AutoSequence guarantees. It is also
        /// used as the index into presetIndex.
        /// </summary>
        private BPMethodType currentMethodType = BPMethodType.Default;
        /// <summary>
        /// True from StartTest until TestCompleted. StartTest, StopTest and TestCompleted check it
        /// so that a second start, or a second stop, does nothing.
        /// </summary>
        private bool testing = false;
        /// <summary>
        /// Set by every input handler and cleared only through ClearEditedFlag, so IsEdited reports
        /// any change since the owner last cleared it.
        /// </summary>
        private bool edited = false;
        /// <summary>
        /// Thread running the blocking BPA700 call. The thread sets this field back to null itself
        /// once the call returns.
        /// </summary>
        private Thread runThread;

        /// <summary>
        /// The result view and its base container below are both created lazily in
        /// SetResultControl. Until that has run they are null, and StopTest and SaveParameterToFile
        /// then fail.
        /// </summary>
        private BPTestResultControl resultControl;
        private TestResultBaseControl resultBaseControl;
        /// <summary>
        /// Built once in the constructor and passed to every BPA700 run and to every auto-sequence
        /// save.
        /// </summary>
        private BPTestCallback resultCallback;
        /// <summary>
        /// Index of the adult entry in comboBoxWaveform. Any other index is treated as neonatal.
        /// </summary>
        private const int adult = 0;
        private const int neonatal = 1;
        /// <summary>
        /// Base file name of the last saved result, set in StopTest as a yyyyMMdd_HHmmss timestamp
        /// followed by "_BP".
        /// </summary>
        public string OutputFileName { get; set; }

        /// <summary>
        /// Remembered preset selection for each method type, indexed by (int)currentMethodType. A
        /// value of -1 means no preset, for example after a pressure was edited by hand.
        /// </summary>
        private int[] presetIndex = new int[2] { -1, -1 };
        /// <summary>
        /// Preset items rebuilt by UpdatePresetValue. They stay null until that first runs, and the
        /// waveform handler iterates them when switching modes, so SetPressureUnit must have been
        /// called before the waveform is changed.
        /// </summary>
        private ComboboxItem[] itemAdult;
        private ComboboxItem[] itemNeonatal;
        /// <summary>
        /// Unit the stored parameters are currently in. It indexes the ParametersDefault tables and
        /// is updated only at the end of SetPressureUnit.
        /// </summary>
        private int pressureUnit = 0;
        /// <summary>
        /// Unit from the previous SetPressureUnit call. It starts at 0, so a first call with unit 0
        /// converts nothing.
        /// </summary>
        private int prePressureUnit = 0;
        /// <summary>
        /// Heights of the graph reference line for the adult and the child waveform. They start in
        /// the unit with index 0 and are scaled by MMHG_TO_KPA whenever the unit changes.
        /// </summary>
        private double adultRefLineValue = 15;
        private double childRefLineValue = 5;
        private double preEnvelopeSystolic;
        private double preEnvelopeDiastolic;
        /// <summary>
        /// Height handed to the TestResultBaseControl constructor.
        /// </summary>
        private int expandHeight = 150;
        private bool IsAutoSequenceMode = false;
        /// <summary>
        /// Follows the waveform combo. It decides which preset list is shown, which saved default
        /// set is active and which reference line value is drawn.
        /// </summary>
        private bool isAdultMode = true;
        /// <summary>
        /// Backing field of Instance. It is overwritten by each constructor call, so it points at
        /// the most recently created control.
        /// </summary>
        private static BPTestControl BloodTestControl;

        // Adult mode values
        private float[] presetsSystolicAdult = new float[] { 60, 80, 100, 120, 150, 200, 255 };
        /// <summary>
        /// Parallel preset tables: entry i of the systolic, diastolic and MAP arrays together make
        /// one preset, and the KPa arrays hold the same presets in the other unit.
        /// UpdatePresetValue walks all of them using the systolic array's length, so each table in
        /// a group must have the same number of entries (7 adult, 6 neonatal).
        /// </summary>
        private float[] presetsDiastolicAdult = new float[] { 30, 50, 65, 80, 100, 150, 195 };
        private float[] presetsSystolicAdultKPa = new float[] { (float)7.9, (float)10.6, (float)13.3, (float)15.9, (float)19.9, (float)26.6, (float)33.9 };
        private float[] presetsDiastolicAdultKPa = new float[] { (float)3.9, (float)6.6, (float)8.6, (float)10.6, (float)13.3, (float)19.9, (float)25.9 };
        private float[] presetsMAPAdult = new float[] { 40, 60, 77, 93, 117, 167, 215 };
        private float[] presetsMAPAdultKPa = new float[] { (float)5.3, (float)7.9, (float)10.2, (float)12.3, (float)15.5, (float)22.2, (float)28.6 };
        
        // Neonatal mode values
        private float[] presetsSystolicNeonatal = new float[] { 35, 60, 80, 100, 120, 150 };
        /// <summary>
        /// Neonatal counterparts of the adult tables. All six arrays must stay the same length as
        /// presetsSystolicNeonatal.
        /// </summary>
        private float[] presetsDiastolicNeonatal = new float[] { 15, 30, 50, 65, 80, 100 };
        private float[] presetsSystolicNeonatalKPa = new float[] { (float)4.6, (float)7.9, (float)10.6, (float)13.3, (float)15.9, (float)19.9 };
        private float[] presetsDiastolicNeonatalKPa = new float[] { (float)1.9, (float)3.9, (float)6.6, (float)8.6, (float)10.6, (float)13.3 };
        private float[] presetsMAPNeonatal = new float[] { 22, 40, 60, 77, 93, 117 };
        private float[] presetsMAPNeonatalKPa = new float[] { (float)2.9, (float)5.3, (float)7.9, (float)10.2, (float)12.3, (float)15.5 };

        /// <summary>
        /// Fills the three parameter sets from ParametersDefault in the main form's current unit,
        /// or in unit 0 when there is no main form yet. Only after that does it build the controls,
        /// so the combo selections made at the end can push defaultParam into the numeric controls.
        /// </summary>
        public BPTestControl(bool autoSequenceMode = false)
        {
            if (MainForm.Instance != null)
            {
                pressureUnit = MainForm.Instance.CurrentPressureUnit;
            }

            defaultParam.MethodType = BPMethodType.Default;
            // The Systolic and Diastolic tables are indexed by unit for adult values and by 2 +
            // unit for neonatal values (see below). The envelope-shift tables are indexed by unit
            // alone.
            defaultParam.Systolic = ParametersDefault.Systolic[pressureUnit];
            defaultParam.Diastolic = ParametersDefault.Diastolic[pressureUnit];
            defaultParam.EnvelopSystolic = ParametersDefault.EnvelopSystolic[pressureUnit];
            defaultParam.EnvelopDiastolic = ParametersDefault.EnvelopDiastolic[pressureUnit];
            // Pulse volume and heart rate are indexed by body mode, not by unit.
            defaultParam.PulseVolume = ParametersDefault.PulseVolume[(int)BodyModeEnum.Adult];
            defaultParam.HeartRate = ParametersDefault.HeartRate[(int)BodyModeEnum.Adult];
            // Saves the adult set as a separate copy, so later edits to defaultParam do not touch
            // it.
            defaultAdult = defaultParam;

            defaultNeonatal.MethodType = BPMethodType.Default;
            defaultNeonatal.Systolic = ParametersDefault.Systolic[2 + pressureUnit];
            defaultNeonatal.Diastolic = ParametersDefault.Diastolic[2 + pressureUnit];
            defaultNeonatal.EnvelopSystolic = ParametersDefault.EnvelopSystolic[pressureUnit];
            defaultNeonatal.EnvelopDiastolic = ParametersDefault.EnvelopDiastolic[pressureUnit];
            defaultNeonatal.PulseVolume = ParametersDefault.PulseVolume[(int)BodyModeEnum.Neonatal];
            defaultNeonatal.HeartRate = ParametersDefault.HeartRate[(int)BodyModeEnum.Neonatal];

            // The envelope header starts as a copy of the adult defaults, marked as Linear. The
            // envelope points and rate percentages come from their own default tables.
            envelopeCustomized.Header = new BPCommon();
            envelopeCustomized.Header = defaultAdult;
            envelopeCustomized.Header.MethodType = BPMethodType.Linear;
            envelopeCustomized.SettingPoint2 = ParametersDefault.SettingPoint2[pressureUnit];
            envelopeCustomized.StartPressure = ParametersDefault.StartPressure[pressureUnit];
            envelopeCustomized.MeanArterialPressure2 = ParametersDefault.MeanArterialPressure2[pressureUnit];
            envelopeCustomized.MeanArterialPressure1 = ParametersDefault.MeanArterialPressure1[pressureUnit];
            envelopeCustomized.EndPressure = ParametersDefault.EndPressure[pressureUnit];
            envelopeCustomized.SettingPoint1 = ParametersDefault.SettingPoint1[pressureUnit];
            envelopeCustomized.OffsetRate = ParametersDefault.OffsetRate;
            envelopeCustomized.SystolicRate = ParametersDefault.SystolicRate;
            envelopeCustomized.MeanAriterialRate2 = ParametersDefault.MeanAriterialRate2;
            envelopeCustomized.MeanAriterialRate1 = ParametersDefault.MeanAriterialRate1;
            envelopeCustomized.DiastolicRate = ParametersDefault.DiastolicRate;

            // Designer setup wires the event handlers, so every SelectedIndex assignment below
            // already runs the matching handler.
            InitializeComponent();
            BloodTestControl = this;
            resultCallback = new BPTestCallback(ResultHandler);

            // With isAdultMode already true and the adult index selected, the waveform handler
            // skips the swap and only calls SetParamToUI, loading defaultParam into the numeric
            // controls.
            comboBoxWaveform.SelectedIndex = 0;
            // Runs the method-type handler for Default. It sets the pressure ranges, reloads
            // defaultParam from defaultAdult and applies presetIndex[0], which is -1. The preset
            // list is still empty here.
            comboBoxMethodType.SelectedIndex = 0;
            btnManualSetting.NormalImage = Properties.Resources.ManuallyAdjustEnvelope_30x24px;
			btnManualSetting.HoverImage = Properties.Resources.ManuallyAdjustEnvelope_30x24px_mouseOn;
			btnManualSetting.PressImage = Properties.Resources.ManuallyAdjustEnvelope_30x24px_mouseDown;
			btnManualSetting.DisableImage = Properties.Resources.ManuallyAdjustEnvelope_30x24px_disable;
            // Rebuilds the method list so that its item order matches the BPMethodType values, and
            // shows or hides the port checkbox and the start button.
            AutoSequence(autoSequenceMode);
        }

        public static BPTestControl Instance
        {
            get
            {
                return BloodTestControl;
            }
        }

        /// <summary>
        /// Replaces the whole envelope and then, on the UI thread, writes its header into the
        /// numeric controls. BeginInvoke lets callers on other threads use it, but it needs the
        /// control's handle to exist. Each Value assignment runs the matching ValueChanged handler,
        /// which in Linear mode validates against the new envelope and writes the value back into
        /// Header. Each value must lie within the control's Minimum and Maximum, or NumericUpDown
        /// throws. The preset selection is cleared because the new values need not match any
        /// preset.
        /// </summary>
        public void UpdateEnvelope(BPEnvelopeCustomized custom)
        {
            envelopeCustomized = custom;

            this.BeginInvoke((MethodInvoker)delegate
            {
                numSystolic.Value = (decimal)envelopeCustomized.Header.Systolic;
                numDiastolic.Value = (decimal)envelopeCustomized.Header.Diastolic;
                numEnvelopeSystolic.Value = (decimal)envelopeCustomized.Header.EnvelopSystolic;
                numEnvelopeDiastolic.Value = (decimal)envelopeCustomized.Header.EnvelopDiastolic;
                comboBoxPreset.SelectedIndex = -1;
                presetIndex[(int)currentMethodType] = -1;
            });
        }

        /// <summary>
        /// Checks a systolic or diastolic value for the Default method against absolute limits and
        /// against the rule that systolic plus its shift must stay above diastolic plus its shift.
        /// It returns false with a corrected value in modifyValue; any other index passes
        /// unchanged.
        /// </summary>
        public bool CheckParameterRange(BPCommon common, CheckXIndex index, double value, out double modifyValue)
        {
            // Values are rounded to as many decimals as the unit index (0 or 1), and a correction
            // steps by 1 or 0.1 to match. The local unit comes from the main form, while the limit
            // tables below are read with the field this.pressureUnit.
            int pressureUnit = MainForm.Instance.CurrentPressureUnit;
            double max = 0, min = 0;
            double increment = (pressureUnit == 1) ? 0.1 : 1;
            modifyValue = value;
            double value1 = Math.Round(value, pressureUnit);

            if (index == CheckXIndex.Systolic)
            {
                // Worked case: diastolic 80 with both shifts 0 and a requested systolic of 80. It
                // passes the absolute limits (if the table allows 80), but 80 + 0 <= 80 + 0, so
                // modifyValue becomes 81 and the result is false.
                double pointStart1 = Math.Round(value1 + common.EnvelopSystolic, pressureUnit);
                min = ParametersDefault.SystolicMin[this.pressureUnit];
                max = ParametersDefault.SystolicMax[this.pressureUnit];

                if (value1 > max)
                {
                    modifyValue = max;
                    return false;
                }
                else if (value1 < min)
                {
                    modifyValue = min;
                    return false;
                }
                else
                {
                    double max2 = Math.Round(common.Diastolic + common.EnvelopDiastolic, pressureUnit);
                    if (pointStart1 <= max2)
                    {
                        modifyValue = max2 + increment;
                        return false;
                    }
                }
            } else if (index == CheckXIndex.Diastolic)
            {
                // The diastolic plus its shift must not be negative and must stay below systolic
                // plus its shift. With systolic 120 and a diastolic of 120, the result is false
                // with 119.
                double value2 = Math.Round(value1 + common.EnvelopDiastolic, pressureUnit);
                min = ParametersDefault.DiastolicMin[this.pressureUnit];
                max = ParametersDefault.DiastolicMax[this.pressureUnit];

                if (value1 > max)
                {
                    modifyValue = max;
                    return false;
                }
                else if (value1 < min)
                {
                    modifyValue = min;
                    return false;
                }
                else if (value2 < 0)
                {
                    modifyValue = 0;
                    return false;
                }
                else
                {
                    double min2 = Math.Round(common.Systolic + common.EnvelopSystolic, pressureUnit);
                    if (value2 >= min2)
                    {
                        modifyValue = min2 - increment;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks one point of a customized envelope against its neighbours. The chain kept is 0
        /// &lt;= SettingPoint1 &lt; EndPressure &lt; Diastolic+shift &lt; MAP1 &lt; MAP2 &lt;
        /// Systolic+shift &lt; Pstart value &lt; SettingPoint2, plus the customize limits on the
        /// shifted systolic and diastolic. On failure modifyValue is placed one increment inside
        /// the violated bound.
        /// </summary>
        public bool CheckParameterRange(BPEnvelopeCustomized custom, CheckXIndex index, double value, out double modifyValue)
        {
            int pressureUnit = MainForm.Instance.CurrentPressureUnit;
            double max = 0, min = 0;
            double increment = (pressureUnit == 1) ? 0.1 : 1;
            double value1 = Math.Round(value, pressureUnit);
            modifyValue = value;
            
            // Prec must lie strictly above StartPressure. It has no upper bound here.
            if (index == CheckXIndex.Prec)
            {
                min = Math.Round(custom.StartPressure, pressureUnit);

                if (value1 <= min)
                {
                    modifyValue = min + increment;
                    return false;
                }
            }
            else if (index == CheckXIndex.Pstart)
            {
                min = Math.Round(custom.Header.Systolic + custom.Header.EnvelopSystolic, pressureUnit);
                max = Math.Round(custom.SettingPoint2, pressureUnit);
                if (value1 >= max)
                {
                    modifyValue = max - increment;
                    return false;
                }
                else if (value1 <= min)
                {
                    modifyValue = min + increment;
                    return false;
                }
            }
            else if (index == CheckXIndex.Systolic)
            {
                // Here the comparisons use the shifted value (value + EnvelopSystolic), and the
                // corrections are derived from those shifted bounds.
                min = Math.Round(custom.MeanArterialPressure2, pressureUnit);
                max = Math.Round(custom.StartPressure, pressureUnit);
                double value2 = Math.Round(value1 + custom.Header.EnvelopSystolic, pressureUnit);

                if (value2 >= max)
                {
                    modifyValue = max - increment;
                    return false;
                }
                else if (value2 <= min)
                {
                    modifyValue = min + increment;
                    return false;
                }
                else if (value2 > ParametersDefault.SystolicCustomizeMax[this.pressureUnit])
                {
                    modifyValue = ParametersDefault.SystolicCustomizeMax[this.pressureUnit];
                    return false;
                }
                else if (value2 < ParametersDefault.SystolicCustomizeMin[this.pressureUnit])
                {
                    modifyValue = ParametersDefault.SystolicCustomizeMin[this.pressureUnit];
                    return false;
                }
                else
                {
                    double max2 = Math.Round(custom.Header.Diastolic + custom.Header.EnvelopDiastolic, pressureUnit);
                    if (value2 <= max2)
                    {
                        modifyValue = max2 + increment;
                        return false;
                    }
                }
            }
            else if (index == CheckXIndex.MAP2)
            {
                // Worked case: MAP1 70 with systolic 120 and shift 0. A requested MAP2 of 125 is
                // at or above 120, so the result is false with 119. A request of 70 gives 71.
                min = Math.Round(custom.MeanArterialPressure1, pressureUnit);
                max = Math.Round(custom.Header.Systolic + custom.Header.EnvelopSystolic, pressureUnit);
                if (value1 >= max)
                {
                    modifyValue = max - increment;
                    return false;
                }
                else if (value1 <= min)
                {
                    modifyValue = min + increment;
                    return false;
                }
            }
            else if (index == CheckXIndex.MAP1)
            {
                min = Math.Round(custom.Header.Diastolic + custom.Header.EnvelopDiastolic, pressureUnit);
                max = Math.Round(custom.MeanArterialPressure2, pressureUnit);
                if (value1 >= max)
                {
                    modifyValue = max - increment;
                    return false;
                }
                else if (value1 <= min)
                {
                    modifyValue = min + increment;
                    return false;
                }
            }
            else if (index == CheckXIndex.Diastolic)
            {
                min = Math.Round(custom.EndPressure, pressureUnit);
                max = Math.Round(custom.MeanArterialPressure1, pressureUnit);
                double value2 = Math.Round(value1 + custom.Header.EnvelopDiastolic, pressureUnit);

                if (value2 >= max)
                {
                    modifyValue = max - increment;
                    return false;
                }
                else if (value2 <= min)
                {
                    modifyValue = min + increment;
                    return false;
                }
                else if (value2 > ParametersDefault.DiastolicCustomizeMax[this.pressureUnit])
                {
                    modifyValue = ParametersDefault.DiastolicCustomizeMax[this.pressureUnit];
                    return false;
                }
                else if (value2 < ParametersDefault.DiastolicCustomizeMin[this.pressureUnit])
                {
                    modifyValue = ParametersDefault.DiastolicCustomizeMin[this.pressureUnit];
                    return false;
                }
                else
                {
                    double min2 = Math.Round(custom.Header.Systolic + custom.Header.EnvelopSystolic, pressureUnit);
                    if (value2 >= min2)
                    {
                        modifyValue = min2 - increment;
                        return false;
                    }
                }
            }
            else if (index == CheckXIndex.Pend)
            {
                min = Math.Round(custom.SettingPoint1, pressureUnit);
                max = Math.Round(custom.Header.Diastolic + custom.Header.EnvelopDiastolic, pressureUnit);
                if (value1 >= max)
                {
                    modifyValue = max - increment;
                    return false;
                }
                else if (value1 <= min)
                {
                    modifyValue = min + increment;
                    return false;
                }
            }
            else if (index == CheckXIndex.SettingPoint1)
            {
                // SettingPoint1 may be 0 itself but not negative, and it must stay below
                // EndPressure.
                min = 0;
                max = Math.Round(custom.EndPressure, pressureUnit);

                if (value1 >= max)
                {
                    modifyValue = max - increment;
                    return false;
                }
                else if (value1 < min)
                {
                    modifyValue = min + increment;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Follows the device connection state. Without the envelope licence the method is forced
        /// back to Default, which runs the method-type handler.
        /// </summary>
        public void onConnected(bool connected)
        {
            SetStartEnable(connected);

            if (!Licence.SupportEnvelope)
            {
                comboBoxMethodType.SelectedIndex = (int)BPMethodType.Default;
            }
        }

        /// <summary>
        /// Re-applies localized texts to this control and its result views. When it is part of a
        /// sequence it renumbers the owner's title from its list position.
        /// </summary>
        public void UpdateLanguage()
        {
            if (resultBaseControl != null)
            {
                resultBaseControl.UpdateLanguage();
            }

            ComponentResourceManager resources = new ComponentResourceManager(GetType());
            MainForm.Instance.RefreshResources(this, resources);

            if (resultControl != null)
            {
                resultControl.UpdateLanguage();
            }

            if (IsAutoSequenceMode)
            {
                Owner.Text = String.Format("{0}. {1}", Owner.ListIndex + 1, GetName());
            }

            // While a test runs, the start button shows "Stop" whatever text the resources
            // supplied.
            if (testing)
            {
                btnBPStart.Text = Utils.GetLangText("Stop");
            }

            CheckStartBtnEnable();
        }

        /// <summary>
        /// Switches every stored pressure to currentUnit, re-ranges the pressure controls, rebuilds
        /// the preset list and updates the graph. Conversion happens only when the unit differs
        /// from the previous call, so repeating a unit is harmless.
        /// </summary>
        public void SetPressureUnit(int currentUnit)
        {
            IEnumerable<Label> labels = Controls.OfType<Label>();
            foreach (Label label in labels)
            {
                // Only labels whose name contains "PressureUnit" get the unit text. label3, label4
                // and label8 keep their resource text.
                if (label.Name.Contains("PressureUnit"))
                {
                    label.Text = MainForm.Instance.unitTexts[currentUnit];
                }
            }

            if (currentUnit != prePressureUnit)
            {
                // Both branches convert the same fields with the same call. They differ only in
                // how the reference line values are scaled: multiplied by MMHG_TO_KPA when moving
                // to kPa, divided by it otherwise. Rate percentages and heart rate are not
                // converted.
                if (currentUnit == (int)PressureUnitEnum.KPa)
                {
                    ParametersDefault.SwitchPressureUnit(ref defaultParam.Systolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref defaultParam.Diastolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref defaultParam.EnvelopSystolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref defaultParam.EnvelopDiastolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.Header.Systolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.Header.Diastolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.Header.EnvelopSystolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.Header.EnvelopDiastolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.SettingPoint2, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.StartPressure, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.MeanArterialPressure2, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.MeanArterialPressure1, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.EndPressure, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.SettingPoint1, currentUnit);

                    adultRefLineValue = adultRefLineValue * ParametersDefault.MMHG_TO_KPA;
                    childRefLineValue = childRefLineValue * ParametersDefault.MMHG_TO_KPA;
                }
                else
                {
                    ParametersDefault.SwitchPressureUnit(ref defaultParam.Systolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref defaultParam.Diastolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref defaultParam.EnvelopSystolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref defaultParam.EnvelopDiastolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.Header.Systolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.Header.Diastolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.Header.EnvelopSystolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.Header.EnvelopDiastolic, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.SettingPoint2, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.StartPressure, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.MeanArterialPressure2, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.MeanArterialPressure1, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.EndPressure, currentUnit);
                    ParametersDefault.SwitchPressureUnit(ref envelopeCustomized.SettingPoint1, currentUnit);

                    adultRefLineValue = adultRefLineValue / ParametersDefault.MMHG_TO_KPA;
                    childRefLineValue = childRefLineValue / ParametersDefault.MMHG_TO_KPA;
                }

                // The handlers are detached while ranges change, so any ValueChanged raised by new
                // limits does not run the range checks and write partly converted values back into
                // defaultParam or the envelope.
                this.numSystolic.ValueChanged -= new System.EventHandler(this.onSystolicValueChanged);
                this.numDiastolic.ValueChanged -= new System.EventHandler(this.onDiastolicValueChanged);
                this.numEnvelopeSystolic.ValueChanged -= new System.EventHandler(this.onSystolicShiftValueChanged);
                this.numEnvelopeDiastolic.ValueChanged -= new System.EventHandler(this.onDiastolicShiftValueChanged);

                // The Linear method uses the narrower customize limits for systolic and diastolic.
                // Any other method uses the ordinary limits, matching what the method-type handler
                // sets.
                if (comboBoxMethodType.SelectedIndex == (int)BPMethodType.Linear)
                {
                    ParametersDefault.SetParameterRange(numSystolic,
                        currentUnit,
                        (decimal)ParametersDefault.SystolicCustomizeMax[currentUnit],
                        (decimal)ParametersDefault.SystolicCustomizeMin[currentUnit]);
                    ParametersDefault.SetParameterRange(numDiastolic,
                        currentUnit,
                        (decimal)ParametersDefault.DiastolicCustomizeMax[currentUnit],
                        (decimal)ParametersDefault.DiastolicCustomizeMin[currentUnit]);
                }
                else
                {
                    ParametersDefault.SetParameterRange(numSystolic,
                        currentUnit,
                        (decimal)ParametersDefault.SystolicMax[currentUnit],
                        (decimal)ParametersDefault.SystolicMin[currentUnit]);
                    ParametersDefault.SetParameterRange(numDiastolic,
                        currentUnit,
                        (decimal)ParametersDefault.DiastolicMax[currentUnit],
                        (decimal)ParametersDefault.DiastolicMin[currentUnit]);
                }

                ParametersDefault.SetParameterRange(numEnvelopeSystolic,
                    currentUnit,
                    (decimal)ParametersDefault.EnvelopeMax[currentUnit],
                    (decimal)ParametersDefault.EnvelopeMin[currentUnit]);
                ParametersDefault.SetParameterRange(numEnvelopeDiastolic,
                    currentUnit,
                    (decimal)ParametersDefault.EnvelopeMax[currentUnit],
                    (decimal)ParametersDefault.EnvelopeMin[currentUnit]);

                this.numSystolic.ValueChanged += new System.EventHandler(this.onSystolicValueChanged);
                this.numDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicValueChanged);
                this.numEnvelopeSystolic.ValueChanged += new System.EventHandler(this.onSystolicShiftValueChanged);
                this.numEnvelopeDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicShiftValueChanged);

                // The saved adult and neonatal copies are converted separately, because
                // defaultParam is an independent copy of one of them.
                ParametersDefault.SwitchPressureUnit(ref defaultNeonatal.Systolic, currentUnit);
                ParametersDefault.SwitchPressureUnit(ref defaultNeonatal.Diastolic, currentUnit);
                ParametersDefault.SwitchPressureUnit(ref defaultNeonatal.EnvelopSystolic, currentUnit);
                ParametersDefault.SwitchPressureUnit(ref defaultNeonatal.EnvelopDiastolic, currentUnit);

                ParametersDefault.SwitchPressureUnit(ref defaultAdult.Systolic, currentUnit);
                ParametersDefault.SwitchPressureUnit(ref defaultAdult.Diastolic, currentUnit);
                ParametersDefault.SwitchPressureUnit(ref defaultAdult.EnvelopSystolic, currentUnit);
                ParametersDefault.SwitchPressureUnit(ref defaultAdult.EnvelopDiastolic, currentUnit);
            }
            prePressureUnit = currentUnit;
            // Runs on every call, even without a unit change. It reads the unit from the main
            // form, not from currentUnit, and clears the preset list and its selection.
            UpdatePresetValue();

            if (resultBaseControl != null)
            {
                resultBaseControl.SetRefLineY(0, isAdultMode ? adultRefLineValue : childRefLineValue);
            }
            if (resultControl != null)
            {
                resultControl.SetPressureUnit(currentUnit);
            }

            // Updated last, so the limit lookups during this call still see the old unit.
            pressureUnit = currentUnit;
        }

        public string GetName()
        {
            return Utils.GetLangText("BloodPressureName");
        }

        public int GetTestType()
        {
            // Identifies this item to the sequence as a BPA700 test.
            return (int)DeviceTypeEnum.BPA700;
        }

        public int GetIndex()
        {
            return Owner.ListIndex;
        }

        /// <summary>
        /// Copies the controls into defaultParam or envelopeCustomized, then converts them to
        /// pressureUnit, so the setting is what the item shows, in the requested unit. Port2 is
        /// always false.
        /// </summary>
        public BloodPressureSetting GetSetting(int pressureUnit)
        {
            CopyControlsToParameters();
            SetPressureUnit(pressureUnit);

            BloodPressureSetting setting = new BloodPressureSetting();
            setting.Index = Owner.ListIndex;
            setting.Port1 = checkBoxPort1.Checked;
            setting.Port2 = false;
            // The method is stored as the combo index, the same value as BPMethodType.
            setting.method = comboBoxMethodType.SelectedIndex;
            // Both parameter sets are returned whatever the method is. Only the one matching the
            // method reflects the controls.
            setting.common = defaultParam;
            setting.envelope = envelopeCustomized;
            
            return setting;
        }

        /// <summary>
        /// Loads a saved setting into the controls. It returns false, leaving everything unchanged,
        /// only when a Linear setting needs the envelope licence and the activation dialog is
        /// cancelled.
        /// </summary>
        public bool SetSetting(BloodPressureSetting setting, int pressureUnit)
        {
            if (setting.method == (int)BPMethodType.Linear && !Licence.SupportEnvelope)
            {
                DialogResult dlgRes = new ActivateLicenseForm(LicenceFeature.LicenseEnvelope, false)
                {
                    TrialEnabled = false
                }.ShowDialog();
                if (dlgRes == DialogResult.Cancel)
                {
                    return false;
                }
            }

            // Converts stored values and control ranges to the setting's unit first, so the values
            // written below fall inside the right ranges. NumericUpDown throws for a value outside
            // them.
            SetPressureUnit(pressureUnit);
            Owner.ListIndex = setting.Index;
            checkBoxPort1.Checked = setting.Port1;
            // Runs the method-type handler, which sets ranges and loads stored values. Those
            // values are then overwritten by the assignments below.
            comboBoxMethodType.SelectedIndex = setting.method;

            if (setting.method == (int)BPMethodType.Default)
            {
                // Each assignment runs its ValueChanged handler, which validates and stores into
                // defaultParam and clears the preset. The final assignment of setting.common then
                // replaces all of that with the saved values.
                this.numSystolic.Value = (decimal)setting.common.Systolic;
                this.numDiastolic.Value = (decimal)setting.common.Diastolic;
                this.numPulseVolume.Value = (decimal)setting.common.PulseVolume;
                this.numHeartRate.Value = (decimal)setting.common.HeartRate;
                this.numEnvelopeSystolic.Value = (decimal)setting.common.EnvelopSystolic;
                this.numEnvelopeDiastolic.Value = (decimal)setting.common.EnvelopDiastolic;
                this.defaultParam = setting.common;
            }
            else if (setting.method == (int)BPMethodType.Linear)
            {
                this.numSystolic.Value = (decimal)setting.envelope.Header.Systolic;
                this.numDiastolic.Value = (decimal)setting.envelope.Header.Diastolic;
                this.numPulseVolume.Value = (decimal)setting.envelope.Header.PulseVolume;
                this.numHeartRate.Value = (decimal)setting.envelope.Header.HeartRate;
                this.numEnvelopeSystolic.Value = (decimal)setting.envelope.Header.EnvelopSystolic;
                this.numEnvelopeDiastolic.Value = (decimal)setting.envelope.Header.EnvelopDiastolic;
                this.envelopeCustomized = setting.envelope;
            }
            return true;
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
            // A Linear item is reported as not saved, matching SaveAutoSequence, which refuses it.
            if (comboBoxMethodType.SelectedIndex == (int)BPMethodType.Linear)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pushes the current controls and device mode, then saves the Default parameters as
        /// sequence step "order" with port 2 off. A Linear item is not saved and returns false.
        /// </summary>
        public bool SaveAutoSequence(int order)
        {
            UpdataParameters();
            if (currentMethodType == BPMethodType.Linear)
            {
                return false;
            }
            return BPA700.SaveBPAutoSequenceTest(defaultParam, checkBoxPort1.Checked, false, order, resultCallback);
        }

        public void AutoSequence(bool enable)
        {
            // In a sequence the port checkbox is shown and the start button hidden, since the
            // sequence drives start and stop.
            IsAutoSequenceMode = enable;
            checkBoxPort1.Visible = enable;
            btnBPStart.Visible = !enable;
            // Inserting at the enum values keeps combo index and BPMethodType in step. The last
            // line selects Default, running the method-type handler.
            comboBoxMethodType.Items.Clear();
            comboBoxMethodType.Items.Insert((int)BPMethodType.Default, "Default");
            comboBoxMethodType.Items.Insert((int)BPMethodType.Linear, "Customized");
            comboBoxMethodType.SelectedIndex = (int)BPMethodType.Default;
        }

        /// <summary>
        /// Enables the start button and recolours it to match.
        /// </summary>
        public void SetStartEnable(bool enable)
        {
            btnBPStart.Enabled = enable;
            CheckStartBtnEnable();
        }

        /// <summary>
        /// Starts a test unless one is running. It returns false when already testing or when the
        /// envelope licence dialog is cancelled for a Linear item.
        /// </summary>
        public bool StartTest()
        {
            if (testing)
            {
                return false;
            }

            if (resultControl != null)
            {
                // Clears the previous result so the new run starts with an empty result view.
                resultControl.ClearResultTest();
            }

            if (comboBoxMethodType.SelectedIndex == (int)BPMethodType.Linear && !Licence.SupportEnvelope)
            {
                DialogResult dlgRes = new ActivateLicenseForm(LicenceFeature.LicenseEnvelope, false)
                {
                    TrialEnabled = false
                }.ShowDialog();
                if (dlgRes == DialogResult.Cancel)
                {
                    return false;
                }
            }

            // In a sequence this item's checkbox decides port 1, and port 2 is always disabled.
            if (IsAutoSequenceMode)
            {
                MainForm.Instance.EnablePort((int)PumpPortEnum.Port1, checkBoxPort1.Checked);
                MainForm.Instance.EnablePort((int)PumpPortEnum.Port2, false);
            }

            // Must run before the thread starts, because the thread reads defaultParam or
            // envelopeCustomized without touching the controls.
            UpdataParameters();

            runThread = new Thread(() => SetParameterThread());
            runThread.IsBackground = true;
            runThread.Start();

            // Set after the thread starts. When called on the UI thread this is still safe: the
            // thread's failure path reaches TestCompleted through BeginInvoke, which runs only
            // after this method returns.
            testing = true;
            EnableControls(false);
            Owner.onTestStarted();
            btnBPStart.Text = Utils.GetLangText("Stop");
            return true;
        }

        /// <summary>
        /// Ends a running test and saves its results. It returns false when nothing is running,
        /// which lets onBPStartClick fall through to StartTest.
        /// </summary>
        public bool StopTest()
        {
            if (!testing)
            {
                return false;
            }

            // set X axis by using the whole range
            GetResultControl().FitAxisToGraph();

            // Save data
            OutputFileName = String.Format("{0}_BP", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            // Layout: BPDataFolder\yyyyMMdd\yyyyMMdd_HHmmss_BP. The graph data, image and CSV all
            // use this base path, and SaveParameterToFile adds ".csv" itself.
            string folderPath = String.Format(@"{0}\{1}\{2}", Utils.BPDataFolder(), DateTime.Now.ToString("yyyyMMdd"), OutputFileName);
            GetResultControl().SaveGraphDataToFile(folderPath);
            GetResultControl().SaveGraphToImage(folderPath);
            SaveParameterToFile(folderPath); 

            // Stops the device and restores the UI only after the files are written.
            TestCompleted();
            return true;
        }

        public TestResultBaseControl GetResultControl()
        {
            return resultBaseControl;
        }

        /// <summary>
        /// Places the result view into the given container, replacing whatever it held. The two
        /// views are created on first use and reused afterwards. The graph unit is set only when
        /// they are created, and the reference line height is reapplied on every call for the
        /// current waveform.
        /// </summary>
        public void SetResultControl(Control control)
        {
            if (resultBaseControl == null)
            {
                resultBaseControl = new TestResultBaseControl(expandHeight);
                resultBaseControl.DrawRefLine(0, true);
            }

            resultBaseControl.SetRefLineY(0, isAdultMode ? adultRefLineValue : childRefLineValue);
            if (resultControl == null)
            {
                resultControl = new BPTestResultControl();
                resultBaseControl.SetGraphPressureUnit(MainForm.Instance.CurrentPressureUnit);
            }

            control.Controls.Clear();
            control.Controls.Add(resultBaseControl);
            resultBaseControl.Dock = DockStyle.Fill;
            resultBaseControl.SetResultTestControl(resultControl);
        }

        /// <summary>
        /// Both gradient stops are the same colour, so the background is filled with a plain
        /// ControlLight colour.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            // Use brush with gradient colors!
            Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(0, ClientRectangle.Height),
                SystemColors.ControlLight, SystemColors.ControlLight);
            pe.Graphics.FillRectangle(brush, ClientRectangle);
        }

        /// <summary>
        /// Runs on the background thread started by StartTest and calls BPA700 with the parameters
        /// of the active method. A method other than Default or Linear leaves ret false. On failure
        /// the error box and TestCompleted are marshalled to the UI thread, since they touch
        /// controls.
        /// </summary>
        private void SetParameterThread()
        {
            bool ret = false;
            if (currentMethodType == BPMethodType.Default)
            {
                ret = BPA700.RunBPCommonTest(defaultParam, resultCallback);
            }
            else if (currentMethodType == BPMethodType.Linear)
            {
                ret = BPA700.RunBPEnvelopeCustomized(envelopeCustomized, resultCallback);
            }

            if (!ret)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    Program.ShowMessageBox(null, Utils.GetLangText("StartTestFail"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    TestCompleted();
                });
            }
            runThread = null;
        }

        // Start button only be enable when devices connected.
        private void CheckStartBtnEnable()
        {
            // Only the colour is managed here; the Enabled state itself is set by SetStartEnable.
            if (btnBPStart.Enabled)
            {
                btnBPStart.BackColor = Color.White;
            }
            else
            {
                btnBPStart.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// Copies the controls into the active parameter set and tells the device which body mode
        /// to use. The adult and 500 ml flags are always switched together.
        /// </summary>
        private void UpdataParameters()
        {
            CopyControlsToParameters();

            if (comboBoxWaveform.SelectedIndex == adult)
            {
                BPA700.SwitchToAdultMode(true);
                BPA700.SwitchTo500mlMode(true);
            }
            else
            {
                BPA700.SwitchToAdultMode(false);
                BPA700.SwitchTo500mlMode(false);
            }
        }

        /// <summary>
        /// Writes only the set of the selected method; the other set keeps its values. MethodType
        /// is written only for defaultParam, and the envelope header keeps Linear from the
        /// constructor.
        /// </summary>
        private void CopyControlsToParameters()
        {
            if (comboBoxMethodType.SelectedIndex == (int)BPMethodType.Default)
            {
                defaultParam.MethodType = (BPMethodType)comboBoxMethodType.SelectedIndex;
                defaultParam.Systolic = (float)numSystolic.Value;
                defaultParam.Diastolic = (float)numDiastolic.Value;
                defaultParam.HeartRate = (uint)numHeartRate.Value;
                defaultParam.PulseVolume = (float)numPulseVolume.Value;
                defaultParam.EnvelopSystolic = (float)numEnvelopeSystolic.Value;
                defaultParam.EnvelopDiastolic = (float)numEnvelopeDiastolic.Value;
            }
            else if (comboBoxMethodType.SelectedIndex == (int)BPMethodType.Linear)
            {
                envelopeCustomized.Header.Systolic = (float)numSystolic.Value;
                envelopeCustomized.Header.Diastolic = (float)numDiastolic.Value;
                envelopeCustomized.Header.HeartRate = (uint)numHeartRate.Value;
                envelopeCustomized.Header.PulseVolume = (float)numPulseVolume.Value;
                envelopeCustomized.Header.EnvelopSystolic = (float)numEnvelopeSystolic.Value;
                envelopeCustomized.Header.EnvelopDiastolic = (float)numEnvelopeDiastolic.Value;
            }
        }

        /// <summary>
        /// Locks or unlocks the inputs around a test. Controls that belong only to the inactive
        /// method are left as the method-type handler set them, so the preset and shift controls
        /// stay disabled in Linear and the manual-setting button in Default.
        /// </summary>
        private void EnableControls(bool enable)
        {
            comboBoxMethodType.Enabled = enable;
            comboBoxWaveform.Enabled = enable;
            if (comboBoxMethodType.SelectedIndex == (int)BPMethodType.Linear)
            {
                btnManualSetting.Enabled = enable;
            }
            else
            {
                comboBoxPreset.Enabled = enable;
                numEnvelopeSystolic.Enabled = enable;
                numEnvelopeDiastolic.Enabled = enable;
            }
            numSystolic.Enabled = enable;
            numDiastolic.Enabled = enable;
            numHeartRate.Enabled = enable;
            numPulseVolume.Enabled = enable;
            checkBoxPort1.Enabled = enable;
        }

        /// <summary>
        /// Copies the active method's stored parameters into the controls. Every assignment runs
        /// the matching ValueChanged handler.
        /// </summary>
        private void SetParamToUI()
        {
            if (currentMethodType == BPMethodType.Default)
            {
                Utils.SetNumericUpDownValue(numSystolic, defaultParam.Systolic);
                Utils.SetNumericUpDownValue(numDiastolic, defaultParam.Diastolic);
                Utils.SetNumericUpDownValue(numEnvelopeSystolic, defaultParam.EnvelopSystolic);
                Utils.SetNumericUpDownValue(numEnvelopeDiastolic, defaultParam.EnvelopDiastolic);
                // Heart rate is set before pulse volume, so onHeartRateChange has already chosen
                // the pulse volume maximum for the new heart rate.
                numHeartRate.Value = (decimal)defaultParam.HeartRate;
                numPulseVolume.Value = (decimal)defaultParam.PulseVolume;
            }
            else if (currentMethodType == BPMethodType.Linear)
            {
                Utils.SetNumericUpDownValue(numSystolic, envelopeCustomized.Header.Systolic);
                Utils.SetNumericUpDownValue(numDiastolic, envelopeCustomized.Header.Diastolic);
                Utils.SetNumericUpDownValue(numEnvelopeSystolic, envelopeCustomized.Header.EnvelopSystolic);
                Utils.SetNumericUpDownValue(numEnvelopeDiastolic, envelopeCustomized.Header.EnvelopDiastolic);
                numHeartRate.Value = (decimal)envelopeCustomized.Header.HeartRate;
                numPulseVolume.Value = (decimal)envelopeCustomized.Header.PulseVolume;
            }
        }

        /// <summary>
        /// Returns at once if no test is running, so a stop and a failure report do not both
        /// restore the UI. It stops the device, restores the button and inputs, and notifies the
        /// owner.
        /// </summary>
        private void TestCompleted()
        {
            if (!testing)
            {
                return;
            }
            BPA700.StopTest();

            btnBPStart.Text = Utils.GetLangText("Start");
            testing = false;
            EnableControls(true);
            Owner.onTestCompleted();
            Owner.IsCountDownMode = false;
        }

        /// <summary>
        /// Only the Finish status is handled; every other status is ignored. The update is
        /// marshalled with BeginInvoke so it can be called from any thread. In a sequence,
        /// finishing also stops the test, which saves the result files.
        /// </summary>
        private void ResultHandler(BPAStatus status, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            if (status == BPAStatus.Finish)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    resultControl.UpdateResultText(peakPressure, inflatableTime, deflationTime, totalTime);
                    if (IsAutoSequenceMode)
                    {
                        StopTest();
                    }
                });
            }
        }

        /// <summary>
        /// Writes one "name, value" line per parameter, followed by the result view's text lines,
        /// to filePath plus ".csv". The envelope fields are written even for a Default test, and
        /// pressures are labelled with the main form's current unit, for example "Systolic
        /// (&lt;unit text&gt;), 120".
        /// </summary>
        private void SaveParameterToFile(string filePath)
        {
            BPCommon common = defaultParam;
            if (currentMethodType == BPMethodType.Linear)
            {
                common = envelopeCustomized.Header;
            }

            ArrayList paramArray = new ArrayList();
            string unitText = MainForm.Instance.unitTexts[MainForm.Instance.CurrentPressureUnit];
            paramArray.Add(string.Format("MethodType, {0}", common.MethodType));
            paramArray.Add(string.Format("Systolic ({0}), {1}", unitText, common.Systolic));
            paramArray.Add(string.Format("Diastolic ({0}), {1}", unitText, common.Diastolic));
            paramArray.Add(string.Format("HeartRate (bpm), {0}", common.HeartRate));
            paramArray.Add(string.Format("PulseVolume (ml), {0}", common.PulseVolume));
            paramArray.Add(string.Format("EnvelopSystolic ({0}), {1}", unitText, common.EnvelopSystolic));
            paramArray.Add(string.Format("EnvelopDiastolic ({0}), {1}", unitText, common.EnvelopDiastolic));
            paramArray.Add(string.Format("SettingPoint2 ({0}), {1}", unitText, envelopeCustomized.SettingPoint2));
            paramArray.Add(string.Format("StartPressure ({0}), {1}", unitText, envelopeCustomized.StartPressure));
            paramArray.Add(string.Format("MeanArterialPressure2 ({0}), {1}", unitText, envelopeCustomized.MeanArterialPressure2));
            paramArray.Add(string.Format("MeanArterialPressure1 ({0}), {1}", unitText, envelopeCustomized.MeanArterialPressure1));
            paramArray.Add(string.Format("EndPressure ({0}), {1}", unitText, envelopeCustomized.EndPressure));
            paramArray.Add(string.Format("SettingPoint1 ({0}), {1}", unitText, envelopeCustomized.SettingPoint1));
            paramArray.Add(string.Format("SystolicRate (%), {0}", envelopeCustomized.SystolicRate));
            paramArray.Add(string.Format("MeanAriterialRate1 (%), {0}", envelopeCustomized.MeanAriterialRate1));
            paramArray.Add(string.Format("MeanAriterialRate2 (%), {0}", envelopeCustomized.MeanAriterialRate2));
            paramArray.Add(string.Format("DiastolicRate (%), {0}", envelopeCustomized.DiastolicRate));
            paramArray.Add(string.Format("OffsetRate (%), {0}", envelopeCustomized.OffsetRate));

            string[] paramList = (string[])paramArray.ToArray(typeof(string));
            paramList = paramList.Concat(resultControl.GetResultText()).ToArray();
            filePath = filePath + ".csv";
            if (paramList != null)
            {
                File.WriteAllLines(filePath, paramList);
            }
        }

        /// <summary>
        /// Rebuilds both preset lists from the tables in the main form's unit, but adds only the
        /// list for the current waveform to the combo. Each item shows "systolic/diastolic (MAP)";
        /// adult entry 3 in mmHg gives "120/80 (93)". The arrays are allocated once and their items
        /// replaced on each call.
        /// </summary>
        private void UpdatePresetValue()
        {
            int i = 0;
            comboBoxPreset.Items.Clear();

            if (itemAdult == null)
            {
                itemAdult = new ComboboxItem[presetsSystolicAdult.Length];
            }
            for (i = 0; i < presetsSystolicAdult.Length; i++)
            {
                itemAdult[i] = new ComboboxItem();
                if (MainForm.Instance.CurrentPressureUnit == (int)PressureUnitEnum.mmHg)
                {
                    itemAdult[i].Text = presetsSystolicAdult[i].ToString() + "/" + presetsDiastolicAdult[i].ToString() + " (" + presetsMAPAdult[i].ToString() + ")";
                    itemAdult[i].Systolic = presetsSystolicAdult[i];
                    itemAdult[i].Diastolic = presetsDiastolicAdult[i];
                }
                else
                {
                    itemAdult[i].Text = presetsSystolicAdultKPa[i].ToString() + "/" + presetsDiastolicAdultKPa[i].ToString() + " (" + presetsMAPAdultKPa[i].ToString() + ")";
                    itemAdult[i].Systolic = presetsSystolicAdultKPa[i];
                    itemAdult[i].Diastolic = presetsDiastolicAdultKPa[i];
                }

                if (isAdultMode)
                {
                    comboBoxPreset.Items.Add(itemAdult[i]);
                }
            }

            if (itemNeonatal == null)
            {
                itemNeonatal = new ComboboxItem[presetsSystolicNeonatal.Length];
            }

            for (i = 0; i < presetsSystolicNeonatal.Length; i++)
            {
                itemNeonatal[i] = new ComboboxItem();
                if (MainForm.Instance.CurrentPressureUnit == (int)PressureUnitEnum.mmHg)
                {
                    itemNeonatal[i].Text = presetsSystolicNeonatal[i].ToString() + "/" + presetsDiastolicNeonatal[i].ToString() + " (" + presetsMAPNeonatal[i].ToString() + ")";
                    itemNeonatal[i].Systolic = presetsSystolicNeonatal[i];
                    itemNeonatal[i].Diastolic = presetsDiastolicNeonatal[i];
                }
                else
                {
                    itemNeonatal[i].Text = presetsSystolicNeonatalKPa[i].ToString() + "/" + presetsDiastolicNeonatalKPa[i].ToString() + " (" + presetsMAPNeonatalKPa[i].ToString() + ")";
                    itemNeonatal[i].Systolic = presetsSystolicNeonatalKPa[i];
                    itemNeonatal[i].Diastolic = presetsDiastolicNeonatalKPa[i];
                }

                if (isAdultMode == false)
                {
                    comboBoxPreset.Items.Add(itemNeonatal[i]);
                }
            }
            comboBoxPreset.Update();
        }

        private void onAdjustEnvelopeFormClick(object sender, EventArgs e)
        {
            // Opens the modal envelope editor on the current envelope and this control.
            ManuallyAdjustEnvelopeForm form = new ManuallyAdjustEnvelopeForm(envelopeCustomized, this);
            form.ShowDialog();
        }

        /// <summary>
        /// Applies a method change: sets the edited flag, the pressure ranges and which inputs are
        /// editable, then restores the method's remembered preset and loads its stored values into
        /// the controls.
        /// </summary>
        private void onMethodTypeSelectedIndexChanged(object sender, System.EventArgs e)
        {
            edited = true;
            btnManualSetting.Enabled = true;
            currentMethodType = (BPMethodType)comboBoxMethodType.SelectedIndex;

            if (currentMethodType == BPMethodType.Default)
            {
                numSystolic.Enabled = true;
                numDiastolic.Enabled = true;
                numSystolic.Minimum = (decimal)ParametersDefault.SystolicMin[MainForm.Instance.CurrentPressureUnit];
                numSystolic.Maximum = (decimal)ParametersDefault.SystolicMax[MainForm.Instance.CurrentPressureUnit];
                numDiastolic.Minimum = (decimal)ParametersDefault.DiastolicMin[MainForm.Instance.CurrentPressureUnit];
                numDiastolic.Maximum = (decimal)ParametersDefault.DiastolicMax[MainForm.Instance.CurrentPressureUnit];
                btnManualSetting.Enabled = false;
                comboBoxPreset.Enabled = true;
                numEnvelopeSystolic.Enabled = true;
                numEnvelopeDiastolic.Enabled = true;
                if(Owner!=null)
                    Owner.SetCheckBoxEnable(true);

                // defaultParam is reloaded from the saved copy for the current waveform. That copy
                // is refreshed only on a waveform switch or unit conversion, so Default values
                // typed since then are replaced.
                if(isAdultMode)
                    defaultParam = defaultAdult;
                else
                    defaultParam = defaultNeonatal;
            }
            else if (currentMethodType == BPMethodType.Linear)
            {
                if (!Licence.SupportEnvelope)
                {
                    DialogResult dlgRes = new ActivateLicenseForm(LicenceFeature.LicenseEnvelope, false)
                    {
                        TrialEnabled = false
                    }.ShowDialog();
                    if (dlgRes == DialogResult.Cancel)
                    {
                        this.comboBoxMethodType.SelectedValueChanged -= new EventHandler(this.onMethodTypeSelectedIndexChanged);
                        comboBoxMethodType.SelectedIndex = (int)BPMethodType.Default;
                        this.comboBoxMethodType.SelectedValueChanged += new EventHandler(this.onMethodTypeSelectedIndexChanged);
                        return;
                    }
                }

                // Linear uses the customize limits, and systolic, diastolic, presets and shifts
                // are locked. The manual-setting button enabled above stays enabled.
                numSystolic.Minimum = (decimal)ParametersDefault.SystolicCustomizeMin[MainForm.Instance.CurrentPressureUnit];
                numSystolic.Maximum = (decimal)ParametersDefault.SystolicCustomizeMax[MainForm.Instance.CurrentPressureUnit];
                numDiastolic.Minimum = (decimal)ParametersDefault.DiastolicCustomizeMin[MainForm.Instance.CurrentPressureUnit];
                numDiastolic.Maximum = (decimal)ParametersDefault.DiastolicCustomizeMax[MainForm.Instance.CurrentPressureUnit];
                numSystolic.Enabled = false;
                numDiastolic.Enabled = false;
                comboBoxPreset.Enabled = false;
                numEnvelopeSystolic.Enabled = false;
                numEnvelopeDiastolic.Enabled = false;
                if(Owner!=null)
                    Owner.SetCheckBoxEnable(false);
            }
            
            // Setting the index runs the preset handler, which applies the preset when the index
            // is not -1. SetParamToUI then writes the stored values into the controls.
            comboBoxPreset.SelectedIndex = presetIndex[(int)currentMethodType];
            SetParamToUI();
        }

        /// <summary>
        /// Toggles the test: StopTest succeeds only while testing; otherwise a new test is started.
        /// </summary>
        private void onBPStartClick(object sender, EventArgs e)
        {
            if (StopTest())
            {
                return;
            }
            StartTest();
        }

        /// <summary>
        /// Switches between the adult and neonatal waveform. When the body mode really changes, the
        /// preset list is replaced, and in Default the current values are saved into the old mode's
        /// copy before the new mode's copy is loaded.
        /// </summary>
        private void onWaveformSelectedIndexChanged(object sender, System.EventArgs e)
        {
            edited = true;
            // isAdultMode still holds the old mode here, which is why it is updated only after
            // these branches. Example: going from adult to neonatal saves defaultParam into
            // defaultAdult, then loads defaultNeonatal.
            if ((isAdultMode == false) && comboBoxWaveform.SelectedIndex == adult)
            {
                comboBoxPreset.Items.Clear();

                foreach (var it in itemAdult)
                {
                    comboBoxPreset.Items.Add(it);
                }
                if (currentMethodType == BPMethodType.Default)
                {
                    defaultNeonatal = defaultParam;
                    defaultParam = defaultAdult;
                }
            }
            else if ((isAdultMode == true) && comboBoxWaveform.SelectedIndex != adult)
            {
                comboBoxPreset.Items.Clear();
                foreach (var it in itemNeonatal)
                {
                    comboBoxPreset.Items.Add(it);
                }
                if (currentMethodType == BPMethodType.Default)
                {
                    defaultAdult = defaultParam;
                    defaultParam = defaultNeonatal;
                }
            }

            if (currentMethodType == BPMethodType.Default)
            {
                SetParamToUI();
            }

            isAdultMode = (comboBoxWaveform.SelectedIndex == adult) ? true : false;

            // The 500 ml mode is sent to the device only while connected. UpdataParameters sends
            // both mode flags again at every start.
            if (MainForm.Instance.Connected)
            {
                BPA700.SwitchTo500mlMode(isAdultMode);
            }

            if (resultBaseControl != null)
            {
                resultBaseControl.SetRefLineY(0, (isAdultMode ? adultRefLineValue : childRefLineValue));
            }
        }

        /// <summary>
        /// Picks the pulse volume limit from the heart rate: above HeartRateStep it uses
        /// PulseVolumeStepMax, otherwise PulseVolumeMax. NumericUpDown pulls its Value down to a
        /// lowered Maximum, which can run onPulseVolumeValueChanged.
        /// </summary>
        private void onHeartRateChange(object sender, System.EventArgs e)
        {
            edited = true;
            if ((double)numHeartRate.Value > ParametersDefault.HeartRateStep)
            {
                numPulseVolume.Maximum = (decimal)ParametersDefault.PulseVolumeStepMax;
            }
            else
            {
                numPulseVolume.Maximum = (decimal)ParametersDefault.PulseVolumeMax;
            }
        }

        private void onPortCheckedChanged(object sender, System.EventArgs e)
        {
            edited = true;
        }

        private void onPulseVolumeValueChanged(object sender, System.EventArgs e)
        {
            edited = true;
        }

        /// <summary>
        /// Validates a new systolic value for the active method and, on failure, writes the
        /// corrected value with this handler detached so the correction does not re-enter it. The
        /// resulting control value is then stored.
        /// </summary>
        private void onSystolicValueChanged(object sender, System.EventArgs e)
        {
            edited = true;
            double modifyValue;
            
            if (currentMethodType == BPMethodType.Linear)
            {
                if (!CheckParameterRange(envelopeCustomized, CheckXIndex.Systolic, (double)numSystolic.Value, out modifyValue))
                {
                    numSystolic.ValueChanged -= new System.EventHandler(this.onSystolicValueChanged);
                    numSystolic.Value = (decimal)modifyValue;
                    numSystolic.ValueChanged += new System.EventHandler(this.onSystolicValueChanged);
                }
                envelopeCustomized.Header.Systolic = (float)numSystolic.Value;
            }
            else
            {
                if (!CheckParameterRange(defaultParam, CheckXIndex.Systolic, (double)numSystolic.Value, out modifyValue))
                {
                    numSystolic.ValueChanged -= new System.EventHandler(this.onSystolicValueChanged);
                    numSystolic.Value = (decimal)modifyValue;
                    numSystolic.ValueChanged += new System.EventHandler(this.onSystolicValueChanged);
                }
                defaultParam.Systolic = (float)numSystolic.Value;
                
                // In Default a typed value no longer matches a preset, so the selection and its
                // remembered index become -1. That assignment runs the preset handler, which
                // returns early for -1.
                comboBoxPreset.SelectedIndex = -1;
                presetIndex[(int)currentMethodType] = comboBoxPreset.SelectedIndex;
            }
        }

        /// <summary>
        /// Same flow as the systolic handler, checking diastolic against its limits and against
        /// systolic plus its shift.
        /// </summary>
        private void onDiastolicValueChanged(object sender, System.EventArgs e)
        {
            edited = true;
            double modifyValue;

            if (currentMethodType == BPMethodType.Linear)
            {
                if (!CheckParameterRange(envelopeCustomized, CheckXIndex.Diastolic, (double)numDiastolic.Value, out modifyValue))
                {
                    numDiastolic.ValueChanged -= new System.EventHandler(this.onDiastolicValueChanged);
                    numDiastolic.Value = (decimal)modifyValue;
                    numDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicValueChanged);
                }
                envelopeCustomized.Header.Diastolic = (float)numDiastolic.Value;
            }
            else
            {
                if (!CheckParameterRange(defaultParam, CheckXIndex.Diastolic, (double)numDiastolic.Value, out modifyValue))
                {
                    numDiastolic.ValueChanged -= new System.EventHandler(this.onDiastolicValueChanged);
                    numDiastolic.Value = (decimal)modifyValue;
                    numDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicValueChanged);
                }
                defaultParam.Diastolic = (float)numDiastolic.Value;

                comboBoxPreset.SelectedIndex = -1;
                presetIndex[(int)currentMethodType] = comboBoxPreset.SelectedIndex;
            }
        }

        /// <summary>
        /// Only the Default method stores the systolic shift. The new shift is stored first, then
        /// systolic is rechecked with it. If the order breaks, the shift is adjusted instead of
        /// systolic. Example: diastolic 80 with shift 0 and systolic 85; a shift of -5 gives 80,
        /// not above 80, so the check returns 81 and the shift becomes 81 - 85 = -4.
        /// </summary>
        private void onSystolicShiftValueChanged(object sender, System.EventArgs e)
        {
            edited = true;
            if (currentMethodType == BPMethodType.Default)
            {
                defaultParam.EnvelopSystolic = (float)numEnvelopeSystolic.Value;
                numEnvelopeSystolic.ValueChanged -= new System.EventHandler(this.onSystolicShiftValueChanged);
                double modifyValue;
                if (!CheckParameterRange(defaultParam, CheckXIndex.Systolic, (double)numSystolic.Value, out modifyValue))
                {
                    numEnvelopeSystolic.Value = (decimal)(modifyValue - (double)numSystolic.Value);
                }
                preEnvelopeSystolic = defaultParam.EnvelopSystolic = (double)numEnvelopeSystolic.Value;
                numEnvelopeSystolic.ValueChanged += new System.EventHandler(this.onSystolicShiftValueChanged);
            }
        }

        /// <summary>
        /// Mirror of the systolic-shift handler. Example: systolic 120 with shift 0 and diastolic
        /// 100; a diastolic shift of 20 gives 120, so the check returns 119 and the shift becomes
        /// 119 - 100 = 19.
        /// </summary>
        private void onDiastolicShiftValueChanged(object sender, System.EventArgs e)
        {
            edited = true;
            if (currentMethodType == BPMethodType.Default)
            {
                defaultParam.EnvelopDiastolic = (float)numEnvelopeDiastolic.Value;
                numEnvelopeDiastolic.ValueChanged -= new System.EventHandler(this.onDiastolicShiftValueChanged);
                double modifyValue;
                if (!CheckParameterRange(defaultParam, CheckXIndex.Diastolic, (double)numDiastolic.Value, out modifyValue))
                {
                    numEnvelopeDiastolic.Value = (decimal)(modifyValue - (double)numDiastolic.Value);
                }
                preEnvelopeDiastolic = defaultParam.EnvelopDiastolic = (double)numEnvelopeDiastolic.Value;
                numEnvelopeDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicShiftValueChanged);
            }
        }

        /// <summary>
        /// Applies the chosen preset's systolic and diastolic. An index of -1 (cleared) changes
        /// nothing except the edited flag. The index is remembered for the current method so the
        /// method-type handler can restore it.
        /// </summary>
        private void onPresetSelectedIndexChanged(object sender, System.EventArgs e)
        {
            edited = true;
            if (comboBoxPreset.SelectedIndex == -1)
            {
                return;
            }
            presetIndex[(int)currentMethodType] = comboBoxPreset.SelectedIndex;

            float sys = (float)(comboBoxPreset.SelectedItem as ComboboxItem).Systolic;
            float dia = (float)(comboBoxPreset.SelectedItem as ComboboxItem).Diastolic;

            // Default presets are stored without CheckParameterRange. The pressure handlers are
            // detached while the controls are set, so they neither validate the preset nor clear
            // the selection just made.
            if (currentMethodType == BPMethodType.Default)
            {
                defaultParam.Systolic = sys;
                defaultParam.Diastolic = dia;
                numSystolic.ValueChanged -= new System.EventHandler(this.onSystolicValueChanged);
                numDiastolic.ValueChanged -= new System.EventHandler(this.onDiastolicValueChanged);
                Utils.SetNumericUpDownValue(numSystolic, defaultParam.Systolic);
                Utils.SetNumericUpDownValue(numDiastolic, defaultParam.Diastolic);
                numSystolic.ValueChanged += new System.EventHandler(this.onSystolicValueChanged);
                numDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicValueChanged);
            }
            else if (currentMethodType == BPMethodType.Linear)
            {
                // In Linear a preset is applied only when both values pass the envelope checks;
                // otherwise it is ignored. The diastolic check still sees the old header systolic,
                // because systolic is written only after both checks pass.
                double modifyValue;
                if (CheckParameterRange(envelopeCustomized, CheckXIndex.Systolic, sys, out modifyValue) &&
                    CheckParameterRange(envelopeCustomized, CheckXIndex.Diastolic, dia, out modifyValue))
                {
                    envelopeCustomized.Header.Systolic = sys;
                    envelopeCustomized.Header.Diastolic = dia;
                    Utils.SetNumericUpDownValue(numSystolic, envelopeCustomized.Header.Systolic);
                    Utils.SetNumericUpDownValue(numDiastolic, envelopeCustomized.Header.Diastolic);
                }
            }
        }
    }
}
