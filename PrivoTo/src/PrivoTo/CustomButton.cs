/*
 * Draws a button with a record dot and the label REC, and can make the dot blink. Start and Stop
 * run a 500 ms timer whose ticks count up flashingTimes and repaint the button. OnPaint draws the
 * dot only while that count is even, so it toggles on each tick, and both Start and Stop reset the
 * count to zero, the visible state.
 */
using System;
using System.Windows.Forms;

using Multimedia;
using System.Drawing;

namespace PrivoTo
{
    public class CustomButton : Button
    {
        private Multimedia.Timer timer;
        private int flashingTimes = 0;
        private Image dotImage = Properties.Resources.Icon_REC13x13px_On;

        public CustomButton()
        {
            timer = new Multimedia.Timer();
            timer.Period = 500;
            // Ticks are raised through this control, so onTimer's Invalidate call happens on the
            // control's own thread.
            timer.SynchronizingObject = this;
            timer.Tick += onTimer;
        }

        public void Start()
        {
            this.flashingTimes = 0;
            timer.Start();
        }

        public void Stop()
        {
            this.flashingTimes = 0;
            timer.Stop();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int ImageWidth = 12;
            int ImageHeight = 12;
            // Centres the dot vertically, e.g. a 30 px tall button gives (30 - 12) / 2 = 9.
            int ImageTop = (this.Height - ImageHeight) / 2;

            if (this.Enabled)
                dotImage = Properties.Resources.Icon_REC13x13px_On;
            else
                dotImage = Properties.Resources.Icon_REC13x13px;

            if (flashingTimes % 2 == 0)
            {
                e.Graphics.DrawImage(dotImage, ImageWidth, ImageTop, ImageWidth, ImageHeight);
            }

            // Measure string
            using (Font f = new Font("Segoe UI", 9))
            {
                SizeF size = e.Graphics.MeasureString("REC", f);

                // Starts the text at 12 + 12 + 4 = 28, leaving a 4 px gap after the dot, which
                // spans x = 12 to 24.
                float textLeft = ImageWidth + ImageHeight + 4;
                float textTop = (this.Height - size.Height) / 2;

                // Draw string to screen.
                e.Graphics.DrawString("REC", f, Brushes.Black, textLeft, textTop);
            }
        }

        private void onTimer(object sender, EventArgs e)
        {
            this.flashingTimes++;
            this.Invalidate();
        }
    }
}
