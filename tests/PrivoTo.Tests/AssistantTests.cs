using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using MivoZa;
using Xunit;

namespace PrivoTo.Tests
{
    // The standards assistant as the main window opens it, on the device stand-in. The stand-in
    // refuses every licence, so the assistant lists only the free items; the others are built by
    // constructing their controllers, as a licensed assistant would, and shown in the same control.
    public class AssistantTests
    {
        static readonly string[] FreeItems = { "12_1_103", "12_1_104", "105_1" };

        [Fact]
        public void WithoutLicenceEachStandardOffersItsThreeFreeItems()
        {
            var ac = Open();
            try
            {
                Assert.Equal(FreeItems, Items(ac, StandardAssistant.IEC_80601_2_30));
                var standard = App.Find<ComboBox>(ac, "comboStandard");
                // Cancel on the YY licence dialog leaves box and list on IEC.
                App.Form.BeginInvoke(new MethodInvoker(() => standard.SelectedIndex = 1));
                Assert.True(App.WaitFor(() => Application.OpenForms.OfType<ActivateLicenseForm>().Any()));
                App.Ui(() => Application.OpenForms.OfType<ActivateLicenseForm>().First().DialogResult = DialogResult.Cancel);
                // The dialog leaves OpenForms before ShowDialog returns to the handler that resets the box.
                Assert.True(App.WaitFor(() => !Application.OpenForms.OfType<ActivateLicenseForm>().Any() && standard.SelectedIndex == 0));
                Assert.Equal(FreeItems, Items(ac, StandardAssistant.IEC_80601_2_30));
                App.Form.BeginInvoke(new MethodInvoker(() => standard.SelectedIndex = 1));
                Assert.True(App.WaitFor(() => Trial() && Items(ac, StandardAssistant.YY_9703_2_30).Length == 3));
                Assert.Equal(FreeItems, Items(ac, StandardAssistant.YY_9703_2_30));
            }
            finally
            {
                Close(ac);
            }
        }

        [Fact]
        public void CancellingTheLicenceDialogLeavesTheAssistant()
        {
            Assert.True(App.WaitFor(() => App.Form.Connected));
            App.Form.BeginInvoke(new MethodInvoker(() => App.Menu("menuAssistant").PerformClick()));
            Assert.True(App.WaitFor(() => Application.OpenForms.OfType<ActivateLicenseForm>().Any()));
            App.Ui(() => Application.OpenForms.OfType<ActivateLicenseForm>().First().DialogResult = DialogResult.Cancel);
            Assert.True(App.WaitFor(() => App.Menu("menuAssistant").Enabled && !App.Descendants(App.Form).OfType<AssistantControl>().Any()));
        }

        [Fact]
        public void ItemWithASelectAllHeaderOpensBeforeItsLoad()
        {
            var ac = Open();
            try
            {
                // Mono resizes the grid before the viewer's Load creates the header check box.
                Assert.NotNull(Show(ac, App.Ui(() => Licensed("12_1_102"))));
            }
            finally
            {
                Close(ac);
            }
        }

        [Fact]
        public void FreeItemRunsFromTheMenuToItsResult()
        {
            var ac = Open();
            try
            {
                var viewer = (TestSettingViewer_IEC_80601_2_30_201_105_1)Show(ac, Free(ac, "105_1"));
                var results = App.Find<DataGridView>(viewer, "dataGridView");
                App.Ui(() => App.Find<RadioButton>(viewer, "btnOtherNormal").Checked = true);
                Run(ac);
                // A normal run ends when the cuff rises again after a fall; the stand-in's monitor
                // rests 3 s between cycles, short of the 30 s the item asks for.
                Assert.True(App.WaitFor(() => results.RowCount == 1 && "Fail".Equals(results.Rows[0].Cells["colError"].Value), 40000));
                Finish(ac);
                Assert.Equal("Fail", App.Ui(() => results.Rows[0].Cells["colError"].Value));
            }
            finally
            {
                Close(ac);
            }
        }

        [Fact]
        public void ClearAllGivesTheOtherPatientItsOwnDefaults()
        {
            var ac = Open();
            try
            {
                var viewer = (TestSettingViewer_IEC_80601_2_30_201_105_1)Show(ac, Free(ac, "105_1"));
                App.Ui(() => App.Find<RadioButton>(viewer, "btnOtherNormal").Checked = true);
                App.Ui(() => viewer.ClearAll());
                Assert.Equal(new[] { 120, 80 }, App.Ui(() => new[] { viewer.Systolic, viewer.Diastolic }));
            }
            finally
            {
                Close(ac);
            }
        }

