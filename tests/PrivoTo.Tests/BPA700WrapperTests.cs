/*
 * Checks how the BPA700 wrappers handle their arguments. RunBPCommonTest refuses a Linear header,
 * RunBPEnvelopeCustomized refuses a header that is not Linear, and RunStaticPressureEx refuses
 * pressure and flag arrays of unequal length. A Default header is accepted and runs until its
 * callback reports Finish.
 */
using System;
using System.Threading;
using PelbeNor;
using Xunit;

namespace PrivoTo.Tests
{
    // The argument rules of the BPA700 wrappers that answer before the device library is reached.
    public class BPA700WrapperTests
    {
        /// <summary>
        /// A callback that drops every report, for the calls expected to return false.
        /// </summary>
        static readonly BPTestCallback ignore = (s, p, i, d, t) => { };

        [Fact]
        public void RunBPCommonTestRefusesLinearHeader()
        {
            Assert.False(BPA700.RunBPCommonTest(new BPCommon { MethodType = BPMethodType.Linear }, ignore));
        }

        [Fact]
        public void RunBPEnvelopeCustomizedRefusesNonLinearHeader()
        {
            var envelope = new BPEnvelopeCustomized { Header = new BPCommon { MethodType = BPMethodType.Default } };
            Assert.False(BPA700.RunBPEnvelopeCustomized(envelope, ignore));
        }

        [Fact]
        public void RunBPCommonTestPassesStandardHeaderToDevice()
        {
            var finished = new ManualResetEventSlim();
            BPTestCallback cb = (s, p, i, d, t) => { if (s == BPAStatus.Finish) finished.Set(); };
            var common = new BPCommon { MethodType = BPMethodType.Default, Systolic = 120, Diastolic = 80, HeartRate = 80, PulseVolume = 1.1 };
            try
            {
                Assert.True(BPA700.RunBPCommonTest(common, cb));
                Assert.True(finished.Wait(30000));
            }
            finally
            {
                // StopTest runs even when an assertion fails, so a run left going does not carry
                // into later tests.
                BPA700.StopTest();
            }
            // Keeps cb reachable past StopTest, so a collection during the run cannot reclaim the
            // delegate the device reports through.
            GC.KeepAlive(cb);
        }

        [Fact]
        public void RunStaticPressureExRefusesArraysOfDifferentLengths()
        {
            double[] pressure = { 50, 100 };
            byte[] flags = { 1 };
            Assert.False(BPA700.RunStaticPressureEx(ref pressure, ref flags, 1, (s, w, i) => { }));
        }
    }
}
