/*
 * Lets the user pan a ZedGraph plot by dragging its X or Y axis line. A press inside a thin band
 * on an axis starts a drag and records the mouse point and the scale range. Each move then shifts
 * Min and Max together in whole multiples of a drag unit, within fixed limits. Release raises
 * XAxisChanged or YAxisChanged and ends the drag. The IsMouse*EventProcessed flags, which
 * ZedGraphEventProc resets first on every event, keep this class and other handlers from both
 * acting on one event.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace MivoZa
{
    public class ZedGraphDraggableAxis
    {
        private ZedGraphEventProc graphControl;
        /// <summary>
        /// Limits for the visible range: a step that would push Max above the upper limit or Min
        /// below the lower limit is refused as a whole.
        /// </summary>
        private int xAxisMin, xAxisMax, yAxisMin, yAxisMax;
        public EventHandler XAxisChanged;
        public EventHandler YAxisChanged;

        public ZedGraphDraggableAxis(ZedGraphEventProc graphControl, int xAxisMin, int xAxisMax, int yAxisMin, int yAxisMax)
        {
            this.graphControl = graphControl;
            this.xAxisMin = xAxisMin;
            this.xAxisMax = xAxisMax;
            this.yAxisMin = yAxisMin;
            this.yAxisMax = yAxisMax;

            this.graphControl.MouseDownEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseDown);
            this.graphControl.MouseUpEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseUp);
            this.graphControl.MouseMoveEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseMove);

            // With PointUnit 0.01, a shift counted in hundredths times PointUnit gives axis units,
            // so X moves in steps of 10 axis units and Y in steps of 20.
            XAxisDragUnit = 10;
            YAxisDragUnit = 20;
            PointUnit = 0.01;
        }

        /// <summary>
        /// Ends any drag without raising XAxisChanged or YAxisChanged.
        /// </summary>
        public void ResetStatus()
        {
            DragingX = DragingY = false;
            graphControl.Invalidate();
        }

        public double XAxisDragUnit { get; set; }
        public double YAxisDragUnit { get; set; }
        public double PointUnit { get; set; }

        private bool IsPointOnXAxis(Point pt)
        {
            // Converts the two ends of the X axis line, at the Y scale minimum, to pixels. The hit
            // band is 6 pixels tall and centred on that line.
            PointF min = graphControl.GraphPane.GeneralTransform(graphControl.GraphPane.XAxis.Scale.Min, graphControl.GraphPane.YAxis.Scale.Min, ZedGraph.CoordType.AxisXYScale);
            PointF max = graphControl.GraphPane.GeneralTransform(graphControl.GraphPane.XAxis.Scale.Max, graphControl.GraphPane.YAxis.Scale.Min, ZedGraph.CoordType.AxisXYScale);
            Rectangle axisRect = new Rectangle((int)min.X, (int)min.Y - 3, (int)(max.X - min.X), 6);
            return axisRect.Contains(pt);
        }

        private bool IsPointOnYAxis(Point pt)
        {
            // The hit band is 6 pixels wide, centred on the Y axis line at the X scale minimum,
            // and spans from the top of the scale to the bottom.
            PointF topLeft = graphControl.GraphPane.GeneralTransform(graphControl.GraphPane.XAxis.Scale.Min, graphControl.GraphPane.YAxis.Scale.Max, ZedGraph.CoordType.AxisXYScale);
            PointF bottomLeft = graphControl.GraphPane.GeneralTransform(graphControl.GraphPane.XAxis.Scale.Min, graphControl.GraphPane.YAxis.Scale.Min, ZedGraph.CoordType.AxisXYScale);
            Rectangle axisRect = new Rectangle((int)topLeft.X - 3, (int)topLeft.Y, 6, (int)(bottomLeft.Y - topLeft.Y));
            return axisRect.Contains(pt);
        }

        #region Mouse Event
        private bool onMouseDown(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            if (graphControl.IsMouseDownEventProcessed)
                return true;

            // X is tested first, so near the origin, where both bands overlap, a press starts an X
            // drag.
            if (!DragingX && IsPointOnXAxis(e.Location))
            {
                StartPoint = e.Location;
                StartMax = graphControl.GraphPane.XAxis.Scale.Max;
                StartMin = graphControl.GraphPane.XAxis.Scale.Min;

                PointF tempData1 = graphControl.GraphPane.GeneralTransform(graphControl.GraphPane.XAxis.Scale.Min, graphControl.GraphPane.YAxis.Scale.Min, ZedGraph.CoordType.AxisXYScale);
                PointF tempData2 = graphControl.GraphPane.GeneralTransform(graphControl.GraphPane.XAxis.Scale.Max, graphControl.GraphPane.YAxis.Scale.Min, ZedGraph.CoordType.AxisXYScale);

                // Pixels per axis unit. Move events divide the pixel distance by this to get axis
                // units.
                PointNumberPerAxisValue = (tempData2.X - tempData1.X) / (graphControl.GraphPane.XAxis.Scale.Max - graphControl.GraphPane.XAxis.Scale.Min);

                DragingX = true;
                graphControl.IsMouseDownEventProcessed = true;
                return true;
            }
            else if (!DragingY && IsPointOnYAxis(e.Location))
            {
                StartPoint = e.Location;
                StartMax = graphControl.GraphPane.YAxis.Scale.Max;
                StartMin = graphControl.GraphPane.YAxis.Scale.Min;

                PointF tempData1 = graphControl.GraphPane.GeneralTransform(graphControl.GraphPane.XAxis.Scale.Min, graphControl.GraphPane.YAxis.Scale.Max, ZedGraph.CoordType.AxisXYScale);
                PointF tempData2 = graphControl.GraphPane.GeneralTransform(graphControl.GraphPane.XAxis.Scale.Min, graphControl.GraphPane.YAxis.Scale.Min, ZedGraph.CoordType.AxisXYScale);
                // Pixel Y grows downward, so bottom minus top is positive for a normal Y axis.
                PointNumberPerAxisValue = (tempData2.Y - tempData1.Y) / (graphControl.GraphPane.YAxis.Scale.Max - graphControl.GraphPane.YAxis.Scale.Min);

                DragingY = true;
                graphControl.IsMouseDownEventProcessed = true;
                return true;
            }

            return false;
        }

        private bool onMouseUp(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            if (graphControl.IsMouseUpEventProcessed)
                return true;

            // Each event fires once per drag on release, even if no step was applied.
            if (DragingX && XAxisChanged != null)
                XAxisChanged(this, null);
            if (DragingY && YAxisChanged != null)
                YAxisChanged(this, null);

            DragingX = DragingY = false;
            graphControl.Invalidate();
            // Returns false so the release still reaches ZedGraph's own handling.
            return false;
        }

        private bool onMouseMove(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            if (graphControl.IsMouseMoveEventProcessed)
                return true;

            // Clamps the mouse to the client area, so dragging outside the control stops at its
            // edge.
            Point ptMouse = new Point(Math.Max(0, Math.Min(e.Location.X, graphControl.ClientSize.Width)),
                                      Math.Max(0, Math.Min(e.Location.Y, graphControl.ClientSize.Height)));

            if (DragingX)
            {
                graphControl.IsMouseMoveEventProcessed = true;

                // Axis distance in hundredths. For example, at 2 pixels per unit, 50 pixels gives
                // 25 units and a shift of 2500, which the next line lowers to 2000, a step of 20
                // units.
                int shift = (int)(Math.Abs(StartPoint.X - ptMouse.X) / PointNumberPerAxisValue * 100.0);
                // Skips snapping when the unit times 100 truncates to 0, for example 0.005,
                // because the modulo would then divide by zero.
                if((int)(XAxisDragUnit*100) != 0)
                    for (; shift % ((int)(XAxisDragUnit * 100)) != 0; shift--);
                if (shift == 0)
                    return true;

                // Dragging right lowers the range, so the plotted data follows the mouse.
                if (ptMouse.X > StartPoint.X)
                    shift = -shift;
                // A refused step leaves StartPoint unchanged, so later moves keep measuring from
                // the press point and can still land on a step within the limits.
                if (StartMax + shift * PointUnit > xAxisMax)
                    return true;
                if (StartMin + shift * PointUnit < xAxisMin)
                    return true;

                graphControl.GraphPane.XAxis.Scale.Max = StartMax + shift * PointUnit;
                graphControl.GraphPane.XAxis.Scale.Min = StartMin + shift * PointUnit;

                // Rebases the drag on the current mouse point, so any remainder below a step is
                // dropped. In the example above, the 5 units beyond the 20-unit step are lost.
                StartPoint = ptMouse;
                StartMax = graphControl.GraphPane.XAxis.Scale.Max;
                StartMin = graphControl.GraphPane.XAxis.Scale.Min;

                graphControl.Invalidate();
                return true;
            }
            else if (DragingY)
            {
                graphControl.IsMouseMoveEventProcessed = true;

                int shift = (int)(Math.Abs(StartPoint.Y - ptMouse.Y) / PointNumberPerAxisValue * 100.0);
                if((int)(YAxisDragUnit * 100) != 0)
                    for (; shift % ((int)(YAxisDragUnit*100)) != 0; shift--);
                if (shift == 0)
                    return true;

                // Dragging up lowers the Y range, so the data follows the mouse upward as well.
                if (ptMouse.Y < StartPoint.Y)
                    shift = -shift;
                if (StartMax + shift * PointUnit > yAxisMax)
                    return true;
                if (StartMin + shift * PointUnit < yAxisMin)
                    return true;

                graphControl.GraphPane.YAxis.Scale.Max = StartMax + shift * PointUnit;
                graphControl.GraphPane.YAxis.Scale.Min = StartMin + shift * PointUnit;

                StartPoint = ptMouse;
                StartMax = graphControl.GraphPane.YAxis.Scale.Max;
                StartMin = graphControl.GraphPane.YAxis.Scale.Min;

                graphControl.Invalidate();
                return true;
            }
            else
            {
                // No drag is active, so the cursor shows which axis can be dragged, and the move
                // is claimed only while the mouse is over an axis band.
                if (IsPointOnXAxis(e.Location))
                {
                    graphControl.Cursor = Cursors.SizeWE;
                    graphControl.IsMouseMoveEventProcessed = true;
                    return true;
                }
                else if (IsPointOnYAxis(e.Location))
                {
                    graphControl.Cursor = Cursors.SizeNS;
                    graphControl.IsMouseMoveEventProcessed = true;
                    return true;
                }
                else
                    graphControl.Cursor = Cursors.Default;
            }
            return false;
        }

        #endregion
        private bool DragingX { get; set; }
        private bool DragingY { get; set; }
        private double PointNumberPerAxisValue { get; set; }
        private Point StartPoint { get; set; }
        private double StartMax { get; set; }
        private double StartMin { get; set; }

    }
}
