/*
 * Holds one set of pressure readings as settable properties: a unit label plus decimal pressures,
 * setting points, envelope values and rates, with no checks or logic of its own.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Security.Policy;



namespace PrivoTo
{
    public class MyObject
    {
        /// <summary>
        /// Unit label for the decimal values below. It stays null until set, and no value is
        /// converted between units.
        /// </summary>
        public string PressureUnit { get; set; }
        public decimal SettingPoint2 { get; set; }
        public decimal StartPressure { get; set; }
        public decimal Systolic { get; set; }
        public decimal MeanArterialPressure2 { get; set; }
        public decimal MeanArterialPressure1 { get; set; }
        public decimal Diastolic { get; set; }
        public decimal EndPressure { get; set; }
        public decimal SettingPoint1 { get; set; }
        public decimal EnvelopSystolic { get; set; }
        public decimal EnvelopDiastolic { get; set; }
        public decimal OffsetRate { get; set; }
        public decimal SystolicRate { get; set; }
        public decimal MeanAriterialRate2 { get; set; }
        public decimal MeanAriterialRate1 { get; set; }
        public decimal DiastolicRate { get; set; }
    }


}
