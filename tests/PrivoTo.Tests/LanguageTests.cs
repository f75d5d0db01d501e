using System.Linq;
using System.Windows.Forms;
using MivoZa;
using Xunit;

namespace PrivoTo.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChineseReachesTheItemsAndEnglishComesBack()
        {
            var bp = App.Item<BPTestControl>();
            var systolic = App.Find<Label>(bp, "labelsystolic");
            var unit = App.Find<Label>(bp, "labelPressureUnit1");
            var duration = App.Find<Label>(App.Item<StaticPressureControl>(), "labelDuration");
            try
            {
                App.Ui(() => App.Menu("menuUnitKPa").PerformClick());
                App.Ui(() => App.Menu("menuLanguageZhCN").PerformClick());
                Assert.Equal("收缩压", App.Ui(() => systolic.Text));
                Assert.Equal("血压", App.Ui(() => bp.Owner.Text));
                Assert.Equal("测试", App.Ui(() => App.Menu("menuTest").Text));
                Assert.Equal("每步持续时间", App.Ui(() => duration.Text));
                // App.Ui runs under this thread's culture (Mono flows it with Invoke), as device
                // callbacks marshalled to the UI thread do: the choice must reach them too.
                Assert.Equal("泄漏测试", App.Ui(() => Utils.GetLangText("LeakTestName")));
                // RefreshResources puts the designer's mmHg back; the current unit must win.
                Assert.Equal("kPa", App.Ui(() => unit.Text));
            }
            finally
            {
                App.Ui(() => App.Menu("menuLanguageEn").PerformClick());
                App.Ui(() => App.Menu("menuUnitMmHg").PerformClick());
            }
            Assert.Equal("Systolic", App.Ui(() => systolic.Text));
            Assert.Equal("Test", App.Ui(() => App.Menu("menuTest").Text));
            Assert.Equal("Duration per step", App.Ui(() => duration.Text));
            Assert.Equal("Leak Test", App.Ui(() => Utils.GetLangText("LeakTestName")));
        }

        [Fact]
        public void TraditionalChineseShowsTheDocumentsChineseTexts()
        {
            // Opening the assistant asks for the licence of the standard: take the trial.
            var trial = App.Ui(() => new Timer { Interval = 100 });
            trial.Tick += (s, e) => Application.OpenForms.OfType<ActivateLicenseForm>().ToList().ForEach(d => d.DialogResult = DialogResult.Ignore);
            App.Ui(() => trial.Start());
            App.Ui(() => App.Menu("menuAssistant").PerformClick());
            var ac = App.Ui(() => App.Descendants(App.Form).OfType<AssistantControl>().First());
            var criteria = App.Find<Label>(ac, "labelPassCriteriaText");
            try
            {
                // The documents have no zh-TW texts; the assistant ignores codes it does not list.
                App.Ui(() => App.Menu("menuLanguageZhTW").PerformClick());
                Assert.Contains(App.Ui(() => criteria.Text), c => c >= '\u4e00' && c <= '\u9fff');
            }
            finally
            {
                App.Ui(() => App.Menu("menuLanguageEn").PerformClick());
                App.Ui(() => App.Find<Button>(ac, "btnCancel").PerformClick());
                App.Ui(() => trial.Dispose());
            }
        }
    }
}
