/*
 * Holds default values and allowed ranges for pressure, heart-rate, pulse-volume, envelope, leak
 * and threshold settings. Most pressure entries are two-element arrays indexed by PressureUnit,
 * with the mmHg value at 0 and the kPa value at 1. The two helpers convert between those units
 * with the single MMHG_TO_KPA factor: SwitchPressureUnit works on a plain double, and
 * SetParameterRange works on a NumericUpDown, whose range and display format it also resets. All
 * members are static and writable, so any change is seen by the whole program.
 */
using System;
using System.Windows.Forms;
namespace PrivoTo
{
    public class ParametersDefault
    {
        /// <summary>
        /// The numeric values match the index used in the two-element pressure arrays below and the
        /// int unit argument of the helpers.
        /// </summary>
        public enum PressureUnit { mmHg = 0, kPa = 1 }
        public static int MAX_SAVE_TO_DEVICE_LENGTH = 5;
        /// <summary>
        /// Multiplying mmHg by this gives kPa and dividing kPa by it gives mmHg; for example, 100
        /// mmHg becomes 13.332237 kPa.
        /// </summary>
        public static double MMHG_TO_KPA = 0.13332237;
        public static double kPaResolution = 10;
        public static int[] PressureGraphYMax = { 400, 60 };
        public static double[] StaticPressureMax = { 400, 53.349999 };
        public static double[] StaticPressureMin = { 20, 2.7 };
        public static double[] SystolicCustomizeMax = { 320, 42.649999 };
        public static double[] SystolicCustomizeMin = { 5, 0.6 };
        public static double[] DiastolicCustomizeMax = { 270, 35.949999 };
        public static double[] DiastolicCustomizeMin = { 0, 0 };
        public static double[] SystolicMax = { 300, 39.949999 };
        public static double[] SystolicMin = { 25, 3.3 };
        public static double[] DiastolicMax = { 250, 33.349999 };
        public static double[] DiastolicMin = { 10, 1.3 };
        public static int HeartRateMax = 300;
        public static int HeartRateMin = 30;
        public static int HeartRatePlayDataMax = 350;
        public static int HeartRatePlayDataMin = 0;
        public static int HeartRateStep = 150;
        public static double PulseVolumeStepMax = 1;
        public static double PulseVolumeMax = 2;
        public static double PulseVolumeMin = 0.1;
        public static double PulseVolumeGap = 0.05;
        public static double[] EnvelopeMax = { 20, 2.649999 };
        public static double[] EnvelopeMin = { -20, -2.6 };
        public static double[] EnvelopePressureMax = { 360, 47.949999 };
        public static double[] EnvelopePressureMin = { 0, 0 };
        public static double[] LeakCalibration = { 100, 13.349999 };
        public static double[] LeakRate = { 999, 133.1849999 };
        public static double[] Threshold1Max = { 400, 53.349999 };
        public static double[] Threshold1Min = { 2, 0.2 };
        public static double[] Threshold2Max = { 400, 53.349999 };
        public static double[] Threshold2Min = { 20, 2.6 };
        public static double[] LeakRateMax = { 100, 13.349999 };
        public static double[] LeakRateMin = { 0, 0 };
        /// <summary>
        /// Holds two mmHg/kPa pairs. Each kPa value is truncated to one decimal: 120 * 0.13332237 =
        /// 15.9987, times 10 is 159.99, the floor is 159, and divided by 10 gives 15.9; likewise 80
        /// gives 10.6.
        /// </summary>
        public static double[] Systolic = { 120, Math.Floor(120 * MMHG_TO_KPA * 10) / 10, 80, Math.Floor(80 * MMHG_TO_KPA * 10) / 10 };
        /// <summary>
        /// Same layout as Systolic; 50 mmHg gives 6.666, times 10 is 66.66, the floor is 66, so 6.6
        /// kPa.
        /// </summary>
        public static double[] Diastolic = { 80, Math.Floor(80 * MMHG_TO_KPA * 10) / 10, 50, Math.Floor(50 * MMHG_TO_KPA * 10) / 10 };
        public static double[] EnvelopSystolic = { 0, Math.Floor(0 * MMHG_TO_KPA * 10) / 10 };
        public static double[] EnvelopDiastolic = { 0, Math.Floor(0 * MMHG_TO_KPA * 10) / 10 };
        /// <summary>
        /// These are float literals widened to double, so the stored values are the nearest floats
        /// to 1.1 and 0.6.
        /// </summary>
        public static double[] PulseVolume = { 1.1f, 0.6f };
        public static uint[] HeartRate = { 80, 120 };
        /// <summary>
        /// 156 mmHg gives 20.798 kPa, which the floor step truncates to 20.7.
        /// </summary>
        public static double[] SettingPoint2 = { 156, Math.Floor(156 * MMHG_TO_KPA * 10) / 10 };
        public static double[] StartPressure = {136, Math.Floor(136 * MMHG_TO_KPA * 10) / 10 };
        public static double[] MeanArterialPressure2 = { 97 , Math.Floor(97 * MMHG_TO_KPA * 10) / 10 };
        public static double[] MeanArterialPressure1 = { 93, Math.Floor(93 * MMHG_TO_KPA * 10) / 10 };
        public static double[] EndPressure = { 71, Math.Floor(71 * MMHG_TO_KPA * 10) / 10 };
        /// <summary>
        /// Computed in float arithmetic and then stored as double; 51 mmHg gives 6.799, times 10
        /// floors to 67, so 6.7.
        /// </summary>
        public static double[] SettingPoint1 = { 51, (float)Math.Floor(51 * MMHG_TO_KPA * 10f) / 10f};
        public static int OffsetRate = 15;
        public static int SystolicRate = 53;
        public static int MeanAriterialRate2 = 97;
        public static int MeanAriterialRate1 = 100;
        public static int DiastolicRate = 45;
        
