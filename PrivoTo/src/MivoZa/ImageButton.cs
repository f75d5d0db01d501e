using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivoZa
{
    /// <summary>
    /// Borderless button showing one of four images: normal, hover, pressed and disabled. A null
    /// state image falls back to NormalImage. Image always holds the current state's image; with
    /// OwnerDraw the owner paints it and the button is only the hit area, otherwise it is shown as
    /// BackgroundImage.
    /// </summary>
    public class ImageButton : Button
    {
        private Image normalImage;
        private Image hoverImage;
        private Image pressImage;
        private Image disableImage;
        private bool ownerDraw;
        private bool hover;
        private bool pressed;

        public ImageButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.MouseOverBackColor = Color.Transparent;
            FlatAppearance.MouseDownBackColor = Color.Transparent;
            UseVisualStyleBackColor = false;
            Text = "";
        }

        public Image NormalImage
        {
            get { return normalImage; }
            set { normalImage = value; UpdateImage(); }
        }

        public Image HoverImage
        {
            get { return hoverImage; }
            set { hoverImage = value; UpdateImage(); }
        }

        public Image PressImage
        {
            get { return pressImage; }
            set { pressImage = value; UpdateImage(); }
        }

        public Image DisableImage
        {
            get { return disableImage; }
            set { disableImage = value; UpdateImage(); }
        }

        public bool OwnerDraw
        {
            get { return ownerDraw; }
            set { ownerDraw = value; UpdateImage(); }
        }

        private void UpdateImage()
        {
            Image image = normalImage;
            if (!Enabled)
                image = disableImage ?? normalImage;
            else if (pressed)
                image = pressImage ?? normalImage;
            else if (hover)
                image = hoverImage ?? normalImage;

            if (ownerDraw)
            {
                BackgroundImage = null;
                if (Image != image)
                {
                    Image = image;
                    if (Parent != null)
                        Parent.Invalidate(Bounds);
                }
            }
            else if (image != null && BackgroundImage != image)
            {
                BackgroundImage = image;
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (!ownerDraw)
            {
                base.OnPaint(pevent);
                return;
            }

            // The owner draws Image at the button's place; the same image is painted here too so
            // that it shows where the button covers the owner.
            OnPaintBackground(pevent);
            if (Image != null)
                pevent.Graphics.DrawImage(Image, ClientRectangle);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            UpdateImage();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            pressed = false;
            UpdateImage();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            if (mevent.Button == MouseButtons.Left)
            {
                pressed = true;
                UpdateImage();
            }
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            pressed = false;
            UpdateImage();
            base.OnMouseUp(mevent);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (!Enabled)
                hover = pressed = false;
            UpdateImage();
            base.OnEnabledChanged(e);
        }
    }
}
