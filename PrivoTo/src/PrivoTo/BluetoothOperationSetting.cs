/*
 * Holds plain data for static-pressure settings and a set of event argument types that each carry
 * one or two values to event handlers. The settings classes expose public mutable fields with
 * defaults. Each event argument class copies its constructor values into private fields and
 * exposes them only through read-only properties, so a handler cannot change what other handlers
 * receive.
 */
using System;
using System.Collections.Generic;

namespace PrivoTo
{
    public class StaticPressureItemSetting
    {
        public bool Enable = false;
        public double Pressure = 0.0;
    }

    public class StaticPressureSetting
    {
        public int   Index = 0;
        public bool  Port1 = false;
        public bool  Port2 = false;
        public bool  Inflation = false;
        /// <summary>
        /// Time has no initializer, so a new instance starts with 0.
        /// </summary>
        public int   Time;
        /// <summary>
        /// Items stays null after construction, so a caller must assign a list before adding to it
        /// or enumerating it, or a NullReferenceException is thrown.
        /// </summary>
        public List<StaticPressureItemSetting> Items = null;
        /// <summary>
        /// The constructor does nothing beyond the field initializers above.
        /// </summary>
        public StaticPressureSetting()
        {
        }
    }


    public class PortStatusEventArgs : EventArgs
    {
        private bool    enable  = false;
        public PortStatusEventArgs(bool enable)
        {
            this.enable = enable;
        }
        public bool Enable
        {
            get { return enable; }
        }
    }

    public class PressureEventArgs : EventArgs
    {
        private double  pressure  = 0.0;
        public PressureEventArgs(double pressure)
        {
            this.pressure = pressure;
        }
        public double Pressure
        {
            get { return pressure; }
        }
    }

    public class TestingStatusEventArgs : EventArgs
    {
        private bool      isTesting  = false;
        public TestingStatusEventArgs(bool isTesting)
        {
            this.isTesting = isTesting;
        }

        public bool IsTesting
        {
            get { return isTesting; }
        }
    }
    public class PressureControlStatusArgs : EventArgs
    {
        private int status = 0;
        private double result = 0;

        /// <summary>
        /// status is kept as a raw int and only converted to the enum when Status is read; result
        /// is returned unchanged through Result.
        /// </summary>
        public PressureControlStatusArgs(int status, double result)
        {
            this.status = status;
            this.result = result;
        }
        /// <summary>
        /// The stored int is cast to PelbeNor.BPAStatus without a range check, so a value with no
        /// named member comes through as a bare number.
        /// </summary>
        public PelbeNor.BPAStatus Status
        {
            get { return (PelbeNor.BPAStatus)status; }
        }
        public double Result
        {
            get { return result; }
        }
    }

    public class PressureControlTestingIndexArgs : EventArgs
    {
        private int index = 0;

        /// <summary>
        /// index is stored as given, with no range check, so negative or out-of-range values reach
        /// handlers unchanged.
        /// </summary>
        public PressureControlTestingIndexArgs(int index)
        {
            this.index = index;
        }
        public int Index
        {
            get { return index; }
        }
    }

    public class ConnectEventArgs : EventArgs
    {
        private bool    isConnect = false;
        public ConnectEventArgs(bool isConnect)
        {
            this.isConnect = isConnect;
        }

        public bool IsConnect
        {
            get { return isConnect; }
        }
    }

    public class CursorChangedEventArgs : EventArgs
    {
        private int     index = 0;
        /// <summary>
        /// index is stored without validation, so any int, including negative values, reaches
        /// handlers as is.
        /// </summary>
        public CursorChangedEventArgs(int index)
        {
            this.index = index;
        }

        public int Index
        {
            get { return index; }
        }
    }
}
