/*
 * Event payload that holds a cursor point and an axis flag, fixed at construction and exposed
 * read-only.
 */
using System;

namespace PrivoTo
{
    public class PressureCursorDataArg : EventArgs
    {
        private bool isXAxis;

        //Marker Vaiables
        private double x;
        private double y;
       

        /// <summary>
        /// Stores all three arguments as given, without checks, so NaN or infinite coordinates pass
        /// through to handlers unchanged.
        /// </summary>
        public PressureCursorDataArg(bool isXAxis, double x, double y)
        {
            this.isXAxis = isXAxis;
            this.x = x;
            this.y = y;
        }

        public bool IsXAxis {get { return isXAxis; } }
        public double X { get { return x; } }
        public double Y { get { return y; } }
    }
}
