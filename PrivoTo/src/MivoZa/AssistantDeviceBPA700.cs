using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PelbeNor;
using PrivoTo;

namespace MivoZa
{
    /// <summary>
    /// Runs the procedure steps on the BPA700. The op names (AdultMode, StaticPressure,
    /// BloodPressure, Wait) come from the standard documents; any other name only shows its
    /// description.
    /// </summary>
    public class AssistantDeviceBPA700 : IAssistantDevice
    {
        /// <summary>
        /// The viewer's handlers; the device callbacks are forwarded to them.
        /// </summary>
        public BPTestCallback bloodPressureCallback;

        public StaticPressureExCallback StaticPressureCallback { get; set; }

        // Kept in fields so the delegates handed to the library are not collected.
        private BPTestCallback bpCallback;
        private StaticPressureExCallback spCallback;

        /// <summary>
        /// Each Set releases one wait and then clears itself. Start resets finishEvent before each
        /// test.
        /// </summary>
        private AutoResetEvent finishEvent = new AutoResetEvent(false);
        private AutoResetEvent waitEvent = new AutoResetEvent(false);
        private volatile bool stopped;
        private volatile bool waitNext;

        public AssistantDeviceBPA700()
        {
            bpCallback = onBloodPressure;
            spCallback = onStaticPressure;
        }

        public override int Run(int currentWait)
        {
            // Index 0 begins a new run, so a stop from an earlier run no longer ends this one.
            if (currentWait == 0)
                stopped = false;
            if (stopped || ProcedureItems == null || currentWait >= ProcedureItems.Length)
                return -1;

            ProcedureItem item = ProcedureItems[currentWait];
            if (item.Description != null)
                AssistantControl.SetTestDescription(item.Description);

            // Items without values get an empty list. Wait reads an empty list as "wait for Next".
            string[] v = item.Value ?? new string[0];
            // Clears a StopWait or Next left over from an earlier step, so this step does not end
            // at once.
            waitEvent.Reset();
            waitNext = false;
            switch (item.Name)
            {
                case "AdultMode":
                    bool adult = v[0] == "ON";
                    BPA700.SwitchToAdultMode(adult);
                    BPA700.SwitchTo500mlMode(adult);
                    break;
                case "StaticPressure":
                    // Pressures are separated by '/': "300/200/100" gives three steps, each with
                    // check flag 1. The second value is truncated, so "12.7" becomes 12.
                    double[] pressures = Array.ConvertAll(v[0].Split('/'), ToDouble);
                    byte[] checks = new byte[pressures.Length];
                    for (int i = 0; i < checks.Length; i++)
                        checks[i] = 1;
                    if (Start(() => BPA700.RunStaticPressureEx(ref pressures, ref checks, (int)ToDouble(v[1]), spCallback, true)))
                        WaitFor(finishEvent);
                    break;
                case "BloodPressure":
                    BPCommon common = new BPCommon()
                    {
                        MethodType = BPMethodType.Default,
                        Systolic = ToDouble(v[0]),
                        Diastolic = ToDouble(v[1]),
                        HeartRate = (uint)ToDouble(v[2]),
                        PulseVolume = ToDouble(v[3]),
                        EnvelopSystolic = ToDouble(v[4]),
                        EnvelopDiastolic = ToDouble(v[5])
                    };
                    // After a reading the viewer may ask for Next: the simulation pauses until the
                    // operator presses Next, then the same test starts again.
                    if (Start(() => BPA700.RunBPCommonTest(common, bpCallback)))
                    {
                        // WaitFor returns false once stopped. A Next set during the test stops it,
                        // waits for the operator's StopWait and restarts it. Without Next the loop
                        // ends at Finish.
                        while (WaitFor(finishEvent) && waitNext)
                        {
                            waitNext = false;
                            BPA700.StopTest();
                            if (!WaitFor(waitEvent) || !Start(() => BPA700.RunBPCommonTest(common, bpCallback)))
                                break;
                        }
                    }
                    break;
                case "Wait":
                    if (v.Length == 0)
                    {
                        AssistantControl.SetWaitNextStatus();
                        WaitFor(waitEvent);
                        break;
                    }
                    // Counts down one second per tick, so "3" shows 3, 2, 1. Any StopWait or Stop
                    // ends it early, and the display is set to 0 either way.
                    for (int s = (int)ToDouble(v[0]); s > 0 && !stopped; s--)
                    {
                        AssistantControl.SetWaitStatus(s);
                        if (waitEvent.WaitOne(1000))
                            break;
                    }
                    AssistantControl.SetWaitStatus(0);
                    break;
            }

            // -1 ends the run after the last item or after a stop. Otherwise the caller runs the
            // returned index next.
            if (stopped || currentWait + 1 >= ProcedureItems.Length)
                return -1;
            return currentWait + 1;
        }

        public override void Stop()
        {
            // The flag is set before the events so the released waits see it and Run returns -1.
            // Both events are set because Run may be blocked on either one.
            stopped = true;
            BPA700.StopTest();
            finishEvent.Set();
            waitEvent.Set();
        }

        public override void StopWait()
        {
            waitEvent.Set();
        }

        public void SetTestWait(int seconds)
        {
            AssistantControl.SetWaitStatus(seconds);
        }

        public void SetTestWaitNext()
        {
            waitNext = true;
            AssistantControl.SetWaitNextStatus();
        }

        /// <summary>
        /// Ends any test still running, then starts the next one; on failure shows "StartTestFail"
        /// and stops the run, as BPTestControl does.
        /// </summary>
        private bool Start(Func<bool> run)
        {
            // The reset comes after StopTest, so a Finish signalled before this test cannot end
            // the wait for it.
            BPA700.StopTest();
            finishEvent.Reset();
            if (run())
                return true;
            stopped = true;
            Program.ShowMessageBox(null, Utils.GetLangText("StartTestFail"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            ((Control)AssistantControl).BeginInvoke(new MethodInvoker(AssistantControl.StopTesting));
            return false;
        }

        private bool WaitFor(WaitHandle handle)
        {
            // There is no timeout: this returns only when the handle is set by a Finish callback,
            // StopWait or Stop.
            handle.WaitOne();
            return !stopped;
        }

        private static double ToDouble(string text)
        {
            // Uses the invariant culture, so "1.5" parses the same whatever the machine's locale.
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        private void onBloodPressure(BPAStatus state, double peakPressure, double inflatableTime, double deflationTime, double totalTime)
        {
            // A local copy means the handler cannot become null between the check and the call.
            BPTestCallback callback = bloodPressureCallback;
            if (callback != null)
                callback(state, peakPressure, inflatableTime, deflationTime, totalTime);
            // Set after forwarding, so the viewer gets Finish before Run moves on.
            if (state == BPAStatus.Finish)
                finishEvent.Set();
        }

        private void onStaticPressure(BPAStatus status, double waitTime, int index)
        {
            StaticPressureExCallback callback = StaticPressureCallback;
            if (callback != null)
                callback(status, waitTime, index);
            if (status == BPAStatus.Finish)
                finishEvent.Set();
        }
    }
}
