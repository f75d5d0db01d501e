/*
 * Defines a combobox entry that pairs display text with systolic and diastolic values, and a plain
 * record for one blood pressure test setting.
 */
using System;
using PelbeNor;

namespace PrivoTo
{
    public class ComboboxItem
    {
        public string Text { get; set; }
        public object Systolic { get; set; }
        public object Diastolic { get; set; }

        /// <summary>
        /// The combobox shows Text as the item's label.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
	public class BloodPressureSetting
	{
        public int Index;
        public bool Port1;
        public bool Port2;
        public int method;
        public BPCommon common;
        public BPEnvelopeCustomized envelope;
    }
}
