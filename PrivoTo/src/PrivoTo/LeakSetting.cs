/*
 * Plain data record for one leak test step: ports, calibration rate, pressure, duration.
 */
using System;

namespace PrivoTo
{
    public class LeakSetting
    {
        public int Index;
        public bool Port1;
        public bool Port2;
        public double CalibrationRate;
        public double Pressure;
        public int Time;
    }
}
