/*
 * Plain mutable container of pressure readings, heart rate, a note, a file path, sample rate, an
 * index range and a mode flag, with no validation.
 */
using System;

namespace PrivoTo
{
    public class RawDataParameters
    {
        public double Systolic { get; set; }
        public double Diastolic { get; set; }
        public int HeartRate { get; set; }
        public int AirReservoir { get; set; }
        public int Type { get; set; }
        public string Note { get; set; }
        public string FileFullPath { get; set; }
        public float PulseVolume { get; set; }
        public double SampleRate { get; set; }
        /// <summary>
        /// Both indexes are doubles, so they can hold fractional positions.
        /// </summary>
        public double StartIndex { get; set; }
        public double EndIndex { get; set; }
        public bool AutoMode { get; set; }
    }
}
