/*
 * Holds pressure configuration as plain public fields with no behaviour: a unit string, four lists
 * grouped by pressure category, and nested entry classes whose integer fields record stage, range
 * and values under three unit names.
 */
using System.Collections.Generic;

namespace PrivoTo
{
    public class Setting
    {
        public string PressureUnit;

        /// <summary>
        /// None of the four lists has an initializer, so each stays null until assigned.
        /// </summary>
        public List<StaticPressureSetting> StaticPressure;

        public List<BloodPressureSetting> BloodPressure;

        public List<LeakSetting> Leak;

        public List<OverpressureSetting> Overpressure;

        public class StaticPressureEntry
        {
            public int id;

            public string PressureName;
        }

        public class BloodPressureEntry
        {
            public int id;

            public string PressureName;
        }

        public class LeakEntry
        {
            public int stage;
            public int range;
            public int time;
            public int hPa;
            public int kPa;
            public int mmHg;
            public int delta;
        }
        /// <summary>
        /// Unlike LeakEntry, this entry has no time or delta field.
        /// </summary>
        public class OverpressureEntry
        {
            public int stage;
            public int range;
            public int hPa;
            public int kPa;
            public int mmHg;
        }
    }
}
