/*
 * Runs each single test item from the main window and checks the rules its settings keep. Items
 * are opened by menu name with App.Open or fetched with App.Item, and their controls are found by
 * designer name. Every read or write of a control goes through App.Ui. Actions that open a modal
 * dialog are queued with BeginInvoke, and CloseDialog then answers the dialog from the test
 * thread. A test that starts a run either stops it or waits for it to end, so the shared window is
 * idle for the next test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MivoZa;
using PelbeNor;
using Xunit;

namespace PrivoTo.Tests
{
    /// <summary>
    /// Each single test item run from the main window on the device stand-in, then the rules the
    /// items rest on.
    /// </summary>
    public class SingleTestTests
    {
        [Fact]
        public void StaticPressureStepsHoldCountDownAndCompleteAndStopAborts()
        {
            var item = App.Open<StaticPressureControl>("menuStaticPressure");
            App.Ui(() =>
            {
                // Only steps 1 and 2 are checked, so the run holds 20 and then 40, for 1 s each.
                for (int i = 1; i <= StaticPressureControl.STEP_COUNT; i++)
                {
                    App.Find<CheckBox>(item, "checkBoxStep" + i).Checked = i <= 2;
                }
                App.Find<NumericUpDown>(item, "numPressure1").Value = 20;
                App.Find<NumericUpDown>(item, "numPressure2").Value = 40;
                App.Find<NumericUpDown>(item, "numDuration").Value = 1;
            });
            Click(item, "btnStart");
            Assert.True(App.Ui(() => item.IsTesting()));

            // The result view plots the live pressure; during each countdown it holds the step.
            var held = new List<double>();
            var watch = Stopwatch.StartNew();
            // Polls every 50 ms until the item stops testing, giving up after 20 s. A sample is
            // kept only while the owner is in countdown mode, which is the hold of a step.
            while (App.Ui(() => item.IsTesting()) && watch.ElapsedMilliseconds < 20000)
            {
                App.Ui(() =>
                {
                    if (item.Owner.IsCountDownMode)
                    {
                        held.Add(item.GetResultControl().LastPressure);
                    }
                });
                Thread.Sleep(50);
            }
            Assert.False(App.Ui(() => item.IsTesting()));
            // At least one held sample must lie within 1 of each target, so both steps were
            // reached and held.
            Assert.Contains(held, p => Math.Abs(p - 20) < 1);
            Assert.Contains(held, p => Math.Abs(p - 40) < 1);
            // After a run that ends on its own, the start button is labelled Start again.
            Assert.Equal("Start", App.Ui(() => App.Find<Button>(item, "btnStart").Text));

            // Stop during the hold ends the run at once and vents the cuff.
            App.Ui(() => App.Find<NumericUpDown>(item, "numDuration").Value = 30);
            // With 30 s per step, the hold lasts long enough for the second click to land during
            // the countdown.
            Click(item, "btnStart");
            Assert.True(App.WaitFor(() => item.Owner.IsCountDownMode, 10000));
            // A second click on the same button stops the run.
            Click(item, "btnStart");
            // Read straight after the click with no wait, so both the test and the countdown must
            // already be over.
            Assert.False(App.Ui(() => item.IsTesting() || item.Owner.IsCountDownMode));
            // Venting shows in the main form's pressure, which must fall below 5 within 5 s.
            Assert.True(App.WaitFor(() => App.Form.Pressure < 5, 5000));
            Assert.False(App.Ui(() => item.Owner.IsCountDownMode));
        }

        [Fact]
        public void BloodPressurePresetsRunShowResultsAndSaveFiles()
        {
            var item = App.Open<BPTestControl>("menuBloodPressure");
            var waveform = App.Find<ComboBox>(item, "comboBoxWaveform");
            var preset = App.Find<ComboBox>(item, "comboBoxPreset");
            var systolic = App.Find<NumericUpDown>(item, "numSystolic");
            var diastolic = App.Find<NumericUpDown>(item, "numDiastolic");

            // Each waveform has its own presets; the adult values come back after a switch.
            App.Ui(() => waveform.SelectedIndex = 1);
            // The preset list is rebuilt for each waveform: index 1 offers 6 entries, and its
            // first gives 35/15.
            Assert.Equal(6, App.Ui(() => preset.Items.Count));
            App.Ui(() => preset.SelectedIndex = 0);
            Assert.Equal(new decimal[] { 35, 15 }, App.Ui(() => new[] { systolic.Value, diastolic.Value }));
            App.Ui(() => waveform.SelectedIndex = 0);
            // Back on waveform 0, its 7 presets return and the first restores 60/30.
            Assert.Equal(7, App.Ui(() => preset.Items.Count));
            App.Ui(() => preset.SelectedIndex = 0);
            Assert.Equal(new decimal[] { 60, 30 }, App.Ui(() => new[] { systolic.Value, diastolic.Value }));

            // One second before now, so files written in the second the run started still pass the
            // write time filter below.
            DateTime started = DateTime.Now.AddSeconds(-1);
            Click(item, "btnBPStart");
            var grid = App.Find<DataGridView>(item.GetResultControl(), "dataGridView");
            // Waits up to 30 s for a real result row; IsNewRow leaves out the grid's blank entry
            // row.
            Assert.True(App.WaitFor(() => grid.Rows.Cast<DataGridViewRow>().Any(r => !r.IsNewRow), 30000));
            // Systolic 60 + 30 above it: the monitor inflates to about 90 mmHg.
            DataGridViewRow row = App.Ui(() => grid.Rows[0]);
            double peak = Convert.ToDouble(App.Ui(() => row.Cells[1].Value));
            // Cells 2, 3 and 4 are read as three times: the first two must be positive, and
            // together they must equal the third to 2 decimals.
            double[] times = App.Ui(() => Enumerable.Range(2, 3).Select(i => Convert.ToDouble(row.Cells[i].Value)).ToArray());
            Assert.InRange(peak, 85, 95);
            Assert.True(times[0] > 0 && times[1] > 0);
            Assert.Equal(times[0] + times[1], times[2], 2);

            // The second click ends the test. Three files ending in _BP, with csv, png and txt
            // extensions, must then have been written since the start.
            Click(item, "btnBPStart");
            Assert.False(App.Ui(() => item.IsTesting()));
            // Searches every subfolder of the blood pressure data folder and keeps only files
            // written since started, so results from earlier runs do not count.
            string[] saved = Directory.GetFiles(Utils.BPDataFolder(), "*_BP.*", SearchOption.AllDirectories)
                .Where(f => File.GetLastWriteTime(f) >= started).ToArray();
            Assert.Equal(new[] { ".csv", ".png", ".txt" }, saved.Select(Path.GetExtension).OrderBy(e => e));
            string[] csv = File.ReadAllLines(saved.Single(f => f.EndsWith(".csv")));
            // The files are deleted before the content checks, so a failed assertion does not
            // leave them behind.
            Array.ForEach(saved, File.Delete);
            Assert.Equal("MethodType, Default", csv[0]);
            Assert.Contains("Systolic (mmHg), 60", csv);
            // The peak pressure label is looked up with GetLangText, so this check holds in
            // whatever language is current.
            Assert.Contains(csv, l => l.StartsWith(Utils.GetLangText("PeakPressure") + " (mmHg),"));
        }

        [Fact]
        public void BloodPressureOutOfRangeValuesAreCorrected()
        {
            var item = App.Open<BPTestControl>("menuBloodPressure");
            var systolic = App.Find<NumericUpDown>(item, "numSystolic");
            var diastolic = App.Find<NumericUpDown>(item, "numDiastolic");
            var diastolicShift = App.Find<NumericUpDown>(item, "numEnvelopeDiastolic");
            // Index 3 loads the preset the corrections below start from.
            App.Ui(() => App.Find<ComboBox>(item, "comboBoxPreset").SelectedIndex = 3);

            // Systolic at or below diastolic comes back one step above it (120/80 preset).
            App.Ui(() => systolic.Value = 70);
            // 70 is at or below diastolic 80, so systolic becomes 80 + 1 = 81.
            Assert.Equal(81, App.Ui(() => systolic.Value));
            // Diastolic at or above systolic comes back one step below it.
            App.Ui(() => diastolic.Value = 90);
            // Systolic is now 81, so 90 is at or above it and diastolic becomes 81 − 1 = 80.
            Assert.Equal(80, App.Ui(() => diastolic.Value));
            // A shift that takes diastolic below zero comes back as -diastolic.
            App.Ui(() => diastolic.Value = 15);
            // Math.Max keeps the request at or above the spinner's Minimum, because a
            // NumericUpDown throws for a value outside its limits.
            App.Ui(() => diastolicShift.Value = Math.Max(diastolicShift.Minimum, -20));
            Assert.Equal(-15, App.Ui(() => diastolicShift.Value));
            // Clears the shift so later tests start with none.
            App.Ui(() => diastolicShift.Value = 0);

            // The customized envelope keeps its points in rising order.
            App.Ui(() =>
            {
                BPEnvelopeCustomized envelope = item.envelopeCustomized;
                double fixedValue;
                // CheckParameterRange returns false for a value it corrects and puts the corrected
                // value in fixedValue: a MAP2 equal to MAP1 becomes MAP1 + 1.
                Assert.False(item.CheckParameterRange(envelope, CheckXIndex.MAP2, envelope.MeanArterialPressure1, out fixedValue));
                Assert.Equal(envelope.MeanArterialPressure1 + 1, fixedValue);
                // A setting point of −1 is corrected to 1.
                Assert.False(item.CheckParameterRange(envelope, CheckXIndex.SettingPoint1, -1, out fixedValue));
                Assert.Equal(1, fixedValue);
            });
        }

        [Fact]
        public void CustomizedEnvelopeNeedsTheLicence()
        {
            var item = App.Open<BPTestControl>("menuBloodPressure");
            var method = App.Find<ComboBox>(item, "comboBoxMethodType");

            // Selecting Linear opens the licence dialog modally, so the selection is queued and
            // the test thread waits for the dialog.
            App.Form.BeginInvoke((Action)(() => method.SelectedIndex = (int)BPMethodType.Linear));
            // Activate with no key shows a message owned by the dialog. The dialog is disposed once
            // closed (the test host swallows finalizer exceptions, so a crash would not show),
            // and collecting both leaves the program running.
            Assert.True(App.WaitFor(() => Application.OpenForms.OfType<ActivateLicenseForm>().Any(), 10000));
            // The activate click is queued too, since its message box is modal. CloseDialog then
            // closes that message box before the dialog that owns it.
            App.Form.BeginInvoke((Action)(() => App.Find<Button>(Application.OpenForms.OfType<ActivateLicenseForm>().First(), "btnActivate").PerformClick()));
            CloseDialog<Form>(DialogResult.OK, f => f.GetType().Name == "MessageBoxForm");
            ActivateLicenseForm dialog = CloseDialog<ActivateLicenseForm>(DialogResult.Cancel);
            // Cancelling the licence puts the method back to Default.
            Assert.True(App.WaitFor(() => method.SelectedIndex == (int)BPMethodType.Default, 5000));
            Assert.True(App.WaitFor(() => dialog.IsDisposed, 5000));
            // Drops the test's last reference, so the collection and finalizer pass below can
            // reach the disposed dialog; the main window must still be visible afterwards.
            dialog = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.True(App.WaitFor(() => App.Form.Visible, 5000));

            // A Linear setting (e.g. from a sequence file) is refused the same way.
            bool? accepted = null;
            // SetSetting is queued because it opens the same dialog. The nullable bool stays null
            // until SetSetting has returned, which shows when the cancelled dialog has let it
            // finish.
            var setting = new BloodPressureSetting { method = (int)BPMethodType.Linear, envelope = item.envelopeCustomized };
            App.Form.BeginInvoke((Action)(() => accepted = item.SetSetting(setting, 0)));
            CloseDialog<ActivateLicenseForm>(DialogResult.Cancel);
            Assert.True(App.WaitFor(() => accepted.HasValue, 5000));
            // The refused setting returns false and leaves the method combo on Default.
            Assert.False(accepted.Value);
            Assert.Equal((int)BPMethodType.Default, App.Ui(() => method.SelectedIndex));
        }

        /// <summary>
        /// Behind the licence check: the stand-in refuses the licence, so the envelope form is
        /// built directly, as BPTestControl opens it.
        /// </summary>
        [Fact]
        public void CustomizedEnvelopeIsEditedSentAndRun()
        {
            var item = App.Open<BPTestControl>("menuBloodPressure");
            ManuallyAdjustEnvelopeForm form = App.Ui(() =>
            {
                // Built from the control's envelope and the control itself, and shown owned by the
                // main form but not modally, so the test thread can go on driving it.
                var f = new ManuallyAdjustEnvelopeForm(item.envelopeCustomized, item);
                f.Show(App.Form);
                return f;
            });
            try
            {
                // The rate slider and a pressure box edit the envelope; MAP2 may not reach MAP1.
                var rates = App.Find<IxvoMex.MultiTrackbar>(form, "trackRate");
                // Thumb 1 of the rate slider sets SystolicRate.
                App.Ui(() => rates.ThumbValues[1].Value = 60);
                Assert.Equal(60, Envelope(form).SystolicRate);
                double map1 = Envelope(form).MeanArterialPressure1;
                App.Ui(() => App.Find<NumericUpDown>(form, "numMAP2").Value = (decimal)map1);
                // With numMAP2 set equal to MAP1, the envelope's MAP2 comes back as MAP1 + 1.
                Assert.Equal(map1 + 1, Envelope(form).MeanArterialPressure2);

                // The graph shows the envelope the device computes from the points.
                var graph = App.Find<AdjustEnvelopeGraph>(form, "adjustEnvelopeGraph");
                // The first curve must hold more than 100 points.
                Assert.True(App.Ui(() => graph.GraphPane.CurveList[0].Points.Count > 100));

                // Save sends the table with SetEnvelopeRawData and hands the envelope back.
                App.Ui(() => App.Find<Button>(form, "btnSave").PerformClick());
                // After Save, the control's own envelope carries the rate of 60.
                Assert.Equal(60, App.Ui(() => item.envelopeCustomized).SystolicRate);

                // Export, change, import: the file brings the values back.
                string file = Path.Combine(Path.GetTempPath(), "bp_envelope.bpabp");
                // SaveParameterToFile and LoadParameter are private; Private calls them by
                // reflection with the path a file dialog would have given.
                Private(form, "SaveParameterToFile", file);
                // Taken after the export and before the edits below, so it holds the values the
                // file must bring back.
                BPEnvelopeCustomized exported = Envelope(form);
                App.Ui(() => rates.ThumbValues[1].Value = 40);
                App.Ui(() => App.Find<NumericUpDown>(form, "numPstart").Value += 5);
                Private(form, "LoadParameter", file);
                File.Delete(file);
                // The load must undo both edits: the rate set to 40 and the start pressure raised
                // by 5.
                Assert.Equal(exported, Envelope(form));

                var finished = new ManualResetEventSlim();
                double peak = 0;
                // Records the peak pressure reported with Finish and releases the wait below.
                BPTestCallback callback = (status, peakPressure, inflation, deflation, total) =>
                {
                    if (status == BPAStatus.Finish)
                    {
                        peak = peakPressure;
                        finished.Set();
                    }
                };
                // Runs the exported envelope straight through the wrapper. StopTest in the finally
                // block ends the run even if the wait fails.
                Assert.True(BPA700.RunBPEnvelopeCustomized(exported, callback));
                try
                {
                    Assert.True(finished.Wait(30000));
                }
                finally
                {
                    BPA700.StopTest();
                }
                // Keeps the callback reachable until the run has been stopped.
                GC.KeepAlive(callback);
                // The peak must lie between the header's systolic and 40 above it.
                Assert.InRange(peak, exported.Header.Systolic, exported.Header.Systolic + 40);
            }
            finally
            {
                App.Ui(() => form.Close());
            }
        }

        [Fact]
        public void LeakCalibrationThenLeakTestShowsTheLeakage()
        {
            var item = App.Open<LeakControl>("menuLeakTest");
            var calibration = App.Find<CheckBox>(item, "checkBoxCalibration");
            var rate = App.Find<NumericUpDown>(item, "numCalibration");
            // Target 20 for 3 s with calibration on; the calibration spinner is set to 3, so the
            // check below sees it overwritten.
            App.Ui(() =>
            {
                App.Find<NumericUpDown>(item, "numTargetPressure").Value = 20;
                App.Find<NumericUpDown>(item, "numDuration").Value = 3;
                rate.Value = 3;
                calibration.Checked = true;
            });

            // The stand-in's internal leak is 0.5 mmHg/min; the device under test adds 1.5.
            Click(item, "btnLeakStart");
            Assert.True(App.WaitFor(() => !item.IsTesting(), 30000));
            // The calibration writes the rate it measured, 0.5, back into the calibration spinner.
            Assert.Equal(0.5m, App.Ui(() => rate.Value));

            App.Ui(() => calibration.Checked = false);
            // The second run has calibration off and must pass through a countdown before it ends.
            Click(item, "btnLeakStart");
            Assert.True(App.WaitFor(() => item.Owner.IsCountDownMode, 10000));
            Assert.True(App.WaitFor(() => !item.IsTesting(), 20000));
            // The label shows only the added 1.5, so the 0.5 found by calibration is not counted
            // in it.
            Assert.Equal("1.5", App.Ui(() => App.Find<Label>(item.GetResultControl(), "labelLeakRate").Text));
        }

        /// <summary>
        /// The stand-in's calibration always passes, so the device's failed answer is given to
        /// the item's callback while a calibration runs.
        /// </summary>
        [Fact]
        public void FailedLeakCalibrationShowsItsMessage()
        {
            var item = App.Open<LeakControl>("menuLeakTest");
            var rate = App.Find<NumericUpDown>(item, "numCalibration");
            App.Ui(() =>
            {
                App.Find<NumericUpDown>(item, "numTargetPressure").Value = 20;
                rate.Value = 2;
                App.Find<CheckBox>(item, "checkBoxCalibration").Checked = true;
            });
            Click(item, "btnLeakStart");
            try
            {
                // The private resultCallback field holds the delegate the item gives the device.
                // Reading it by reflection lets the test send a device answer itself while the
                // calibration runs.
                var device = (LeakageTestCallback)typeof(LeakControl).GetField("resultCallback", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
                // A Finish report with these arguments; for it, the item must show the
                // LeakCalibrationFail text.
                device(BPAStatus.Finish, 0, 0, 1);
                Form box = CloseDialog<Form>(DialogResult.OK, f => f.GetType().Name == "MessageBoxForm");
                // msgbox_text is a private field of the message box form, read by reflection to
                // get the text it shows.
                Assert.Equal(Utils.GetLangText("LeakCalibrationFail"), box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                Assert.True(App.WaitFor(() => !item.IsTesting(), 5000));
                // The failed calibration leaves the rate at the 2 set before the run.
                Assert.Equal(2m, App.Ui(() => rate.Value));
            }
            finally
            {
                // Stops the run and turns calibration off, so later leak tests start without it.
                App.Ui(() =>
                {
                    item.StopTest();
                    App.Find<CheckBox>(item, "checkBoxCalibration").Checked = false;
                });
            }
        }

        [Fact]
        public void OverpressureRunsAndShowsItsValues()
        {
            var item = App.Open<OverPressureControl>("menuOverpressureTest");
            App.Ui(() =>
            {
                App.Find<CheckBox>(item, "checkBoxInflation").Checked = true;
                App.Find<NumericUpDown>(item, "numTargetPressure").Value = 40;
                App.Find<NumericUpDown>(item, "numThreshold1").Value = 15;
                App.Find<NumericUpDown>(item, "numThreshold2").Value = 30;
            });
            Click(item, "btnOverStart");
            Assert.True(App.WaitFor(() => !item.IsTesting(), 20000));

            var result = item.GetResultControl();
            // Reads a result label on the UI thread and parses it with the current culture.
            Func<string, double> value = name => double.Parse(App.Ui(() => App.Find<Label>(result, name).Text));
            // The peak must equal the target of 40 exactly.
            Assert.Equal(40, value("labelPeakPressure"));
            Assert.Equal(value("labelInflatableTime") + value("labelDeflationTime"), value("labelTotalTime"), 2);
            // Above 30 mmHg for less time than above 15 mmHg, both at least the 1 s hold.
            Assert.InRange(value("labelOverTime"), 1, value("labelOver10Time"));
        }

        [Fact]
        public void UnitSwitchConvertsTheItemSettings()
        {
            var stat = App.Open<StaticPressureControl>("menuStaticPressure");
            var leak = App.Item<LeakControl>();
            var over = App.Item<OverPressureControl>();
            var bp = App.Item<BPTestControl>();
            App.Ui(() => App.Find<NumericUpDown>(stat, "numPressure1").Value = 300);
            // The five pressures in unit index 0 (mmHg), read before the switch.
            double[] mmHg = Pressures(stat, leak, over, bp, 0);
            try
            {
                App.Ui(() => App.Menu("menuUnitKPa").PerformClick());
                double[] kPa = Pressures(stat, leak, over, bp, 1);
                // Each kPa value must equal its mmHg value times MMHG_TO_KPA, to 1 decimal place.
                for (int i = 0; i < mmHg.Length; i++)
                {
                    Assert.Equal(mmHg[i] * ParametersDefault.MMHG_TO_KPA, kPa[i], 1);
                }
                // The spinner limits follow the unit as well: the static maximum becomes
                // StaticPressureMax[1], and the calibration maximum becomes 100 mmHg converted.
                Assert.Equal(ParametersDefault.StaticPressureMax[1], (double)App.Ui(() => App.Find<NumericUpDown>(stat, "numPressure1").Maximum), 3);
                Assert.Equal(100 * ParametersDefault.MMHG_TO_KPA, (double)App.Ui(() => App.Find<NumericUpDown>(leak, "numCalibration").Maximum), 1);
            }
            finally
            {
                App.Ui(() => App.Menu("menuUnitMmHg").PerformClick());
            }
            // Back in mmHg and rounded to 3 decimals, the values must equal the originals, so the
            // two conversions cancel out.
            Assert.Equal(mmHg, Pressures(stat, leak, over, bp, 0).Select(p => Math.Round(p, 3)));
        }

        [Fact]
        public void SettingsRoundTripThroughGetAndSetSetting()
        {
            var stat = App.Item<StaticPressureControl>();
            var leak = App.Item<LeakControl>();
            var over = App.Item<OverPressureControl>();
            var bp = App.Item<BPTestControl>();
            App.Ui(() =>
            {
                // Every setting is captured before any control changes and written back
                // afterwards, so every read below must show the captured values.
                StaticPressureSetting s = stat.GetSetting(0);
                LeakSetting l = leak.GetSetting(0);
                OverpressureSetting o = over.GetSetting(0);
                BloodPressureSetting b = bp.GetSetting(0);

                // Each control below is changed so the restore has something to undo; step 3 is
                // flipped from its captured state.
                App.Find<CheckBox>(stat, "checkBoxStep3").Checked = !s.Items[2].Enable;
                App.Find<NumericUpDown>(stat, "numPressure3").Value = 222;
                App.Find<NumericUpDown>(stat, "numDuration").Value = 7;
                App.Find<NumericUpDown>(leak, "numTargetPressure").Value = 111;
                App.Find<NumericUpDown>(over, "numThreshold2").Value = 99;
                App.Find<CheckBox>(over, "checkBoxInflation").Checked = !o.Inflation;
                App.Find<NumericUpDown>(bp, "numSystolic").Value = 150;

                stat.SetSetting(s, 0);
                leak.SetSetting(l, 0);
                over.SetSetting(o, 0);
                // The blood pressure item must accept the setting it produced itself.
                Assert.True(bp.SetSetting(b, 0));

                StaticPressureSetting s2 = stat.GetSetting(0);
                Assert.Equal(s.Time, s2.Time);
                Assert.Equal(s.Items.Select(i => Tuple.Create(i.Enable, i.Pressure)), s2.Items.Select(i => Tuple.Create(i.Enable, i.Pressure)));
                LeakSetting l2 = leak.GetSetting(0);
                Assert.Equal(new[] { l.Pressure, l.Time, l.CalibrationRate }, new[] { l2.Pressure, l2.Time, l2.CalibrationRate });
                OverpressureSetting o2 = over.GetSetting(0);
                Assert.Equal(new object[] { o.Inflation, o.Pressure, o.Threshold1, o.Threshold2 }, new object[] { o2.Inflation, o2.Pressure, o2.Threshold1, o2.Threshold2 });
                // The common header must match, and the systolic spinner must show its systolic
                // again.
                Assert.Equal(b.common, bp.GetSetting(0).common);
                Assert.Equal((decimal)b.common.Systolic, App.Find<NumericUpDown>(bp, "numSystolic").Value);
            });
        }

        /// <summary>
        /// Clicks a named button of an item on the UI thread; the click handler has run by the time
        /// this returns.
        /// </summary>
        static void Click(Control item, string button)
        {
            App.Ui(() => App.Find<Button>(item, button).PerformClick());
        }

        /// <summary>Waits for a modal dialog and closes it with the given result.</summary>
        static T CloseDialog<T>(DialogResult result, Func<T, bool> match = null) where T : Form
        {
            // Polls Application.OpenForms for up to 10 s for a form of type T that passes match,
            // or for any T when match is null.
            T dialog = null;
            Assert.True(App.WaitFor(() => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => match == null || match(f))) != null, 10000));
            // Setting DialogResult closes a modal form; the wait below confirms it has left
            // OpenForms.
            App.Ui(() => dialog.DialogResult = result);
            Assert.True(App.WaitFor(() => !Application.OpenForms.OfType<Form>().Contains(dialog), 5000));
            // The closed form is returned so callers can check its fields or whether it is
            // disposed.
            return dialog;
        }

        /// <summary>The code path behind a file dialog.</summary>
        static void Private(object target, string method, params object[] args)
        {
            // Finds a private instance method by name and runs it on the UI thread with args.
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            App.Ui(() => m.Invoke(target, args));
        }

        static BPEnvelopeCustomized Envelope(ManuallyAdjustEnvelopeForm form)
        {
            return App.Ui(() => form.envelopeCustomized);
        }

        static double[] Pressures(StaticPressureControl stat, LeakControl leak, OverPressureControl over, BPTestControl bp, int unit)
        {
            // Five pressures in a fixed order: static step 1, leak target, overpressure target,
            // overpressure threshold 1 and BP systolic. Unit 0 is mmHg and unit 1 is kPa.
            return App.Ui(() => new[] {
                stat.GetSetting(unit).Items[0].Pressure, leak.GetSetting(unit).Pressure, over.GetSetting(unit).Pressure,
                over.GetSetting(unit).Threshold1, bp.GetSetting(unit).common.Systolic });
        }
    }
}
