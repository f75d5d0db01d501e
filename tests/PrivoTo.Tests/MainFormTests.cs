/*
 * Drives the shared main window. It must connect and raise PressureChanged within five seconds. A
 * switch to kPa must set the unit index to 1 and move the systolic spinner's limits to the kPa
 * entries of ParametersDefault. The auto sequence menu must refuse to open while an item's test
 * runs. Each test puts the unit back, removes its handler or stops its test in a finally block, so
 * the window is left as later tests expect.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Xunit;

namespace PrivoTo.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void StartsConnectsAndSamplesPressure()
        {
            Assert.True(App.WaitFor(() => App.Form.Connected));
            var sample = new ManualResetEventSlim();
            // Kept in a variable so the same delegate can be removed in the finally block.
            System.EventHandler<PressureEventArgs> handler = (s, e) => sample.Set();
            App.Form.PressureChanged += handler;
            try
            {
                Assert.True(sample.Wait(5000));
            }
            finally
            {
                App.Form.PressureChanged -= handler;
            }
        }

        [Fact]
        public void UnitSwitchReachesTheItems()
        {
            var bp = App.Item<BPTestControl>();
            var systolic = App.Find<SelectableNumericUpDown>(bp, "numSystolic");
            try
            {
                App.Ui(() => App.Menu("menuUnitKPa").PerformClick());
                // Index 1 selects the kPa column of the ParametersDefault arrays; index 0 is mmHg,
                // as the check after the finally block shows.
                Assert.Equal(1, App.Form.CurrentPressureUnit);
                Assert.Equal((decimal)ParametersDefault.SystolicMax[1], App.Ui(() => systolic.Maximum));
                Assert.Equal((decimal)ParametersDefault.SystolicMin[1], App.Ui(() => systolic.Minimum));
            }
            finally
            {
                App.Ui(() => App.Menu("menuUnitMmHg").PerformClick());
            }
            Assert.Equal((decimal)ParametersDefault.SystolicMax[0], App.Ui(() => systolic.Maximum));
        }

        [Fact]
        public void AutoSequenceMenuRefusesWhileAnItemTestRuns()
        {
            var item = App.Open<StaticPressureControl>("menuStaticPressure");
            var sequence = App.Ui(() => App.Descendants(App.Form).OfType<AutoSequenceControl>().First());
            // A 30 s duration keeps the test running through every assertion below.
            App.Ui(() => App.Find<NumericUpDown>(item, "numDuration").Value = 30);
            App.Ui(() => App.Find<Button>(item, "btnStart").PerformClick());
            try
            {
                Assert.True(App.Ui(() => item.IsTesting()));
                // Queued with BeginInvoke rather than App.Ui: the refusal opens a modal message
                // box, and CloseMessage finds and closes it from this thread.
                App.Form.BeginInvoke(new MethodInvoker(() => App.Menu("menuAutoSequence").PerformClick()));
                Assert.Equal("A test is running.", WorkflowTests.CloseMessage());
                Assert.False(App.Ui(() => sequence.Visible));
                Assert.True(App.Ui(() => item.IsTesting()));
            }
            finally
            {
                App.Ui(() => item.StopTest());
            }
        }
    }
}
