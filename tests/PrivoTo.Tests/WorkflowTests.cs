/*
 * Runs whole workflows from the main window against the connected device. A class fixture holds
 * one recording: Recording makes it on first use, and the fixture deletes it together with its
 * .ann file after the last test of the class. Actions that may open a modal dialog go through
 * Begin, which queues them on the UI thread. Dialog, Close, CloseMessage and ChooseFile then find
 * and answer that dialog from the test thread. Each test undoes its changes in finally blocks, so
 * the shared window and settings stay as the other tests expect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MivoZa;
using PelbeNor;
using Xunit;

namespace PrivoTo.Tests
{
    /// <summary>
    /// Record data, play data, auto sequence, chart settings and licence activation as a user runs
    /// them from the main window on the device stand-in.
    /// </summary>
    public class WorkflowTests : IClassFixture<WorkflowTests.Recorded>
    {
        /// <summary>
        /// Shared by every test of the class through xUnit's class fixture, so the recording is
        /// made only once.
        /// </summary>
        readonly Recorded recorded;

        public WorkflowTests(Recorded recorded)
        {
            this.recorded = recorded;
        }

        /// <summary>The recording made once for the tests of this class, deleted after them.</summary>
        public class Recorded : IDisposable
        {
            /// <summary>
            /// Path of the saved .txt recording. It stays null until Recording has run, in which
            /// case Dispose deletes nothing.
            /// </summary>
            public string File;

            public void Dispose()
            {
                if (File != null)
                {
                    System.IO.File.Delete(File);
                    // The annotation sits beside the recording, with the same name and the .ann
                    // extension.
                    System.IO.File.Delete(Path.ChangeExtension(File, ".ann"));
                }
            }
        }

        [Fact]
        public void RecordDataRecordsStopsSavesWithItsAnnotationAndEdits()
        {
            string txt = Recording();
            var saved = new WaveformDatabaseMivoZa();
            // The saved text loads as a MivoZa waveform at 200 Hz, and its first signal peaks
            // between 140 and 160, in line with the rise above 140 that Recording waited for.
            Assert.True(saved.LoadFile(txt));
            Assert.Equal(200, saved.SampleRate, 3);
            Assert.InRange(saved.Signal[0].Max(), 140, 160);
            string ann = File.ReadAllText(Path.ChangeExtension(txt, ".ann"));
            // The annotation holds the values typed into the save form.
            Assert.Contains("\"Systolic\": 120.0", ann);
            Assert.Contains("\"HeartRate\": 80", ann);
            Assert.Contains("\"Note\": \"cuff test\"", ann);

            // Edit reopens the form for the same recording; its annotation replaces the old one.
            var item = App.Item<RecordData>();
            // Queued with Begin because Edit opens the save form as a modal dialog.
            Begin(() => App.Find<ImageButton>(item, "btnEdit").PerformClick());
            var form = Dialog<RecordDataSaveForm>();
            App.Ui(() =>
            {
                // The form reopens with the recording's name, and saving it replaces the note in
                // the annotation.
                Assert.Equal(Path.GetFileNameWithoutExtension(txt), App.Find<TextBox>(form, "textBoxFileName").Text);
                App.Find<TextBox>(form, "textBoxNote").Text = "edited";
                App.Find<Button>(form, "btnSave").PerformClick();
            });
            Assert.True(App.WaitFor(() => File.ReadAllText(Path.ChangeExtension(txt, ".ann")).Contains("\"Note\": \"edited\"")));

            // Browse hands the record folder to the shell, which has no handler for it under Mono
            // here: nothing opens, and the program goes on.
            App.Ui(() => App.Find<ImageButton>(item, "btnBrowse").PerformClick());
        }

        [Fact]
        public void PlayDataFromTheProgramShowsTheActivationDialogAndRefusesTheTrial()
        {
            var item = App.Open<PlayDataControl>("menuPlayData");
            // Start opens the licence dialog modally, so the click is queued.
            Begin(() => App.Find<Button>(item, "btnStart").PerformClick());
            var form = Dialog<ActivateLicenseForm>();
            // Neither the trial flag nor the trial button is offered here.
            Assert.False(App.Ui(() => form.TrialEnabled || App.Find<Button>(form, "btnTrial").Visible));
            Close(form, DialogResult.Cancel);
            Assert.False(App.Ui(() => item.IsTesting()));
            // After the cancel, the main form's play data trial flag is still off.
            Assert.False(App.Form.FlagShowPlayDataTrial);
        }

        /// <summary>
        /// Behind the licence check: StartTest is what the Start button runs once the licence or a
        /// trial allows it.
        /// </summary>
        [Fact]
        public void PlayDataLoadsConvertsShowsAndPlaysRecordedAndMivoZaFiles()
        {
            // Reuses the class recording, or makes it on first call.
            string recording = Recording();
            string dir = Path.Combine(Path.GetTempPath(), "playdata-" + DateTime.Now.Ticks);
            Directory.CreateDirectory(dir);
            string flat = Path.Combine(dir, "flat.txt");
            // Header of 200 Hz, 600 samples, 1 channel and a pressure label, followed by 600
            // zeros: a flat line the load must refuse.
            File.WriteAllLines(flat, new[] { "200", "600", "1", "Pressure(mmHg)" }.Concat(Enumerable.Repeat("0", 600)));
            // MivoZa format, 100 Hz, two channels: a deflation from 160 to 60 mmHg with pulses
            // largest near 100 mmHg.
            string mivoza = Path.Combine(dir, "mivoza.txt");
            File.WriteAllLines(mivoza, new[] { "100", "1000", "2", "Pressure(mmHg), Marker" }.Concat(Enumerable.Range(0, 1000).Select(i =>
            {
                // t is in seconds at 100 Hz, and the pressure falls 10 mmHg per second from 160. s
                // is a half-wave pulse at 70 beats per minute.
                double t = i / 100.0, p = 160 - 10 * t, s = Math.Max(0, Math.Sin(2 * Math.PI * 70 / 60 * t));
                // The pulse adds 3 times a Gaussian of width 25 centred on 100 mmHg, times s
                // squared: at 100 mmHg the peak is 3, and at 150 mmHg it is 3·e^−4, about 0.05.
                // InvariantCulture writes a point as the decimal separator.
                return string.Format(CultureInfo.InvariantCulture, "{0:0.###}, 0", p + 3 * Math.Exp(-Math.Pow((p - 100) / 25, 2)) * s * s);
            })));
            var item = App.Open<PlayDataControl>("menuPlayData");
            try
            {
                // A file that cannot be converted is reported; nothing is loaded and nothing plays.
                Begin(() => App.Find<Button>(item, "btnLoad").PerformClick());
                ChooseFile(flat);
                Assert.StartsWith("Cannot convert the waveform", CloseMessage());
                // After the refused load, the file name box stays empty.
                Assert.Equal("", App.Ui(() => App.Find<TextBox>(item, "textBoxFileName").Text));
                // StartTest is queued because its refusal shows a message box.
                Begin(() => item.StartTest());
                Assert.Equal("Parameters are empty", CloseMessage());
                Assert.False(App.Ui(() => item.IsTesting()));

                foreach (var file in new[] { recording, mivoza })
                {
                    Begin(() => App.Find<Button>(item, "btnLoad").PerformClick());
                    ChooseFile(file);
                    var load = Dialog<PlayDataLoadForm>();
                    App.Ui(() =>
                    {
                        // The raw waveform and, over it, the part that was converted.
                        var graph = App.Find<PlayDataValidationGraph>(load, "graph");
                        // Curve 0, the raw waveform, has as many points as NumberOfSignals gives
                        // for the file. Curve 1, the converted part, has between 200 points and
                        // that count.
                        Assert.Equal(new WaveformDatabaseMivoZa(file).NumberOfSignals, graph.GetCurvePointsCount(0));
                        Assert.InRange(graph.GetCurvePointsCount(1), 200, graph.GetCurvePointsCount(0));
                    });
                    Close(load, DialogResult.OK);
                    App.Ui(() =>
                    {
                        Assert.Equal(Path.GetFileNameWithoutExtension(file), App.Find<TextBox>(item, "textBoxFileName").Text);
                        // The systolic worked out from the file must lie between 61 and 160.
                        Assert.InRange(double.Parse(App.Find<TextBox>(item, "textBoxSystolic").Text), 61, 160);
                        Assert.True(item.StartTest());
                    });
                    // Playback shows up as the main form's pressure rising above 55 within 10 s.
                    Assert.True(App.WaitFor(() => App.Form.Pressure > 55, 10000));
                    Assert.True(App.Ui(() => item.StopTest()));
                }
            }
            finally
            {
                // Stops any playback left running, then deletes the temporary folder with both
                // files.
                App.Ui(() => item.StopTest());
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AutoSequenceBuildsReordersDeletesExportsImportsRunsAndSavesToDevice()
        {
            // Waits for the device connection before building the sequence.
            Assert.True(App.WaitFor(() => App.Form.Connected));
            var asc = App.Ui(() => App.Descendants(App.Form).OfType<AutoSequenceControl>().First());
            string file = Path.Combine(Path.GetTempPath(), "autoseq-" + DateTime.Now.Ticks + ".bpaseq");
            // The kPa copy sits beside the export: autoseq-N.bpaseq gives autoseq-N.kPa.bpaseq.
            string kpa = Path.ChangeExtension(file, ".kPa.bpaseq");
            App.Ui(() => App.Menu("menuAutoSequence").PerformClick());
            try
            {
                // Adds one step per type index. The final 0 adds a second static pressure step at
                // the end.
                foreach (int type in new[] { 0, 1, 2, 3, 0 })
                {
                    App.Ui(() =>
                    {
                        Own<ComboBox>(asc, "comboBoxTest").SelectedIndex = type;
                        Own<Button>(asc, "btnAdd").PerformClick();
                    });
                }
                Assert.Equal(new[] { 0, 1, 2, 3, 0 }, Types());

                // The new last step, selected, is dragged to the second place.
                Drag(asc, 1);
                // The step moves to slot 1, so the types go from 0,1,2,3,0 to 0,0,1,2,3 and the
                // second group's title is renumbered.
                Assert.Equal(new[] { 0, 0, 1, 2, 3 }, Types());
                Assert.Equal("2. " + Utils.GetLangText("StaticPressureName"), App.Ui(() => App.Form.CollapsibleGroupControls[1].Text));
                // Dragged far above the list, it stops at the first place.
                Drag(asc, -3);
                // Slot −3 lies above the list, so the step stays first and the list indices stay 0
                // to 4, with no gap and no duplicate.
                Assert.Equal(new[] { 0, 1, 2, 3, 4 }, App.Ui(() => App.Form.CollapsibleGroupControls.Select(c => c.ListIndex).OrderBy(i => i).ToArray()));
                Assert.Equal(new[] { 0, 0, 1, 2, 3 }, Types());
                App.Ui(() =>
                {
                    // Every static step runs only step 1, at 20 for 1 s, so the sequence run below
                    // is short.
                    foreach (var s in App.Form.MyContorls.OfType<StaticPressureControl>())
                    {
                        for (int i = 1; i <= StaticPressureControl.STEP_COUNT; i++)
                        {
                            App.Find<CheckBox>(s, "checkBoxStep" + i).Checked = i == 1;
                        }
                        App.Find<NumericUpDown>(s, "numPressure1").Value = 20;
                        App.Find<NumericUpDown>(s, "numDuration").Value = 1;
                    }
                });
                // Deleting the fifth step renumbers the titles, which puts the leak step fourth.
                Delete(4);
                Assert.Equal(new[] { 0, 0, 1, 2 }, Types());
                Assert.Equal("4. " + Utils.GetLangText("LeakTestName"), App.Ui(() => App.Form.CollapsibleGroupControls[3].Text));

                // Export, then import: the same list in kPa is refused and the list stays; the
                // export comes back in its order with its settings, as the items showed them.
                App.Ui(() => App.Find<NumericUpDown>(App.Form.MyContorls[2] as Control, "numHeartRate").Value = 75);
                // The export is queued because it opens the save dialog, which ChooseFile then
                // fills in.
                Begin(() => Own<Button>(asc, "btnExport").PerformClick());
                ChooseFile(file);
                Assert.True(App.WaitFor(() => File.Exists(file) && new FileInfo(file).Length > 0));
                // The kPa file is the export with every quoted mmHg replaced by kPa.
                File.WriteAllText(kpa, File.ReadAllText(file).Replace("\"mmHg\"", "\"kPa\""));
                // A snapshot of the step controls, used to show that the refused import keeps the
                // same instances.
                var before = App.Ui(() => App.Form.MyContorls.ToList());
                Begin(() => Own<Button>(asc, "btnImport").PerformClick());
                ChooseFile(kpa);
                Assert.Equal("Different pressure unit", CloseMessage());
                Assert.Equal(before, App.Ui(() => App.Form.MyContorls.ToList()));
                Begin(() => Own<Button>(asc, "btnImport").PerformClick());
                ChooseFile(file);
                // A successful import builds new controls, so the first old control must be gone
                // and four steps must be present; the types are shown on failure.
                Assert.True(App.WaitFor(() => !App.Form.MyContorls.Contains(before[0]) && App.Form.MyContorls.Count == 4), "import " + string.Join(",", Types()));
                Assert.Equal(new[] { 0, 0, 1, 2 }, Types());
                App.Ui(() =>
                {
                    var s = (StaticPressureControl)App.Form.MyContorls[1];
                    // The imported static step keeps step 2 unchecked and its 1 s duration, and
                    // the BP step keeps heart rate 75.
                    Assert.False(App.Find<CheckBox>(s, "checkBoxStep2").Checked);
                    Assert.Equal(1m, App.Find<NumericUpDown>(s, "numDuration").Value);
                    Assert.Equal(75m, App.Find<NumericUpDown>(App.Form.MyContorls[2] as Control, "numHeartRate").Value);
                });

                // Run the two static steps: the second starts when the first completes.
                Delete(3);
                // Removing index 3 and then index 2 leaves 0,0: the two static steps.
                Delete(2);
                var log = new List<string>();
                App.Ui(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        string n = i.ToString();
                        // n is copied in each pass because the lambdas would otherwise all share
                        // the loop variable i.
                        App.Form.CollapsibleGroupControls[i].TestingStarted += (s, e) => log.Add("start" + n);
                        App.Form.CollapsibleGroupControls[i].TestingCompleted += (s, e) => log.Add("end" + n);
                    }
                    Own<Button>(asc, "btnStart").PerformClick();
                });
                // Waits until there are four log entries and the sequence is neither testing nor
                // waiting; the log is shown on failure.
                Assert.True(App.WaitFor(() => log.Count == 4 && !asc.IsTesting && !asc.IsWaiting, 30000), string.Join(",", log));
                Assert.Equal(new[] { "start0", "end0", "start1", "end1" }, log);
                Assert.Equal("Start", App.Ui(() => Own<Button>(asc, "btnStart").Text));

                // Save to the device: at most five checked steps; the sixth check is refused.
                App.Ui(() =>
                {
                    // Four more static steps make six in all, one more than save to device takes.
                    for (int i = 0; i < 4; i++)
                    {
                        Own<ComboBox>(asc, "comboBoxTest").SelectedIndex = 0;
                        Own<Button>(asc, "btnAdd").PerformClick();
                    }
                    // Save to device gives each step a check box; the first five are checked
                    // directly.
                    Own<Button>(asc, "btnSaveToDevice").PerformClick();
                    for (int i = 0; i < 5; i++)
                    {
                        Check(i).Checked = true;
                    }
                });
                // The sixth check is queued because it opens the refusal message box.
                Begin(() => Check(5).Checked = true);
                Assert.Equal("Only can save 5 items.", CloseMessage());
                Assert.Equal(5, App.Ui(() => App.Form.CollapsibleGroupControls.Count(b => b.GetCheck())));
                // Done leaves save mode and brings back the Start button.
                App.Ui(() => Own<Button>(asc, "btnDone").PerformClick());
                Assert.True(App.Ui(() => Own<Button>(asc, "btnStart").Visible && !Own<Button>(asc, "btnDone").Visible));
            }
            finally
            {
                // Stops a sequence that is still running and leaves save mode if it is still
                // active.
                App.Ui(() =>
                {
                    if (asc.IsTesting)
                    {
                        Own<Button>(asc, "btnStart").PerformClick();
                    }
                    if (Own<Button>(asc, "btnCancel").Visible)
                    {
                        Own<Button>(asc, "btnCancel").PerformClick();
                    }
                });
                // Deletes the front step once for each step present, so the list ends empty.
                for (int n = App.Ui(() => App.Form.MyContorls.Count); n > 0; n--)
                {
                    Delete(0);
                }
                // Calls the sequence view's return handler directly to leave it.
                App.Ui(() => asc.onReturnClick(asc, EventArgs.Empty));
                File.Delete(file);
                File.Delete(kpa);
            }
        }

        [Fact]
        public void ChartSettingsAreSavedWithReversedEndsSwappedAndTheNextGraphUsesThem()
        {
            // Enters X 90 to 30 and Y 250 to 10, both with their ends reversed, and keeps the
            // values shown before for the restore.
            decimal[] old = ChartSettings(90, 30, 250, 10);
            try
            {
                // Reopened, the form shows what was saved.
                Assert.Equal(new decimal[] { 30, 90, 10, 250 }, ChartSettings());
                App.Ui(() =>
                {
                    // A result control built now must take the saved ranges.
                    using (var result = new TestResultBaseControl(0))
                    {
                        Assert.Equal(new double[] { 30, 90, 10, 250 }, Ranges(result));
                    }
                });
                // A stand-alone item, built at start-up, takes them at its next start.
                var item = App.Open<StaticPressureControl>("menuStaticPressure");
                // The start press makes the item's result graph take the saved ranges; the press
                // in the finally block stops it again.
                App.Ui(() => App.Find<Button>(item, "btnStart").PerformClick());
                try
                {
                    Assert.Equal(new double[] { 30, 90, 10, 250 }, App.Ui(() => Ranges(item.GetResultControl())));
                }
                finally
                {
                    App.Ui(() => App.Find<Button>(item, "btnStart").PerformClick());
                }
            }
            finally
            {
                // Puts back the ranges that were shown before the test.
                ChartSettings(old);
            }
        }

        [Fact]
        public void LicenceActivationShowsTheDeviceIdWritesTheKeyAndReportsTheRefusal()
        {
            Assert.True(App.WaitFor(() => App.Form.Connected));
            Begin(() => App.Menu("menuLicencePlayData").PerformClick());
            var form = Dialog<ActivateLicenseForm>();
            // The device ID box shows what BPA700.GetDeviceID returns.
            Assert.Equal(BPA700.GetDeviceID(), App.Ui(() => App.Find<TextBox>(form, "textBoxDeviceID").Text));
            Assert.False(App.Ui(() => App.Find<Button>(form, "btnTrial").Visible));

            Begin(() => App.Find<Button>(form, "btnActivate").PerformClick());
            // Activate with an empty key box gives this message.
            Assert.Equal("Please enter the licence key.", CloseMessage());
            // The key is padded with spaces at both ends; the refusal that follows is reported as
            // the device's.
            App.Ui(() => App.Find<TextBox>(form, "textBoxKey").Text = " 0123-4567-89AB ");
            Begin(() => App.Find<Button>(form, "btnActivate").PerformClick());
            Assert.Equal("The device did not accept the licence key.", CloseMessage());
            // After the refusal the dialog stays open, and play data is still not licensed.
            Assert.True(App.Ui(() => form.Visible));
            Assert.False(Licence.SupportPlayData);
            Close(form, DialogResult.Cancel);
        }

        /// <summary>
        /// One monitor cycle recorded with Record Data from the main window, stopped with its
        /// button while the cuff deflates and saved with its annotation; made once for the class.
        /// </summary>
        string Recording()
        {
            // Later calls return the fixture's file, so every test of the class shares one
            // recording.
            if (recorded.File != null)
            {
                return recorded.File;
            }
            var item = App.Open<RecordData>("menuRecordData");
            // The first CustomButton of the item is used both to start and to stop the recording.
            var start = App.Ui(() => item.Controls.OfType<CustomButton>().First());
            App.Ui(() => start.PerformClick());
            Assert.True(App.Ui(() => item.IsTesting()));
            // Waits for the cuff to rise above 140 and then fall below 115, so the stop lands
            // while it deflates.
            Assert.True(App.WaitFor(() => item.GetResultControl().LastPressure > 140, 15000));
            Assert.True(App.WaitFor(() => item.GetResultControl().LastPressure < 115, 15000));
            // The stop is queued because it opens the save form modally.
            Begin(() => start.PerformClick());
            var form = Dialog<RecordDataSaveForm>();
            string name = "record-" + DateTime.Now.Ticks;
            App.Ui(() =>
            {
                Assert.False(item.IsTesting());
                // The proposed name starts with BPA700. and is replaced by a name unique to this
                // run, built from clock ticks.
                Assert.StartsWith("BPA700.", App.Find<TextBox>(form, "textBoxFileName").Text);
                App.Find<TextBox>(form, "textBoxFileName").Text = name;
                App.Find<NumericUpDown>(form, "numSystolic").Value = 120;
                App.Find<NumericUpDown>(form, "numDiastolic").Value = 80;
                App.Find<NumericUpDown>(form, "numHR").Value = 80;
                App.Find<TextBox>(form, "textBoxNote").Text = "cuff test";
                App.Find<Button>(form, "btnSave").PerformClick();
            });
            string txt = Path.Combine(Utils.RecordDataFolder(), name + ".txt");
            Assert.True(App.WaitFor(() => File.Exists(txt) && File.Exists(Path.ChangeExtension(txt, ".ann"))));
            // Stored in the fixture for later tests and for Dispose to delete.
            return recorded.File = txt;
        }

        static double[] Ranges(TestResultBaseControl result)
        {
            // Takes the first PressureGraph inside the control and returns X min, X max, Y min and
            // Y max.
            var pane = App.Descendants(result).OfType<PressureGraph>().First().GraphPane;
            return new[] { pane.XAxis.Scale.Min, pane.XAxis.Scale.Max, pane.YAxis.Scale.Min, pane.YAxis.Scale.Max };
        }

        /// <summary>
        /// Opens Chart Settings from the menu and returns the ranges it shows (X min, X max, Y
        /// min, Y max); with values, enters them and presses OK, else cancels.
        /// </summary>
        static decimal[] ChartSettings(params decimal[] values)
        {
            string[] names = { "numXAxisMin", "numXAxisMax", "numYAxisMin", "numYAxisMax" };
            Begin(() => App.Menu("menuChartSetting").PerformClick());
            var form = Dialog<ChartSettingForm>();
            decimal[] shown = App.Ui(() => names.Select(n => App.Find<NumericUpDown>(form, n).Value).ToArray());
            // Called with no values, it only reports what the form shows and cancels.
            if (values.Length == 0)
            {
                Close(form, DialogResult.Cancel);
                return shown;
            }
            App.Ui(() =>
            {
                for (int i = 0; i < names.Length; i++)
                {
                    App.Find<NumericUpDown>(form, names[i]).Value = values[i];
                }
                // Equal ends are not taken: the spinner goes back to its last value.
                App.Find<NumericUpDown>(form, names[3]).Value = values[2];
                // With the call (90, 30, 250, 10), Y min is 250 and Y max is 10. Setting Y max to
                // 250 would make the ends equal, so it must stay at 10.
                Assert.Equal(values[3], App.Find<NumericUpDown>(form, names[3]).Value);
                App.Find<Button>(form, "btnOK").PerformClick();
            });
            // OK closes the form; the caller checks what was saved by reopening it.
            Assert.True(App.WaitFor(() => !form.Visible));
            return shown;
        }

        /// <summary>Runs a, which may open a modal dialog, on the UI thread without waiting.</summary>
        static void Begin(Action a)
        {
            App.Form.BeginInvoke(a);
        }

        static T Dialog<T>(Func<T, bool> match = null) where T : Form
        {
            T dialog = null;
            // Only visible forms count, so a dialog that is closed but still listed is skipped.
            // After 10 s the assertion fails with the type's name.
            Assert.True(App.WaitFor(() => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)))) != null, 10000), typeof(T).Name + " did not open");
            return dialog;
        }

        static void Close(Form dialog, DialogResult result)
        {
            // Setting DialogResult closes a modal form; this then waits up to 5 s for it to hide.
            App.Ui(() => dialog.DialogResult = result);
            Assert.True(App.WaitFor(() => !dialog.Visible, 5000));
        }

        /// <summary>Closes the message box (a Form under Mono) and returns its text.</summary>
        internal static string CloseMessage()
        {
            Form box = Dialog<Form>(f => f.GetType().Name == "MessageBoxForm");
            // The text is read from the form's private msgbox_text field by reflection.
            string text = App.Ui(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
            Close(box, DialogResult.OK);
            return text;
        }

        /// <summary>Types a full path into Mono's open or save dialog and presses its Open or Save button.</summary>
        static void ChooseFile(string path)
        {
            Form dialog = Dialog<Form>(f => f.GetType().Name == "DialogForm");
            App.Ui(() =>
            {
                // The file name box is the editable drop-down; the exact type check skips ComboBox
                // subclasses.
                dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                // The button reads Open or Save, depending on the kind of dialog.
                dialog.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            });
        }

        /// <summary>A control of the sequence view itself, not of one of its steps.</summary>
        static T Own<T>(AutoSequenceControl asc, string name) where T : Control
        {
            // Find searches every nested control. A match inside a step that implements ITestItem
            // is skipped, because steps use the same names as the view, such as btnStart.
            return (T)asc.Controls.Find(name, true).First(c => !App.Descendants(asc).OfType<ITestItem>().Any(i => ((Control)i).Contains(c)));
        }

        static int[] Types()
        {
            // The GetTestType of each step, in list order.
            return App.Ui(() => App.Form.MyContorls.Select(i => i.GetTestType()).ToArray());
        }

        static void Delete(int index)
        {
            // Clicks the first ImageButton of the group at index, which this test uses as its
            // delete button.
            App.Ui(() => App.Descendants(App.Form.CollapsibleGroupControls[index]).OfType<ImageButton>().First().PerformClick());
        }

        static CheckBox Check(int index)
        {
            // Reads controls outside App.Ui, so callers must already be on the UI thread.
            return App.Descendants(App.Form.CollapsibleGroupControls[index]).OfType<CheckBox>().First();
        }

        /// <summary>
        /// Presses the sequence list's dragger, moves it to the row of slot and releases it, as
        /// the mouse does (rows 50 px high, 6 px apart).
        /// </summary>
        static void Drag(AutoSequenceControl asc, int slot)
        {
            App.Ui(() =>
            {
                var box = App.Find<AutoSequenceBox>(asc, "autoSequenceBox");
                // The dragger is the first panel inside the box's left-docked panel.
                Panel dragger = box.Controls.OfType<Panel>().First(p => p.Dock == DockStyle.Left).Controls.OfType<Panel>().First();
                // Y is in the dragger's own coordinates: slot·56 + 5 is 5 px into the target row,
                // less the dragger's top. For slot 1 with the dragger at 224, that gives 56 + 5 −
                // 224 = −163.
                var e = new MouseEventArgs(MouseButtons.Left, 1, 5, slot * 56 + 5 - dragger.Top, 0);
                foreach (string handler in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                {
                    // Control's protected mouse handlers are invoked by reflection, with one event
                    // object shared by the press, the move and the release.
                    typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dragger, new object[] { e });
                }
            });
        }
    }
}