        [Fact]
        public void PlayZoneSystolicCountsBeforeAnyResult()
        {
            var ac = Open();
            try
            {
                var viewer = (TestSettingViewer_IEC_80601_2_30_201_105_1)Show(ac, Free(ac, "105_1"));
                // No result yet, as in a new item (earlier tests may have left some).
                App.Ui(() => App.Find<DataGridView>(viewer, "dataGridView").Rows.Clear());
                // The play zone row to run holds its own systolic value (set directly, as Mono drops
                // the values the viewer loads into the grid's new row).
                App.Ui(() => CurrentPlayZoneCells(viewer)[2] = "135");
                Assert.Equal(135, App.Ui(() => viewer.Systolic));
            }
            finally
            {
                Close(ac);
            }
        }

        [Fact]
        public void StaticPressureItemEndsItselfWithItsVerdict()
        {
            var ac = Open();
            var item = App.Ui(() => Licensed("101_2"));
            try
            {
                var viewer = (TestSettingViewer_IEC_80601_2_30_201_101_2)Show(ac, item);
                App.Ui(() =>
                {
                    viewer.IsAdult = false;     // 180 mmHg
                    viewer.MeasureTime = "1";
                });
                Run(ac);
                Assert.True(App.WaitFor(() => !App.Find<Button>(ac, "btnRun").Visible, 5000), State());
                Assert.True(App.WaitFor(() => App.Find<Button>(ac, "btnRun").Visible, 20000));
                Assert.Equal("Pass", App.Ui(() => App.Find<DataGridView>(viewer, "dataGridView").Rows[0].Cells["colError"].Value));
            }
            finally
            {
                Close(ac);
                App.Ui(() => item.FreeResource());
            }
        }

        [Fact]
        public void BloodPressureItemRecordsTheDeflationTime()
        {
            var ac = Open();
            var item = App.Ui(() => Licensed("11_8_101"));
            try
            {
                var viewer = (TestSettingViewer_IEC_80601_2_30_201_11_8_101)Show(ac, item);
                var other = App.Ui(() => App.Find<DataGridView>(viewer, "dataGridView").Rows[1]);
                App.Ui(() => viewer.IsAdult = true);
                Run(ac);
                Assert.True(App.WaitFor(() => "Pass".Equals(other.Cells["colError"].Value), 30000));
                Finish(ac);
                Assert.InRange(App.Ui(() => (double)other.Cells["colMeasured"].Value), 1, 30);
            }
            finally
            {
                Close(ac);
                App.Ui(() => item.FreeResource());
            }
        }

        [Fact]
        public void ResultFileSavesAndLoadsBack()
        {
            var ac = Open();
            string path = Path.Combine(Path.GetTempPath(), "assistant_result.bpastd");
            try
            {
                var item = Free(ac, "12_1_104");
                var neonatal = App.Ui(() => App.Find<DataGridView>(Show(ac, item), "dataGridView").Rows[0]);
                App.Ui(() => neonatal.Cells["colMeasured"].Value = "160");
                Call(ac, "SaveTestResultToFile", path, true);
                App.Ui(() => item.ClearAll());
                Assert.Equal("", App.Ui(() => neonatal.Cells["colMeasured"].Value));

                Call(ac, "LoadTestResultFromFile", path);
                neonatal = App.Ui(() => App.Find<DataGridView>(item.TestViewer, "dataGridView").Rows[0]);   // rows rebuilt
                Assert.Equal("160", App.Ui(() => neonatal.Cells["colMeasured"].Value));
                Assert.Equal("Fail", App.Ui(() => neonatal.Cells["colError"].Value));   // over 150
            }
            finally
            {
                Close(ac);
                File.Delete(path);
            }
        }

        [Fact]
        public void FractionalActualPressureSavesAndLoadsBack()
        {
            var ac = Open();
            var item = App.Ui(() => Licensed("12_1_106"));
            try
            {
                var rows = App.Ui(() => App.Find<DataGridView>(Show(ac, item), "dataGridView").Rows);
                App.Ui(() => rows[0].Cells["colActual"].Value = 22.5);
                var doc = Save(item);
                App.Ui(() => item.ClearAll());

                Assert.True(App.Ui(() => item.LoadTestResult(doc)));
                Assert.Equal(22.5, App.Ui(() => rows[0].Cells["colActual"].Value));
            }
            finally
            {
                Close(ac);
                App.Ui(() => item.FreeResource());
            }
        }

