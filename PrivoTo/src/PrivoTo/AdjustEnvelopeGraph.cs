/*
 * Plots an envelope curve of pulse percent against manometer pressure on a reversed pressure axis,
 * with eight draggable markers taken from a BPEnvelopeCustomized and two shift buttons in the
 * bottom corners. UpdateData rebuilds the markers, the curve and the dashed marker lines. The
 * ZedGraph mouse-down, move and up hooks select a marker under the pointer, turn each drag
 * position into clamped, rounded pressure and percent, and raise that marker's event. The control
 * subscribes to each of these events itself, range-checking the pressure before moving the marker.
 * Init must supply the raw-data buffers before UpdateData, and Items stays null until UpdateData
 * runs, which the paint and mouse code checks for.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using PelbeNor;
using ZedGraph;
using MivoZa;
using PrivoTo.Properties;

namespace PrivoTo
{
    public class AdjustEnvelopeGraph : ZedGraphControl
    {
        /// <summary>
        /// The constructor subscribes the control's own handler to each marker event; multicast
        /// delegates run in subscription order, so that handler runs before any outside subscriber.
        /// </summary>
        public event WaveformChangedHandler SettingPoint2ValueChanged;
        public event WaveformChangedHandler PstartValueChanged;
        public event WaveformChangedHandler SystolicValueChanged;
        public event WaveformChangedHandler MAP2ValueChanged;
        public event WaveformChangedHandler MAP1ValueChanged;
        public event WaveformChangedHandler DiastolicValueChanged;
        public event WaveformChangedHandler PendValueChanged;
        public event WaveformChangedHandler SettingPoint1ValueChanged;

        /// <summary>
        /// control event handler
        /// </summary>
        public event EventHandler ShiftLeftMouseUp;
        /// <summary>
        /// The shift events are re-raised from the child buttons with this control as sender and
        /// null event args, so subscribers must not read the args.
        /// </summary>
        public event EventHandler ShiftLeftMouseDown;
        public event EventHandler ShiftLeftMouseLeave;
        public event EventHandler ShiftRightMouseUp;
        public event EventHandler ShiftRightMouseDown;
        public event EventHandler ShiftRightMouseLeave;

        /// <summary>
        /// Diameters in pixels of a marker's circle while it is being dragged and while it is idle;
        /// a dragged marker grows from 8 to 12 pixels.
        /// </summary>
        float cursorActiveWidth = 12;
        float cursorInactiveWidth = 8;
        /// <summary>
        /// Passed to BPA700.GetEnvelopeRawData as the number of points to fill in rawDataX and
        /// rawDataY.
        /// </summary>
        int rawDataLength;
        double[] rawDataX;
        double[] rawDataY;
        /// <summary>
        /// Axis ranges recorded on every mouse move, dragging or not, so onZoomEvent can restore
        /// the range that was shown just before a zoom.
        /// </summary>
        double lastXScaleMax;
        double lastXScaleMin;
        double lastYScaleMax;
        double lastYScaleMin;
        private Font fontLabel = new Font(UtilConfig.FontName, 9);
        private Color colorLabel = Color.Black;
        
        /// <summary>
        /// Real child controls that receive mouse input; their images are also painted onto the
        /// graph surface in OnPaint.
        /// </summary>
        private ImageButton btnLeft = new ImageButton();
        private ImageButton btnRight = new ImageButton();

        public AdjustEnvelopeGraph()
            : base()
        {
            // InitializeComponent hooks the ZedGraph mouse-down, move and up events and the Enter
            // and Leave events.
            InitializeComponent();

            // UpdateData stores each event's delegate in a DragItem. Delegates are immutable, so a
            // handler subscribed after UpdateData ran is not called by drags until the next
            // UpdateData.
            SettingPoint2ValueChanged += new WaveformChangedHandler(onSettingPoint2ValueChanged);
            PstartValueChanged += new WaveformChangedHandler(onPstartValueChanged);
            SystolicValueChanged += new WaveformChangedHandler(onSystolicValueChanged);
            MAP2ValueChanged += new WaveformChangedHandler(onMAP2ValueChanged);
            MAP1ValueChanged += new WaveformChangedHandler(onMAP1ValueChanged);
            DiastolicValueChanged += new WaveformChangedHandler(onDiatolicValueChanged);
            PendValueChanged += new WaveformChangedHandler(onPendValueChanged);
            SettingPoint1ValueChanged += new WaveformChangedHandler(onSettingPoint1ValueChanged);

            // The zoom hook can undo a zoom; the context menu hook adds the data-marker toggle.
            ZoomEvent += onZoomEvent;
            ContextMenuBuilder += MyContextMenuBuilder;

            // Add control
            btnRight.OwnerDraw = true;
            btnRight.BackColor = Color.Transparent;
            btnRight.BackgroundImageLayout = ImageLayout.Center;
            btnRight.DisableImage = Properties.Resources.Icon_envelope_overall_shift_right_15x15px_disable;
            btnRight.HoverImage = null;
            btnRight.Name = "btnRight";
            btnRight.NormalImage = Properties.Resources.Icon_envelope_overall_shift_right_15x15px;
            btnRight.PressImage = Properties.Resources.Icon_envelope_overall_shift_right_15x15px_mouseDown;
            btnRight.HoverImage = Properties.Resources.Icon_envelope_overall_shift_right_15x15px_mouseOn;
            btnRight.Size = new System.Drawing.Size(15, 15);
            btnRight.TabIndex = 2;
            btnRight.Parent = this;

            btnLeft.OwnerDraw = true;
            btnLeft.BackColor = Color.Transparent;
            btnLeft.BackgroundImageLayout = ImageLayout.Center;
            btnLeft.DisableImage = Properties.Resources.Icon_envelope_overall_shift_left_15x15px_disable;
            btnLeft.HoverImage = null;
            btnLeft.Name = "btnLeft";
            btnLeft.NormalImage = Properties.Resources.Icon_envelope_overall_shift_left_15x15px;
            btnLeft.PressImage = Properties.Resources.Icon_envelope_overall_shift_left_15x15px_mouseDown;
            btnLeft.HoverImage = Properties.Resources.Icon_envelope_overall_shift_left_15x15px_mouseOn;
            btnLeft.Size = new System.Drawing.Size(15, 15);
            btnLeft.TabIndex = 1;
            btnLeft.Parent = this;

            Controls.Add(this.btnLeft);
            Controls.Add(this.btnRight);

            // Add event handler
            btnLeft.MouseDown += new MouseEventHandler(this.onShiftLeftMouseDown);
            btnLeft.MouseLeave += new EventHandler(this.onShiftLeftMouseLeave);
            btnLeft.MouseUp += new MouseEventHandler(this.onShiftLeftMouseUp);

            btnRight.MouseDown += new MouseEventHandler(this.onShiftRightMouseDown);
            btnRight.MouseLeave += new EventHandler(this.onShiftRightMouseLeave);
            btnRight.MouseUp += new MouseEventHandler(this.onShiftRightMouseUp);
        }


        /// <summary>
        /// Keeps the caller's arrays and length. UpdateData later passes these arrays by ref to
        /// BPA700.GetEnvelopeRawData, so the fields may end up referring to arrays returned there.
        /// </summary>
        public void Init(double[] rawDataX, double[] rawDataY, int rawDataLength)
        {
            this.rawDataX = rawDataX;
            this.rawDataY = rawDataY;
            this.rawDataLength = rawDataLength;
        }

        public void UpdateData(BPEnvelopeCustomized envelopeCustomized, Color[] trackColor)
        {
            // Markers are rebuilt only when no drag is in progress, so a refresh during a drag
            // keeps the items and the Active flag that onMouseMove is driving.
            if (!Draging)
            {
                ArrayList items = new ArrayList();
                // The order of this list fixes the index of every marker (0 SP2, 1 PS, 2 SYS, 3
                // MAP2, 4 MAP1, 5 DIAS, 6 PD, 7 SP1). The value handlers and the (CheckXIndex)
                // casts depend on it, and trackColor needs at least eight entries.
                items.Add(new DragItem("SP2", "", new PointF((float)envelopeCustomized.SettingPoint2, 0), SettingPoint2ValueChanged, Color.FromArgb(242, 242, 242), trackColor[0]));
                // PS and PD both take their height from OffsetRate, which is why their handlers
                // keep the two heights in step during a drag.
                items.Add(new DragItem("PS", "Offset", new PointF((float)envelopeCustomized.StartPressure, (float)envelopeCustomized.OffsetRate), PstartValueChanged, Color.FromArgb(241, 90, 36), trackColor[1]));
                items.Add(new DragItem("SYS", "SYS Rate", new PointF((float)envelopeCustomized.Header.Systolic, (float)envelopeCustomized.SystolicRate), SystolicValueChanged, Color.FromArgb(143, 211, 245), trackColor[2]));

                items.Add(new DragItem("MAP2", "Max Pulse 2", new PointF((float)envelopeCustomized.MeanArterialPressure2, (float)envelopeCustomized.MeanAriterialRate2), MAP2ValueChanged, Color.FromArgb(162, 145, 242), trackColor[3]));
                items.Add(new DragItem("MAP1", "Max Pulse 1", new PointF((float)envelopeCustomized.MeanArterialPressure1, (float)envelopeCustomized.MeanAriterialRate1), MAP1ValueChanged, Color.FromArgb(242, 65, 198), trackColor[4]));

                items.Add(new DragItem("DIAS", "DIAS Rate", new PointF((float)envelopeCustomized.Header.Diastolic, (float)envelopeCustomized.DiastolicRate), DiastolicValueChanged, Color.FromArgb(57, 181, 74), trackColor[5]));
                items.Add(new DragItem("PD", "Offset", new PointF((float)envelopeCustomized.EndPressure, (float)envelopeCustomized.OffsetRate), PendValueChanged, Color.FromArgb(242, 138, 53), trackColor[6]));
                items.Add(new DragItem("SP1", "", new PointF((float)envelopeCustomized.SettingPoint1, 0), SettingPoint1ValueChanged, Color.FromArgb(128, 128, 128), trackColor[7]));
                // ArrayList.ToArray with the element type returns a DragItem[] here, so the cast
                // does not yield null.
                Items = items.ToArray(typeof(DragItem)) as DragItem[];
            }

            GraphPane g = GraphPane;
            Axis x = g.XAxis;
            Axis y = g.YAxis;

            // draw curves
            if (MainForm.Instance.CurrentPressureUnit == 0)
            {
                x.Title.Text = "\nManometer (mmHg)";
            }
            else if (MainForm.Instance.CurrentPressureUnit == 1)
            {
                x.Title.Text = "\nManometer (KPa)";
            }
            
            
            // Reversed scale puts higher pressures on the left. The maximum is looked up by the
            // pressure unit index, so that index must be valid for EnvelopePressureMax.
            x.Scale.IsReverse = true;
            x.Scale.Max = ParametersDefault.EnvelopePressureMax[MainForm.Instance.CurrentPressureUnit];
            y.Title.Text = "Pulse (%)";
            y.Scale.Max = 100;
            y.Scale.Min = 0;
            IsAutoScrollRange = true;

            // All curves are cleared and rebuilt on each call; nothing from an earlier call is
            // kept apart from the axis settings.
            g.CurveList.Clear();
            g.Title.IsVisible = false;

            // draw envelope curve
            int forceUnit = -1;
            // When not connected, the current unit is forced on the raw-data call; when connected,
            // -1 is passed.
            if (!MainForm.Instance.Connected)
            {
                forceUnit = MainForm.Instance.CurrentPressureUnit;
            }
            BPA700.GetEnvelopeRawData(envelopeCustomized, ref rawDataX, ref rawDataY, rawDataLength, forceUnit);
            g.AddCurve("", rawDataX, rawDataY, Color.Blue, SymbolType.None);

            // setting points
            for (int i = 0; i < Items.Length; ++i)
            {
                // SP2 at index 0 gets no dashed line, so seven vertical lines are drawn at most.
                if (i == 0) continue;
                PointPairList points = new PointPairList();
                // Each dashed line runs from the marker straight down to 0 percent at the marker's
                // pressure; the setting points, which sit at 0, give lines of zero length.
                points.Add(new PointPair(new PointF(Items[i].Position.X, Items[i].Position.Y)));
                points.Add(new PointPair(new PointF(Items[i].Position.X, 0)));
                LineItem vertLine = g.AddCurve("", points, Color.Black, SymbolType.None);
                vertLine.Line.Style = DashStyle.Custom;
                vertLine.Line.Width = 1;
                vertLine.Line.DashOn = 1;
                vertLine.Line.DashOff = 2;
            }

            // AxisChange recomputes the scales for the new curves before the repaint is queued.
            AxisChange();
            Invalidate();
        }

        public bool ShiftLeftButtonEnabled
        {
            get { return this.btnLeft.Enabled; }
            set { this.btnLeft.Enabled = value; }
        }

        public bool ShiftRightButtonEnabled
        {
            get { return this.btnRight.Enabled; }
            set { this.btnRight.Enabled = value; }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // Labels follow the saved setting that the context menu toggles.
            if (Settings.Default.BPEnvelopShowDataMarker)
            {
                DrawLabel(pe.Graphics);
            }

            DrawDragingCursor(pe.Graphics);

            // The buttons are placed on every paint, 15 pixels in from the bottom-left and
            // bottom-right corners, so they follow resizes.
            int padX = 15;
            int padY = 15;

            btnLeft.Size = new System.Drawing.Size(15, 15);
            btnRight.Size = new System.Drawing.Size(15, 15);

            btnLeft.Location = new Point(padX, ClientSize.Height - padY - this.btnLeft.Size.Height);
            btnRight.Location = new Point(ClientSize.Width - padX - this.btnRight.Size.Width, ClientSize.Height - padY - this.btnRight.Size.Height);

            // Each button's current image is also drawn directly onto the graph surface at the
            // button's bounds.
            DrawButton(pe.Graphics, btnLeft);
            DrawButton(pe.Graphics, btnRight);


        }

        /// <summary>
        /// Set by onEnter and cleared by onLeave.
        /// </summary>
        private bool Activated { get; set; }

        /// <summary>
        /// True from a mouse-down that hits a marker until mouse-up, Enter or Leave. It gates item
        /// rebuilding in UpdateData and the offset coupling between PS and PD.
        /// </summary>
        private bool Draging { get; set; }
        
        /// <summary>
        /// Null until the first UpdateData; the paint and mouse code return early in that case.
        /// </summary>
        private DragItem[] Items { get; set; }

        /// <summary>
        /// Show data markers context menu click handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onClickShowDataMarkersMenuItem(object sender, EventArgs e)
        {
            // The new value is saved at once, so the choice is kept the next time the settings are
            // loaded.
            Settings.Default.BPEnvelopShowDataMarker = !Settings.Default.BPEnvelopShowDataMarker;
            ((ToolStripMenuItem)sender).Checked = Settings.Default.BPEnvelopShowDataMarker;
            Settings.Default.Save();
            Invalidate();
        }

        /// <summary>
        /// Callback method for building context menu
        /// </summary>
        /// <param name="control"></param>
        /// <param name="menuStrip"></param>
        /// <param name="mousePt"></param>
        /// <param name="objState"></param>
        private void MyContextMenuBuilder(ZedGraphControl control, ContextMenuStrip menuStrip, Point mousePt, ZedGraphControl.ContextMenuObjectState objState)
        {
            // ZedGraph calls this each time it builds the context menu, so a new item is created
            // per opening, with its check mark taken from the setting.
            ToolStripMenuItem itemShowDataMarkers = new ToolStripMenuItem();
            itemShowDataMarkers.Name = "show_data_markers";
            itemShowDataMarkers.Tag = "show_data_markers";
            itemShowDataMarkers.Text = "Show Data Markers";
            itemShowDataMarkers.Checked = Settings.Default.BPEnvelopShowDataMarker;
            itemShowDataMarkers.Click += new EventHandler(onClickShowDataMarkersMenuItem);
            menuStrip.Items.Add(itemShowDataMarkers);
        }

        private void DrawLabel(Graphics g, int offsetX = 0, int offsetY = 0)
        {
            if (Items == null) return;
            for (int i = 0; i < Items.Length; ++i)
            {
                try
                {
                    // Converts the marker's pressure and percent to pixel coordinates on the pane.
                    PointF point = GraphPane.GeneralTransform(Items[i].Position, CoordType.AxisXYScale);
                    SizeF sf = g.MeasureString(Items[i].LabelX, this.fontLabel);
                    // Labels at even indices sit 3.3 label heights above the control's bottom and
                    // odd ones 4.3, staggering neighbours. A 15-pixel label goes 49.5 or 64.5
                    // pixels up.
                    float factor = 3.3f + i % 2;
                    // The x label is centred on the marker's pixel column and clamped to no less
                    // than 0 so it cannot start off the left or top edge.
                    PointF labelX = new PointF(Math.Max(0, point.X - sf.Width / 2 + offsetX), Math.Max(0, Height - (sf.Height * factor) + offsetY));

                    g.DrawString(Items[i].LabelX, fontLabel, new SolidBrush(colorLabel), labelX);
                    SizeF sfY = g.MeasureString(Items[i].LabelY, this.fontLabel);
                    // The y label sits just above the marker, centred the same way.
                    PointF labelY = new PointF(Math.Max(0, point.X - sfY.Width / 2 + offsetX), Math.Max(0, point.Y - sfY.Height + offsetY));

                    g.DrawString(Items[i].LabelY, fontLabel, new SolidBrush(colorLabel), labelY);
                }
                catch (Exception) { }
            }
        }

        private void DrawDragingCursor(Graphics g)
        {
            if (Items == null) return;

            // Anti-aliasing stays set on this Graphics for the rest of the paint, including the
            // buttons drawn after it.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            for (int i = 0; i < Items.Length; ++i)
            {
                try
                {
                    PointF point = GraphPane.GeneralTransform(Items[i].Position, CoordType.AxisXYScale);

                    // The circle is centred on the marker: an active one spans 6 pixels each way
                    // and an idle one 4.
                    if (Items[i].Active)
                    {
                        // 绘制光标
                        RectangleF cursor = new RectangleF(point.X - cursorActiveWidth / 2, point.Y - cursorActiveWidth / 2, cursorActiveWidth, cursorActiveWidth);
                        g.FillEllipse(new SolidBrush(Items[i].CursorColor), cursor);
                        RectangleF borderRect = new RectangleF(point.X - cursorActiveWidth / 2, point.Y - cursorActiveWidth / 2, cursorActiveWidth, cursorActiveWidth);
                        g.DrawEllipse(new Pen(Items[i].BorderColor, 1), borderRect);
                    }
                    else
                    {
                        // 绘制光标
                        RectangleF cursor = new RectangleF(point.X - cursorInactiveWidth / 2, point.Y - cursorInactiveWidth / 2, cursorInactiveWidth, cursorInactiveWidth);
                        g.FillEllipse(new SolidBrush(Items[i].CursorColor), cursor);
                        RectangleF borderRect = new RectangleF(point.X - cursorInactiveWidth / 2, point.Y - cursorInactiveWidth / 2, cursorInactiveWidth, cursorInactiveWidth);
                        g.DrawEllipse(new Pen(Items[i].BorderColor, 1), borderRect);

                    }
                }
                catch (Exception) { }
            }
        }

        private void DrawButton(Graphics g, ImageButton button)
        {
            // A button whose image is null is left undrawn.
            if (button.Image == null) return;
            g.DrawImage(button.Image, button.Location.X, button.Location.Y, button.Size.Width, button.Size.Height);
        }

        /// <summary>
        /// Always applies the new percent first. The pressure is applied only if
        /// CheckParameterRange accepts it, so a rejected drag still moves the marker up or down but
        /// not sideways.
        /// </summary>
        private void UpdateDragItemPostion(int index, float pressure, float percent)
        {
            Items[index].Position = new PointF(Items[index].Position.X, percent);
            double yval;
            // The marker index is cast straight to CheckXIndex, so it must match the list order
            // built in UpdateData.
            if (!BPTestControl.Instance.CheckParameterRange(ManuallyAdjustEnvelopeForm.Instance.envelopeCustomized, (CheckXIndex)index, pressure, out yval))
            {
                return;
            }
            // CurrentPressureUnit doubles as the number of decimals: unit 0 rounds 120.6 to 121,
            // unit 1 rounds 12.346 to 12.3.
            float roundPressure = (float)Math.Round(pressure, MainForm.Instance.CurrentPressureUnit);
            Items[index].Position = new PointF(roundPressure, percent);
        }

        private  bool onMouseDown(ZedGraphControl sender, MouseEventArgs e)
        {
            Draging = false;

            if (Items == null) return false;

            // A marker is hit when its centre lies within 4 pixels of the click on both axes.
            RectangleF selectCursor = new RectangleF(e.X - 4, e.Y - 4, 8, 8);
            for (int i = 0; i < Items.Length; ++i)
            {
                // Every flag is reset first, so only markers under this click stay active. If
                // markers overlap, several can become active, but onMouseMove only drives the
                // first.
                Items[i].Active = false;
                // find is select or not ?
                PointF pt = GraphPane.GeneralTransform(Items[i].Position, CoordType.AxisXYScale);
                if (selectCursor.Contains(pt))
                {
                    Items[i].Active = true;
                    Draging = true;
                }
            }

            if (Draging)
            {
                Invalidate();
            }

            // Returning false leaves ZedGraph's own mouse-down handling in place.
            return false;
        }

        private bool onMouseMove(ZedGraphControl sender, MouseEventArgs e)
        {
            // Recorded before the button and drag checks, so the values are refreshed even when no
            // drag is in progress.
            lastXScaleMax = sender.GraphPane.XAxis.Scale.Max;
            lastXScaleMin = sender.GraphPane.XAxis.Scale.Min;
            lastYScaleMax = sender.GraphPane.YAxis.Scale.Max;
            lastYScaleMin = sender.GraphPane.YAxis.Scale.Min;

            // A drag needs the left button held and a marker hit on mouse-down.
            if (e.Button != MouseButtons.Left || !Draging) return false;
            if (Items == null) return false;

            double pressure, percent;
            // Converts the pointer's pixel position back into pressure and percent on the axis
            // scales.
            GraphPane.ReverseTransform(new PointF(e.X, e.Y), out pressure, out percent);

            for (int i = 0; i < Items.Length; ++i)
            {
                // find is select or not ?
                if (Items[i].Active)
                {
                    if (Items[i].Handler != null)
                    {
                        // Values are clamped to the visible axis range and then rounded (pressure to
                        // the unit's decimal places, percent to whole numbers) before going to the handler.
                        pressure = Math.Max(GraphPane.XAxis.Scale.Min, Math.Min(GraphPane.XAxis.Scale.Max, pressure));
                        percent = Math.Max(GraphPane.YAxis.Scale.Min, Math.Min(GraphPane.YAxis.Scale.Max, percent));
                        // Calling the handler runs the control's own value handler and then any
                        // outside subscriber captured in the delegate.
                        Items[i].Handler(Math.Round(pressure, MainForm.Instance.CurrentPressureUnit), Math.Round(percent));
                    }
                    // Only the first active marker is moved per mouse move.
                    break;
                }
            }

            // Returns true even when no marker was active, telling ZedGraph the move was handled,
            // so its own move handling is skipped while the left button drags.
            return true;
        }

        private bool onMouseUp(ZedGraphControl sender, MouseEventArgs e)
        {
            // Any mouse-up ends the drag and returns every marker to its idle size.
            Draging = false;
            if (Items == null) return false;
            for (int i = 0; i < Items.Length; ++i)
            {
                Items[i].Active = false;
            }

            Invalidate();

            return false;
        }

        private void onEnter(object sender, EventArgs e)
        {
            // Gaining or losing focus ends any drag in progress and repaints.
            Activated = true;
            Draging = false;
            Invalidate();
        }

        private void onLeave(object sender, EventArgs e)
        {
            Activated = false;
            Draging = false;
            Invalidate();
        }

        private void onSettingPoint2ValueChanged(double pressure, double percent)
        {
            // Index 0 is SP2. A setting point moves only along the pressure axis; the percent
            // argument is ignored.
            int index = 0;

            double yval;
            // 边界控制
            if (!BPTestControl.Instance.CheckParameterRange(ManuallyAdjustEnvelopeForm.Instance.envelopeCustomized, (CheckXIndex)index, pressure, out yval))
            {
                return;
            }
            // The height stays as built in UpdateData, so the marker remains on the zero line.
            Items[index].Position = new PointF((float)pressure, Items[index].Position.Y);
        }

        private void onPstartValueChanged(double pressure, double percent)
        {
            // Must be drag is start, trigger this event proccessing
            if (Draging)
            {
                // While dragging PS, PD (index 6) takes the same percent, since both markers show
                // OffsetRate.
                Items[6].Position = new PointF(Items[6].Position.X, (float)percent);
            }

            UpdateDragItemPostion(1, (float)pressure, (float)percent);
        }

        private void onSystolicValueChanged(double pressure, double percent)
        {
            UpdateDragItemPostion(2, (float)pressure, (float)percent);
        }

        private void onMAP2ValueChanged(double pressure, double percent)
        {
            UpdateDragItemPostion(3, (float)pressure, (float)percent);
        }

        private void onMAP1ValueChanged(double pressure, double percent)
        {
            UpdateDragItemPostion(4, (float)pressure, (float)percent);
        }

        private void onDiatolicValueChanged(double pressure, double percent)
        {
            UpdateDragItemPostion(5, (float)pressure, (float)percent);
        }

        private void onPendValueChanged(double pressure, double percent)
        {
            // Must be drag is start, trigger this event proccessing
            if (Draging)
            {
                // The mirror of the PS case: dragging PD sets PS (index 1) to the same percent.
                Items[1].Position = new PointF(Items[1].Position.X, (float)percent);
            }

            UpdateDragItemPostion(6, (float)pressure, (float)percent);
        }

        private void onSettingPoint1ValueChanged(double pressure, double percent)
        {
            // Index 7 is SP1, handled the same way as SP2.
            int index = 7;

            double yval;
            // 边界控制
            if (!BPTestControl.Instance.CheckParameterRange(ManuallyAdjustEnvelopeForm.Instance.envelopeCustomized, (CheckXIndex)index, pressure, out yval))
            {
                return;
            }
            Items[index].Position = new PointF((float)pressure, Items[index].Position.Y);
        }

        private void onZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
        {
            //如果放大或者缩小引起y轴的坐标变化，不进行放大或者缩小
            if (newState.Type == ZoomState.StateType.Zoom)
            {
                // Maps the data point (0, 0) to pixel coordinates.
                PointF point = GraphPane.GeneralTransform(new PointF(0, 0), CoordType.AxisXYScale);
                float offset = 1;
                // Unless (0, 0) lands within 1 pixel of the control's top-left corner, the zoom is
                // undone by restoring the axis ranges recorded at the last mouse move.
                if (Math.Abs(point.X) >= offset || Math.Abs(point.Y) >= offset)
                {
                    sender.GraphPane.XAxis.Scale.Max = lastXScaleMax;
                    sender.GraphPane.XAxis.Scale.Min = lastXScaleMin;
                    sender.GraphPane.YAxis.Scale.Max = lastYScaleMax;
                    sender.GraphPane.YAxis.Scale.Min = lastYScaleMin;
                }
            }
        }

        private void onShiftLeftMouseUp(object sender, MouseEventArgs e)
        {
            // The null check skips raising when nobody has subscribed.
            if (this.ShiftLeftMouseUp != null)
            {
                this.ShiftLeftMouseUp(this, null);
            }
        }

        private void onShiftLeftMouseDown(object sender, MouseEventArgs e)
        {
            if (this.ShiftLeftMouseDown != null)
            {
                this.ShiftLeftMouseDown(this, null);
            }
        }

        private void onShiftLeftMouseLeave(object sender, EventArgs e)
        {
            if (this.ShiftLeftMouseLeave != null)
            {
                this.ShiftLeftMouseLeave(this, null);
            }
        }

        private void onShiftRightMouseUp(object sender, MouseEventArgs e)
        {
            if (this.ShiftRightMouseUp != null)
            {
                this.ShiftRightMouseUp(this, null);
            }
        }

        private void onShiftRightMouseDown(object sender, MouseEventArgs e)
        {
            if (this.ShiftRightMouseDown != null)
            {
                this.ShiftRightMouseDown(this, null);
            }
        }

        private void onShiftRightMouseLeave(object sender, EventArgs e)
        {
            if (this.ShiftRightMouseLeave != null)
            {
                this.ShiftRightMouseLeave(this, null);
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region test
        int testX = 380;
        int testY = 180;
        #endregion
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // AdjustEnvelopeGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;        
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "AdjustEnvelopeGraph";
            this.MouseDownEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(this.onMouseDown);
            this.MouseUpEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(this.onMouseUp);
            this.MouseMoveEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(this.onMouseMove);
            this.Enter += new EventHandler(this.onEnter);
            this.Leave += new EventHandler(this.onLeave);

            this.ResumeLayout(false);
        }

        #endregion
    }
}
