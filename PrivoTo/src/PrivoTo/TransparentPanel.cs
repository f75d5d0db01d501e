/*
 * Panel that paints no background, so whatever lies beneath it stays visible.
 */
using System.Windows.Forms;
using System.Drawing;


namespace PrivoTo
{
    public class TransparentPanel : Panel
    {
        public TransparentPanel()
        {
            this.SetStyle(ControlStyles.Opaque, true);
            this.BackColor = Color.Transparent;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x20 is the Win32 WS_EX_TRANSPARENT extended style, letting windows underneath
                // paint first.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

        /// <summary>
        /// Drawing nothing here keeps the content beneath visible.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }


    }
}