        /// <summary>
        /// 设置参数范围，把unsetItem转化为unit状态的单位
        /// </summary>
       
        public static void SetParameterRange(NumericUpDown item, int unit, decimal max, decimal min)
        {
                     
            // kPa shows one decimal place and steps by 0.1, because the decimal constructor with
            // scale 1 builds 0.1; mmHg shows whole numbers and steps by 1.
            item.DecimalPlaces = unit == 1 ? 1 : 0;
            item.Increment = unit == 1 ? new decimal(1, 0, 0, false, 1) : 1;
            var unsetValue = 0.0;
            // The control's current value is taken to be in the other unit. Unit 1 multiplies and
            // any other unit divides, so calling twice with the same unit converts twice; for
            // example, 120 mmHg with unit 1 becomes 15.9987.
            if (unit == 1)
            {
                unsetValue = (double)item.Value * MMHG_TO_KPA;
            }
            else
                unsetValue = (double)item.Value / MMHG_TO_KPA;
            
            // The new limits are set first and the converted value is then clamped to them,
            // because assigning a NumericUpDown Value outside Minimum..Maximum throws
            // ArgumentOutOfRangeException.
            item.Maximum = max;
            item.Minimum = min;
            if (unsetValue > (double)max)
                unsetValue = (double)max;
            if (unsetValue < (double)min)
                unsetValue = (double)min;
            item.Value = (decimal)unsetValue;
        }
        /// <summary>
        /// unit 0 代表 mmHg, 1 代表 kPa
        /// </summary>
        public static void SwitchPressureUnit(ref double value, int unit)
        {
            var unsetValue = 0.0;
            // Unit 1 treats the value as mmHg and multiplies. Any other unit divides, so 13.3 with
            // unit 0 becomes about 99.76. The caller must pass a value that is currently in the
            // opposite unit.
            if (unit == 1)
            {
                unsetValue = value * MMHG_TO_KPA;
            }
            else
                unsetValue = value / MMHG_TO_KPA;

            value = unsetValue;
        }
    }
}
