using System;
using System.Windows.Forms;

namespace FormControlEx
{
    public static class ControlEx
    {
        /// <summary>
        /// Gives form the program icon.
        /// </summary>
        public static void UpdateFormIcon(Form form)
        {
            form.Icon = PrivoTo.Properties.Resources.mivoza;
        }

        /// <summary>
        /// Widens the drop-down list of combo to its widest item.
        /// </summary>
        public static void AdjustDropDownWidth(ComboBox combo)
        {
            int width = combo.Width;
            foreach (object item in combo.Items)
            {
                width = Math.Max(width, TextRenderer.MeasureText(combo.GetItemText(item), combo.Font).Width + SystemInformation.VerticalScrollBarWidth);
            }
            combo.DropDownWidth = width;
        }
    }
}