        [Fact]
        public void SavingResultsLeavesTheTickedRowsWhereTheyAre()
        {
            var ac = Open();
            var item = App.Ui(() => Licensed("12_1_102"));
            try
            {
                var viewer = (TestSettingViewer_IEC_80601_2_30_201_12_1_102)Show(ac, item);
                var grid = App.Find<DynamicDataGridView>(viewer, "dataGridView");
                // Two results, the hotter one first, and only that one ticked for the next run.
                App.Ui(() =>
                {
                    grid.Rows.Add(false, 30, 15, 100, "99");
                    grid.Rows.Add(false, 20, 15, 120, "119");
                    grid.Rows[0].Cells["colEnable"].ReadOnly = false;
                    grid.Rows[0].Cells["colEnable"].Value = true;
                    grid.RemoveCell(grid, EventArgs.Empty);
                });
                Save(item);

                // The next run clears the ticked row's result, not the row the file sorts first.
                App.Ui(() => viewer.ClearResult());
                Assert.Equal(new object[] { "", "119" }, App.Ui(() => new[] { grid.Rows[0].Cells["colMeasured"].Value, grid.Rows[1].Cells["colMeasured"].Value }));
            }
            finally
            {
                Close(ac);
                App.Ui(() => item.FreeResource());
            }
        }

        [Fact]
        public void DeletingAPlayZoneRowTakesItsMarkWithIt()
        {
            var ac = Open();
            var item = App.Ui(() => Licensed("12_1_105"));
            try
            {
                var viewer = Show(ac, item);
                var grid = App.Find<DynamicDataGridView>(viewer, "dataGridViewPlayZone");
                Func<List<object>> table = () => PlayZoneTable(viewer, "currentTableIndex").Cast<object>().ToList();
                // Opened with its last results, as the assistant opens it; then three named zones,
                // the last one marked as the one run.
                App.Ui(() => item.LoadTestResult(Save(item)));
                App.Ui(() =>
                {
                    foreach (var name in new[] { "A", "B", "C" })
                    {
                        grid.Rows[grid.Rows.Add()].Cells["colTestName"].Value = name;
                    }
                    grid.EndEditCell(grid, EventArgs.Empty);
                });
                var rows = App.Ui(table);
                rows[2].GetType().GetField("check").SetValue(rows[2], true);

                // The user deletes the middle zone.
                App.Ui(() =>
                {
                    grid.ClearSelection();
                    grid.CurrentCell = grid.Rows[1].Cells["colTestName"];
                    grid.Rows[1].Selected = true;
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
                });
                Assert.Equal(new[] { "A", "C" }, App.Ui(() => new[] { grid.Rows[0].Cells["colTestName"].Value, grid.Rows[1].Cells["colTestName"].Value }));
                Assert.Equal(new[] { false, true, false }, App.Ui(table).Select(r => (bool)r.GetType().GetField("check").GetValue(r)));
            }
            finally
            {
                // Mono's grid raises SelectionChanged while it is disposed, which the viewer's
                // handler cannot take once its play zone grid is gone.
                App.Ui(() => item.TestViewer.GetType().GetMethod("EnableEvents", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item.TestViewer, new object[] { false }));
                Close(ac);
                App.Ui(() => item.FreeResource());
            }
        }

