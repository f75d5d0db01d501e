/*
 * Draws a pill-shaped button with a white upper half, a faint gray gradient lower half and a
 * one-pixel border. The text is centred, and the whole face shifts down one pixel while the mouse
 * is held. Mouse handlers only flip the hover and pressed flags and invalidate; all drawing
 * happens in OnPaintBackground, and OnPaint is left empty. Setting a colour or the text
 * invalidates the control so it redraws at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace PrivoTo {
    /// <summary>
    /// Custom control representing round button.
    /// </summary>
    public class RoundButton : System.Windows.Forms.UserControl {
        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RoundButton() {
            InitializeComponent();

            this.BorderColor = Color.FromArgb( 170, 170, 170 );
            this.FillColor = Color.FromArgb( 248, 248, 248 );
            this.HoverColor = Color.FromArgb( 0, 120, 215 );
            this.Padding = new Padding( 4, 3, 4, 3 );
        }
        #endregion

        #region Properties
        /// <summary>
        /// Fill color property
        /// </summary>
        public Color FillColor {
            get { return this.crFill; }
            set { this.crFill = value; this.Invalidate(); }
        }

        /// <summary>
        /// Border color property
        /// </summary>
        public Color BorderColor {
            get { return this.crBorder; }
            set { this.crBorder = value; this.Invalidate(); }
        }

        /// <summary>
        /// Hover color property
        /// </summary>
        public Color HoverColor {
            get { return this.crHover; }
            set { this.crHover = value; this.Invalidate(); }
        }

        /// <summary>
        /// Keeps Text in its own field, shown and serialised by the designer, so each change
        /// repaints the face.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Always )]
        [Browsable( true )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        [Bindable( true )]
        public override string Text {
            get { return this.text; }
            set { this.text = value; this.Invalidate(); }
        }

        /// <summary>
        /// Set on MouseHover, which fires only after the pointer rests, so the hover colour appears
        /// with a short delay and not on entry.
        /// </summary>
        private bool IsHover { get; set; }
        private bool IsPressed { get; set; }
        #endregion


        #region Event handlers

        /// <summary>
        /// Empty so nothing is drawn over the face painted in OnPaintBackground.
        /// </summary>
        protected override void OnPaint( PaintEventArgs pe ) {
        }

        protected override void OnPaintBackground( PaintEventArgs pe ) {
            base.OnPaintBackground( pe );

            int h = ClientRectangle.Height - Padding.Vertical;
            // With the default 29-pixel height and vertical padding of 6, h is 23 and this width
            // is 23 × 0.62 ≈ 14.26; it is the width of each end ellipse.
            float radius = h * 0.31f * 2;

            RectangleF left = new RectangleF( Padding.Left, Padding.Top, radius, h );
            if ( IsPressed ) {
                left.Offset( new PointF( 0, 1 ) );
            }

            RectangleF right = new RectangleF( ClientRectangle.Width - radius - Padding.Right, Padding.Top, radius, h );
            if ( IsPressed ) {
                right.Offset( new PointF( 0, 1 ) );
            }

            Brush white = new SolidBrush( Color.FromArgb( 0xff, 255, 255, 255 ) );
            Brush gray = new LinearGradientBrush( new Point( 0, 0 ), new Point( 0, ClientRectangle.Height ), Color.FromArgb( 0xff, 248, 249, 249 ), Color.FromArgb( 0xff, 242, 243, 243 ) );

            Pen border = new Pen( IsHover ? this.HoverColor : this.BorderColor, 1 );
            // Spans from the centre of the left ellipse to the centre of the right one. At the
            // default width of 87, that runs from 11.13 to 75.87, which is 68.74 + 7.13.
            RectangleF middle = new RectangleF( radius / 2 + this.Padding.Left, this.Padding.Top, ClientRectangle.Width - ( radius + this.Padding.Horizontal ), h );
            if ( IsPressed ) {
                middle.Offset( new PointF( 0, 1 ) );
            }

            // The upper half starts one pixel higher and is one pixel taller, so the two halves
            // overlap rather than leave a seam.
            RectangleF middle1 = new RectangleF( middle.Left, middle.Top - 1, middle.Width, middle.Height / 2 + 1 );
            RectangleF middle2 = new RectangleF( middle.Left, middle.Top + middle.Height / 2, middle.Width, middle.Height / 2 );


            pe.Graphics.FillRectangle( white, middle1 );
            pe.Graphics.FillRectangle( gray, middle2 );

            // Each end is filled as two quarter pies, gray below and white above, to continue the
            // two halves of the middle band around the curve.
            pe.Graphics.FillPie( gray, left.Left, left.Top, left.Width, left.Height, 90, 90 );
            pe.Graphics.FillPie( white, left.Left, left.Top, left.Width, left.Height, 180, 90 );
            pe.Graphics.FillPie( gray, right.Left, right.Top, right.Width, right.Height, 90, -90 );
            pe.Graphics.FillPie( white, right.Left, right.Top, right.Width, right.Height, 0, -90 );

            pe.Graphics.DrawLine( border, new PointF( middle1.Left, middle1.Top ), new PointF( middle1.Right, middle1.Top ) );
            pe.Graphics.DrawLine( border, new PointF( middle2.Left, middle2.Bottom ), new PointF( middle2.Right, middle2.Bottom ) );

            // Quality settings are applied after the fills and straight lines, so only the end
            // arcs and the text are antialiased.
            pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            pe.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            pe.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The left arc runs from 90 to 270 degrees and the right arc runs back from 90 to -90,
            // closing the outline at each end.
            pe.Graphics.DrawArc( border, left, 90, 180 );
            pe.Graphics.DrawArc( border, right, 90, -180 );

            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Center;
            Rectangle rect = ClientRectangle;
            if ( IsPressed ) {
                rect.Offset( new Point( 0, 1 ) );
            }

            // A disabled button ignores the hover and fore colours and draws its text in silver.
            if ( Enabled ) {
                Color clr = IsHover ? this.HoverColor : ForeColor;
                pe.Graphics.DrawString( Text, this.Font, new SolidBrush( clr ), rect, fmt );
            } else {
                pe.Graphics.DrawString( Text, this.Font, new SolidBrush( Color.Silver ), rect, fmt );
            }
        }

        private void onMouseDown( object sender, MouseEventArgs e ) {
            IsPressed = true;
            Invalidate();
        }

        private void onMouseUp( object sender, MouseEventArgs e ) {
            IsPressed = false;
            Invalidate();
        }

        private void onMouseHover( object sender, EventArgs e ) {
            IsHover = true;
            Invalidate();
        }

        private void onMouseLeave( object sender, EventArgs e ) {
            IsHover = false;
            Invalidate();
        }
        #endregion

        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region "Private"

        private void InitializeComponent() {
            this.SuspendLayout();
            //
            //RoundButton
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "RoundButton";
            this.Size = new System.Drawing.Size( 87, 29 );

            this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.onMouseDown );
            this.MouseLeave += new System.EventHandler( this.onMouseLeave );
            this.MouseHover += new System.EventHandler( this.onMouseHover );
            this.MouseUp += new System.Windows.Forms.MouseEventHandler( this.onMouseUp );

            this.ResumeLayout( false );

        }

        private String text;

        private Color crBorder;
        private Color crFill;
        private Color crHover;

        private IContainer components;

        #endregion
    }
}
