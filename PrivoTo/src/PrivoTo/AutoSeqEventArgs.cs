/*
 * Event data carrying one integer test type, set after construction.
 */
using System;

namespace PrivoTo
{
    public class AutoSeqEventArgs : EventArgs
    {
        public int TestType { get; set; }
    }
}
