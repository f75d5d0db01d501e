/*
 * Holds one draggable marker's position in axis units, its two label texts, its colours, its
 * active flag and the value-change delegate that the graph calls while the marker is dragged.
 */
using System.Drawing;

namespace PrivoTo
{
    public class DragItem
    {
        public DragItem(string labelX, string labelY, PointF position, WaveformChangedHandler handler, Color cr, Color border, bool canDragging = true)
        {
            Position = position;
            LabelX = labelX;
            LabelY = labelY;
            Handler = handler;
            CursorColor = cr;
            BorderColor = border;
            CanDragging = canDragging;
        }

        public PointF Position { get; set; }

        public string LabelX { get; set; }

        public string LabelY { get; set; }

        public bool Active { get; set; }

        public Color CursorColor { get; set; }

        public Color BorderColor { get; set; }

        /// <summary>
        /// Receives the rounded pressure and percent from each mouse move while this marker is
        /// active.
        /// </summary>
        public WaveformChangedHandler Handler { get; set; }

        public bool CanDragging { get; private set; }
    }
}
