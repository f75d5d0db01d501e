using System;
using System.Windows.Forms;

namespace PrivoTo
{
    /// <summary>
    /// A NumericUpDown that selects its whole text on focus and on the first click, so a typed
    /// value replaces the old one.
    /// </summary>
    public class SelectableNumericUpDown : NumericUpDown
    {
        private bool selectOnMouseUp;

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Select(0, Text.Length);
            selectOnMouseUp = true;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            selectOnMouseUp = false;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The click that gave the focus would otherwise place the caret and drop the selection.
            if (selectOnMouseUp)
            {
                selectOnMouseUp = false;
                Select(0, Text.Length);
            }
        }
    }
}
