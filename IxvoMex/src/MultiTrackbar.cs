/*
 * A Windows Forms slider with several thumbs: a Values collection holds ValueItem objects, each
 * with its own value, range, label text and brush. Painting maps every item's value linearly
 * between Min and Max onto a vertical or horizontal track. A mouse press turns the pointer
 * position back into a value and picks the nearest enabled thumb, and left-button movement writes
 * to that thumb's Value. The item then clamps and rounds the value and calls back into Values,
 * which raises ValueChanged and repaints. The control's Min and Max are pushed down to every item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxvoMex
{
  /// <summary>
  /// Control is a slider with several thumbs that the user moves with the mouse, with some options to style and customize the control.
  /// </summary>
  public class MultiTrackbar : UserControl
  {
    /// <summary>
    /// Pixel inset of the track from each end. DoPaintVertical recomputes it from the label height,
    /// and both mouse handlers use it to turn pointer coordinates into values.
    /// </summary>
    private int margin = 10;
    /// <summary>
    /// Index of the thumb being dragged, or -1 when no thumb is selected.
    /// </summary>
    private int movingPin;
    private double max = 100;
    private double min;

    /// <summary>
    /// Digits used to round Min, Max and dragged values and, in vertical mode, to format the end
    /// labels.
    /// </summary>
    private int decimalPoint;
    private Values values;

    /// <summary>
    /// User control
    /// </summary>
    public MultiTrackbar()
    {
      InitializeComponent();
      // Wires up the paint and mouse handlers and creates the thumb collection, which starts with
      // no items until ThumbValues.Length is set.
      InitControls(1);
    }

    /// <summary>
    /// Number of digits displayed after the decimal place when in Decimal mode. 
    /// </summary>
    public int DecimalPoint
    {
      get
      {
        return decimalPoint;
      }
      set
      {
        decimalPoint = value;
        // Items that already exist keep the digit count they were created with; only new items and
        // later Min/Max assignments use this value.
        Invalidate();
      }
    }
    /// <summary>
    /// Value items array.
    /// </summary>
    public Values ThumbValues
    {
      get
      {
        return values;
      }
    }
    /// <summary>
    /// Minimum value for the control. 
    /// </summary>
    public double Min
    {
      get
      {
        return min;
      }
      set
      {
        // Rounds with the current DecimalPoint, so set DecimalPoint first; with DecimalPoint 0,
        // assigning 2.6 stores 3.
        min = Math.Round(value, decimalPoint);
        if (values == null) return;

        // Each item's Min setter pulls that item's value up if it is now below the range, which
        // raises ValueChanged through the item callback.
        for (int i = 0; i < values.Length; i++)
        {
          values[i].Min = min;
        }
        Invalidate();
      }
    }
    /// <summary>
    /// Maximum value for the control. 
    /// </summary>
    public double Max
    {
      get
      {
        return max;
      }
      set
      {
        max = Math.Round(value, decimalPoint);
        if (values == null)
        {
          Invalidate();
          return;
        }

        // Each item's Max setter pulls that item's value down if it is now above the range,
        // raising ValueChanged as well.
        for (int i = 0; i < values.Length; i++)
        {
          values[i].Max = max;
        }
        Invalidate();
      }
    }

    /// <summary>
    /// Orientation on trackbar slider
    /// </summary>
    public bool Vertical { get; set; }

    ///<summary>
    /// Appended to the minimum and maximum values
    ///</summary>
    public string Unit { get; set; }

    /// <summary>
    /// Max is marked on the left when in horizontal mode
    /// </summary>
    public bool LeftMax { get; set; }

    /// <summary>
    /// Raised when the value of any thumb is changed.
    /// </summary>
    public event EventHandler ValueChanged;

    /// <summary>
    /// Initialize controls.
    /// </summary>
    /// <param name="count">Value items count</param>
    private void InitControls(int count)
    {
      // Double buffering keeps the repeated repaints during a drag from flickering.
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

      this.Paint += new PaintEventHandler(SelectionRangeSlider_Paint);
      this.MouseDown += new MouseEventHandler(SelectionRangeSlider_MouseDown);
      this.MouseMove += new MouseEventHandler(SelectionRangeSlider_MouseMove);

      values = new Values(this);
    }

    /// <summary>
    /// Drawing on vertical mode
    /// </summary>
    private void DoPaintVertical(object sender, PaintEventArgs e)
    {
      // A fixed-point format string; DecimalPoint 2 shows Max 100 as "100.00".
      string format = string.Format("F{0}", DecimalPoint);
      string maxstr = Max.ToString(format) + Unit;
      string minstr = Min.ToString(format) + Unit;

      SizeF maxsize = e.Graphics.MeasureString(maxstr, Font);
      SizeF minsize = e.Graphics.MeasureString(minstr, Font);
      Brush brush = new SolidBrush(Color.FromArgb(0, 58, 103));

      // The track starts one pixel below the taller end label; a label height of 12 gives a margin
      // of 13, which the mouse handlers also use afterwards.
      margin = (int)Math.Max(maxsize.Height, minsize.Height) + 1;

      e.Graphics.DrawString(maxstr, Font, brush, (ClientRectangle.Width - maxsize.Width) / 2.0f, 0);
      e.Graphics.DrawString(minstr, Font, brush, (ClientRectangle.Width - minsize.Width) / 2.0f, ClientRectangle.Bottom - margin);

      // Gray outer track between the two labels, 4 pixels wide and centred horizontally.
      RectangleF rc = new RectangleF((ClientRectangle.Width - 4) / 2.0f, margin, 4, ClientRectangle.Height - maxsize.Height - minsize.Height);
      e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(214, 214, 214)), rc);
      // White inner line inset by one pixel; this rectangle is reused below as the range that
      // thumbs are mapped onto.
      rc = new RectangleF((ClientRectangle.Width - 4) / 2.0f + 1, margin + 1, 2, ClientRectangle.Height - (margin * 2) - 2);
      e.Graphics.FillRectangle(Brushes.White, rc);

      float x = (ClientRectangle.Width - 4) / 2.0f - 3;
      for (int i = 0; i < values.Length; i++)
      {
        // Max maps to the top and Min to the bottom: with Min 0, Max 100, value 25, rc.Top 14 and
        // height 100, top is 14 + 0.75 × 100 = 89.
        int top = (int)(rc.Top + ((1 - ((values[i].Value - Min) / (Max - Min))) * rc.Height));
        PointF[] points = null;
        // PositiveSide puts the triangle's tip at x with its body to the right, and its label
        // right of the body; otherwise both are mirrored to the left.
        if (values[i].PositiveSide)
        {
          points = new PointF[] { new PointF(x + 0, top), new PointF(x + 10, top - 5), new PointF(x + 10, top + 5) };
        }
        else
        {
          points = new PointF[] { new PointF(x + 10, top), new PointF(x + 0, top - 5), new PointF(x + 0, top + 5) };
        }
        // Thumbs are drawn gray when either the whole control or that item is disabled.
        Brush leftBrush = Enabled && values[i].Enabled ? values[i].ItemBrush : new SolidBrush(Color.FromArgb(160, 160, 160));
        e.Graphics.FillPolygon(leftBrush, points, FillMode.Winding);
        SizeF textSize = e.Graphics.MeasureString(values[i].Text, Font);
        if (values[i].PositiveSide)
        {
          e.Graphics.DrawString(values[i].Text, Font, leftBrush, x + 10, top - textSize.Height / 2.0f);
        }
        else
        {
          e.Graphics.DrawString(values[i].Text, Font, leftBrush, x - textSize.Width, top - textSize.Height / 2.0f);
        }
      }
    }

    /// <summary>
    /// Drawing on horizontal mode
    /// </summary>
    private void DoPaintHorizontal(object sender, PaintEventArgs e)
    {
      int top = 0;
      // Horizontal labels use the default ToString rather than the DecimalPoint format used in
      // vertical mode.
      string maxstr = Max.ToString() + Unit;
      string minstr = Min.ToString() + Unit;

      Brush brush = new SolidBrush(Color.FromArgb(0, 58, 103));
      SizeF maxsize = e.Graphics.MeasureString(maxstr, Font);
      SizeF minsize = e.Graphics.MeasureString(minstr, Font);
      // The track and thumbs are placed below the taller of the two end labels.
      top = (int)Math.Max(maxsize.Height, minsize.Height);

      // LeftMax swaps which end shows the max label and which shows the min label, matching the
      // value mapping below.
      if (!LeftMax)
      {
        e.Graphics.DrawString(maxstr, Font, brush, ClientRectangle.Right - maxsize.Width, 0);
        e.Graphics.DrawString(minstr, Font, brush, 0, 0);
      }
      else
      {
        e.Graphics.DrawString(minstr, Font, brush, ClientRectangle.Right - minsize.Width, 0);
        e.Graphics.DrawString(maxstr, Font, brush, 0, 0);
      }
      // Horizontal layout uses the margin field as it stands, which is 10 unless a vertical paint
      // has changed it.
      Rectangle rc = new Rectangle(ClientRectangle.Left + margin, top + 3, ClientRectangle.Width - (margin * 2), 4);
      e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(214, 214, 214)), rc);
      rc = new Rectangle(ClientRectangle.Left + margin + 1, top + 4, ClientRectangle.Width - (margin * 2), 2);
      e.Graphics.FillRectangle(Brushes.White, rc);

      for (int i = 0; i < values.Length; i++)
      {
        int topPos;
        if (LeftMax)
        {
          // Max sits at the left edge: on a 181-pixel inner track starting at 11, with range
          // 0–100, value 25 gives 181 × 75 / 100 = 135 (truncated), plus 11, which is 146.
          topPos = (int)(rc.Width * (Max - values[i].Value) / (Max - Min)) + rc.Left;
        }
        else
        {
          // Min sits at the left edge: the same value 25 gives 181 × 25 / 100 = 45 (truncated),
          // plus 11, which is 56.
          topPos = (int)(rc.Width * (values[i].Value - Min) / (Max - Min)) + rc.Left;
        }
        // Triangle with its tip pointing up at the label baseline and a base 10 pixels below.
        Point[] points = new Point[] { new Point(topPos, top), new Point(topPos - 5, top + 10), new Point(topPos + 5, top + 10) };
        Brush leftBrush = Enabled && values[i].Enabled ? values[i].ItemBrush : new SolidBrush(Color.FromArgb(160, 160, 160));
        e.Graphics.FillPolygon(leftBrush, points, FillMode.Winding);
        SizeF textSize = e.Graphics.MeasureString(values[i].Text, Font);
        // The label is centred under the tip but shifted left so it never runs past the right
        // edge; it is not limited at the left edge.
        int xText = (int)Math.Min(topPos - textSize.Width / 2.0f, ClientRectangle.Right - textSize.Width);
        e.Graphics.DrawString(values[i].Text, Font, leftBrush, xText, top + 10);
      }
    }

    /// <summary>
    /// Draw sequence begin
    /// </summary>
    private void SelectionRangeSlider_Paint(object sender, PaintEventArgs e)
    {
      if (Vertical)
      {
        DoPaintVertical(sender, e);
        return;
      }
      DoPaintHorizontal(sender, e);
    }

    /// <summary>
    /// Pull out thumb begin
    /// </summary>
    private void SelectionRangeSlider_MouseDown(object sender, MouseEventArgs e)
    {
      // No thumb is selected when every thumb is disabled.
      movingPin = -1;
      double pos;
      // Inverse of the paint mapping, based on Width/Height and margin. Horizontally with width
      // 201, margin 10 and range 0–100, X = 56 gives (46 × 100) / 181 ≈ 25.4.
      if (Vertical)
      {
        pos = Max - (e.Y - margin) / (double)(Height - (margin * 2)) * (Max - Min);
      }
      else if (LeftMax)
      {
        pos = Max - (e.X - margin) * (Max - Min) / (Width - (margin * 2));
      }
      else
      {
        pos = (e.X - margin) * (Max - Min) / (Width - (margin * 2)) + Min;
      }

      // The nearest enabled thumb is picked.
      double minDis = double.MaxValue;
      for (int i = 0; i < values.Length; i++)
      {
        // Only enabled thumbs compete, and because the test is strict, the lowest index wins on a
        // tie.
        double dis = Math.Abs(values[i].Value - pos);
        if (values[i].Enabled && dis < minDis)
        {
          minDis = dis;
          movingPin = i;
        }
      }
      // Handing off to the move handler makes a left click jump the chosen thumb straight to the
      // pointer.
      SelectionRangeSlider_MouseMove(sender, e);
    }

    /// <summary>
    /// Thumb is moving
    /// </summary>
    private void SelectionRangeSlider_MouseMove(object sender, MouseEventArgs e)
    {
      // A drag needs the left button and a thumb picked by the last MouseDown.
      if (e.Button != MouseButtons.Left || movingPin < 0) return;

      double pos;
      if (Vertical)
      {
        pos = Max - (e.Y - margin) / (double)(Height - (margin * 2)) * (Max - Min);
      }
      else if (LeftMax)
      {
        pos = Max - (e.X - margin) * (Max - Min) / (Width - (margin * 2));
      }
      else
      {
        pos = (e.X - margin) * (Max - Min) / (Width - (margin * 2)) + Min;
      }

      // The value is rounded to DecimalPoint and then clamped to the range; the item setter rounds
      // again and raises its callback only if the stored value changes.
      double cur = Math.Round(pos, DecimalPoint);
      cur = Math.Max(Min, Math.Min(Max, cur));

      values[movingPin].Value = cur;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region 组件设计器生成的代码

    ///  <summary> 
    ///  Designer variables
    ///  </summary>
    private IContainer components = null;

    ///  <summary> 
    ///  Initialization of methods. Do not modify with a chunk of code editor
    ///  </summary> 
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // MultiTrackbar
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "MultiTrackbar";
      this.Size = new System.Drawing.Size(201, 32);
      this.ResumeLayout(false);
    }
    #endregion
    #region trackbar items
    /// <summary>
    /// Value item for thumbs.
    /// </summary>
    public class ValueItem
    {
      /// <summary>
      /// Value item changed Delegate
      /// </summary>
      public delegate void ValueItemChanged(object sender);
      private double max;
      private double min;
      private double value;
      private int decimalPoint;
      private bool leftMax;

      /// <summary>
      /// Value item changed. 
      /// </summary>
      public ValueItemChanged ItemChanged;
      /// <summary>
      /// Value text
      /// </summary>
      public string text = "";
      /// <summary>
      /// Each item gets its own default thumb brush until ItemBrush is assigned.
      /// </summary>
      private Brush brush = new SolidBrush(Color.FromArgb(75,172,198));

      /// <summary>
      /// Value item
      /// </summary>
      public ValueItem(double maxValue, double minValue, int points)
      {
        // A new item starts at the bottom of its range.
        value = minValue;
        max = maxValue;
        min = minValue;
        decimalPoint = points;
        PositiveSide = true;
        Enabled = true;
      }
      /// <summary>
      /// Value of thumb
      /// </summary>
      public double Value
      {
        get
        {
          return value;
        }
        set
        {
          double tmp;
          // Out-of-range values are clamped without rounding, while in-range values keep one more
          // digit than decimalPoint; with decimalPoint 1, 3.456 becomes 3.46.
          if (value > max)
            tmp = max;
          else if (value < min)
            tmp = min;
          else
            tmp = Math.Round(value, decimalPoint + 1);
          // Assigning the current value returns early, so no callback or repaint happens.
          var change = this.value != tmp;
          if (!change) return;

          this.value = tmp;
          if (change && ItemChanged != null)
          {
            ItemChanged(this);
          }
        }
      }
      /// <summary>
      /// Maximum value of thumb
      /// </summary>
      public double Max
      {
        get
        {
          return max;
        }
        set
        {
          // Rounds the new bound and, if needed, moves the value down through the Value setter so
          // the change callback runs.
          max = Math.Round(value, decimalPoint);
          if (this.value > max)
          {
            Value = max;
          }
        }
      }
      /// <summary>
      /// Minimum value of thumb
      /// </summary>
      public double Min
      {
        get
        {
          return min;
        }
        set
        {
          // Rounds the new bound and, if needed, moves the value up through the Value setter so
          // the change callback runs.
          min = Math.Round(value, decimalPoint);
          if (this.value < min)
          {
            Value = min;
          }
        }
      }
      /// <summary>
      /// Maximum value displayed on the left when mode is horizontal.
      /// </summary>
      public bool LeftMax { get { return leftMax; } set { leftMax = value; } }
      /// <summary>
      /// Text of thumb
      /// </summary>
      public string Text
      {
        get
        {
          return text;
        }
        set
        {
          text = value;
        }
      }
      /// <summary>
      /// Thumb brush style
      /// </summary>
      public Brush ItemBrush
      {
        get
        {
          return brush;
        }
        set
        {
          brush = value;
        }
      }
      /// <summary>
      /// Thumb pointer to the left or right.
      /// </summary>
      public bool PositiveSide { get; set; }
      /// <summary>
      /// Thumb enabled or disabled.
      /// </summary>
      public bool Enabled { get; set; }
    }
    /// <summary>
    /// Value item class.
    /// </summary>
    public class Values
    {
      /// <summary>
      /// Back-reference used for range defaults when creating items and for raising the control's
      /// event.
      /// </summary>
      private readonly MultiTrackbar trackbar;
      private ValueItem[] items;
      internal Values(MultiTrackbar track, int count = 0)
      {
        trackbar = track;
        ReAllocateItems(count);
      }
      /// <summary>
      /// Thumb numbers
      /// </summary>
      public int Length
      {
        get
        {
          if (items == null) return 0;

          return items.Length;
        }
        // Setting Length rebuilds every item, discarding earlier values, texts, brushes and flags,
        // so set it before configuring items.
        set 
        {
          ReAllocateItems(value);
        }
      }
      /// <summary>
      /// Thumb item values. 
      /// </summary>
      public ValueItem this[int index]
      {
        get
        {
          // An index at or past Length returns a new item that is neither stored nor hooked up, so
          // changes to it have no effect on the control.
          if (items == null || items.Length <= index) return new ValueItem(trackbar.max, trackbar.min, trackbar.decimalPoint);
          return items[index];
        }
      }
      private void ReAllocateItems(int count)
      {
        // A count of zero leaves items null, which Length reports as 0.
        if (count == 0)
        {
          items = null;
          return;
        }

        items = new ValueItem[count];
        for (int i = 0; i < count; i++)
        {
          items[i] = new ValueItem(trackbar.max, trackbar.min, trackbar.decimalPoint);
          // This matches the value set by the constructor and runs before the callback is
          // attached, so building items raises no events.
          items[i].Value = trackbar.Min;
          items[i].ItemChanged = ValueItemChanged;
        }
      }

      /// <summary>
      /// Every item change raises ValueChanged with the trackbar as sender and null event args,
      /// then repaints the control.
      /// </summary>
      private void ValueItemChanged(object sender)
      {
        if (trackbar.ValueChanged != null)
        {
          trackbar.ValueChanged(trackbar, null);
        }
        trackbar.Invalidate();
      }
    }
    #endregion
  }
}