        [Fact]
        public void BloodPressureIndicationEntriesAreCheckedAndSavedOnesLoadBack()
        {
            var ac = Open();
            string path = Path.Combine(Path.GetTempPath(), "indication_result.bpastd");
            try
            {
                // In a new viewer (the listed one has loaded the last results) the first rejected
                // entry, systolic below diastolic, is refused and put back.
                var fresh = Show(ac, App.Ui(() => Licensed("12_1_103")));
                var sys = App.Find<NumericUpDown>(fresh, "numSystolic");
                Assert.Equal(new decimal[] { 250, 150 }, App.Ui(() => new[] { sys.Value, App.Find<NumericUpDown>(fresh, "numDiastolic").Value }));
                App.Form.BeginInvoke(new MethodInvoker(() => sys.Value = 100));
                Assert.True(App.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm")));
                App.Ui(() => Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "MessageBoxForm").Close());
                Assert.Equal(250m, App.Ui(() => sys.Value));

                // Saved settings load back over others, unchecked against the values they replace.
                var viewer = Show(ac, Free(ac, "12_1_103"));
                sys = App.Find<NumericUpDown>(viewer, "numSystolic");
                var dia = App.Find<NumericUpDown>(viewer, "numDiastolic");
                App.Ui(() => { dia.Value = 75; sys.Value = 115; });
                Call(ac, "SaveTestResultToFile", path, false);
                App.Ui(() => { sys.Value = 250; dia.Value = 150; });
                App.Form.BeginInvoke(new MethodInvoker(() => typeof(AssistantControl).GetMethod("LoadTestResultFromFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ac, new object[] { path })));
                Assert.True(App.WaitFor(() => sys.Value == 115 && dia.Value == 75, 5000), State());
                Assert.False(App.Ui(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm")), State());
            }
            finally
            {
                App.Ui(() => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close()));
                Close(ac);
                File.Delete(path);
            }
        }

        [Fact]
        public void ExportTurnsTheResultsIntoAnHtmlReport()
        {
            var ac = Open();
            string xml = Path.GetTempFileName();
            string html = xml + ".html";
            try
            {
                var neonatal = App.Ui(() => App.Find<DataGridView>(Show(ac, Free(ac, "12_1_104")), "dataGridView").Rows[0]);
                App.Ui(() => neonatal.Cells["colMeasured"].Value = "160");
                // Export as its menu runs it after the file dialog: the results without play zones,
                // through the stylesheet the program puts in place at start. No program here can
                // open the report, which leaves it written and no exception.
                if (!File.Exists(UtilConfig.AssistantXsltFilePath))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assistant.xslt"), UtilConfig.AssistantXsltFilePath);
                Call(ac, "ExportTestResultToHtmlFile", html);

                string report = File.ReadAllText(html);
                Assert.Contains("<h2>IEC 80601-2-30:2018</h2>", report);
                Assert.Contains("<h2>YY 9706.2.30-2023</h2>", report);
                Assert.Matches(new Regex(@"<td>Neonatal</td>\s*<td>≤150</td>\s*<td>160</td>"), report);
                Assert.DoesNotContain("Play Zone", report);
            }
            finally
            {
                Close(ac);
                File.Delete(xml);
                File.Delete(html);
            }
        }

        [Fact]
        public void OutOfRangeEnvelopeShiftIsRefused()
        {
            var ac = Open();
            try
            {
                var item = Free(ac, "105_1");
                var viewer = Show(ac, item);
                App.Ui(() => App.Find<RadioButton>(viewer, "btnOtherNormal").Checked = true);
                // The play zone row to run holds a systolic shift beyond ±20 mmHg, as a result file
                // can bring (Mono drops the values the viewer loads into the grid's new row, so the
                // row is set directly).
                App.Ui(() => CurrentPlayZoneCells(viewer)[4] = 25);
                var error = App.Ui(() =>
                {
                    try
                    {
                        return item.ProcedureItem == null ? null : "";
                    }
                    catch (Exception e)
                    {
                        return e.Message;
                    }
                });
                Assert.Equal("Error: shift value is out of range", error);

                // Run shows the message and starts nothing.
                Run(ac);
                Assert.True(App.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm")));
                App.Ui(() => Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "MessageBoxForm").Close());
                Assert.True(App.Ui(() => App.Find<Button>(ac, "btnRun").Visible && App.Form.Finished));
            }
            finally
            {
                Close(ac);
            }
        }

        /// <summary>The open dialogs, for a failure message.</summary>
        static string State()
        {
            return App.Ui(() => string.Join("; ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + string.Join(" ", App.Descendants(f).Select(c => c.Text)))));
        }

        static AssistantControl Open()
        {
            Assert.True(App.WaitFor(() => App.Form.Connected));
            App.Form.BeginInvoke(new MethodInvoker(() => App.Menu("menuAssistant").PerformClick()));
            AssistantControl ac = null;
            Assert.True(App.WaitFor(() => Trial() && (ac = App.Descendants(App.Form).OfType<AssistantControl>().FirstOrDefault()) != null));
            return ac;
        }

        /// <summary>Ends a run still going, then leaves the assistant through Cancel.</summary>
        static void Close(AssistantControl ac)
        {
            if (!App.Ui(() => App.Find<Button>(ac, "btnRun").Visible))
            {
                Finish(ac);
            }
            App.Ui(() => App.Find<Button>(ac, "btnCancel").PerformClick());
            Assert.True(App.Ui(() => ac.IsDisposed));
        }

        /// <summary>Answers an open licence dialog with its Trial button; always true.</summary>
        static bool Trial()
        {
            foreach (var f in Application.OpenForms.OfType<ActivateLicenseForm>().ToList())
            {
                f.DialogResult = DialogResult.Ignore;
            }
            return true;
        }

        /// <summary>Clicks Run without waiting for the dialogs it may open.</summary>
        static void Run(AssistantControl ac)
        {
            App.Form.BeginInvoke(new MethodInvoker(() => App.Find<Button>(ac, "btnRun").PerformClick()));
        }

        static void Finish(AssistantControl ac)
        {
            App.Ui(() => App.Find<Button>(ac, "btnFinish").PerformClick());
            Assert.True(App.WaitFor(() => App.Find<Button>(ac, "btnRun").Visible));
        }

        static string Suffix(ITestController item)
        {
            return Regex.Match(item.TestViewer.GetType().Name, @"201_(.*)$").Groups[1].Value;
        }

        static string[] Items(AssistantControl ac, StandardAssistant standard)
        {
            return App.Ui(() => App.Find<ComboBox>(ac, "comboTest").Items.Cast<ITestController>()
                .Where(c => c.Standard == standard).Select(Suffix).ToArray());
        }

        static ITestController Free(AssistantControl ac, string suffix)
        {
            return App.Ui(() => App.Find<ComboBox>(ac, "comboTest").Items.Cast<ITestController>().First(c => Suffix(c) == suffix));
        }

        /// <summary>An IEC item the licence check keeps out of the list, built as the handler builds it.</summary>
        static ITestController Licensed(string suffix)
        {
            var doc = new XmlDocument();
            using (var s = typeof(MainForm).Assembly.GetManifestResourceStream("PrivoTo.Resources.StandardIEC_80601_2_30_2018.xml"))
            {
                doc.Load(s);
            }
            var type = typeof(AssistantControl).Assembly.GetType("MivoZa.TestController_IEC_80601_2_30_201_" + suffix);
            return (ITestController)Activator.CreateInstance(type, doc);
        }

        /// <summary>Selects the item in the assistant's list (adding it if missing); returns its viewer.</summary>
        static Control Show(AssistantControl ac, ITestController item)
        {
            return App.Ui(() =>
            {
                var combo = App.Find<ComboBox>(ac, "comboTest");
                if (!combo.Items.Contains(item))
                {
                    combo.Items.Add(item);
                }
                combo.SelectedItem = item;
                return item.TestViewer;
            });
        }

        /// <summary>The stored play zone rows of the viewer's current table, whose index is in indexField.</summary>
        static System.Collections.IList PlayZoneTable(Control viewer, string indexField)
        {
            var field = BindingFlags.Instance | BindingFlags.NonPublic;
            var zones = (System.Collections.IList)viewer.GetType().GetField("playZoneData", field).GetValue(viewer);
            return (System.Collections.IList)zones[(int)viewer.GetType().GetField(indexField, field).GetValue(viewer)];
        }

        /// <summary>The stored cells of a 105_1 viewer's current play zone row.</summary>
        static object[] CurrentPlayZoneCells(Control viewer)
        {
            var row = PlayZoneTable(viewer, "currentIndex")[App.Find<DataGridView>(viewer, "dataGridViewPlayZone").CurrentCell.RowIndex];
            return (object[])row.GetType().GetField("colValue").GetValue(row);
        }

        /// <summary>The item's results, saved into a document of their own.</summary>
        static XmlDocument Save(ITestController item)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Standards><Standard><TestItems/></Standard></Standards>");
            ((XmlElement)doc.SelectSingleNode("//Standard")).SetAttribute("name", item.StandardName);
            App.Ui(() => item.SaveTestResult(doc, doc.SelectSingleNode("//TestItems")));
            return doc;
        }

        /// <summary>The method a menu entry calls once its file dialog has given the path.</summary>
        static void Call(AssistantControl ac, string method, params object[] args)
        {
            var m = typeof(AssistantControl).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
            App.Ui(() => m.Invoke(ac, args));
        }
    }
}
