/*
 * Declarations shared with a native library: callback delegates that native code can call, enums
 * for flash chips, transfer and update states and errors, and structs that carry blood pressure
 * settings and device and model information. The delegates and the structs marked sequential are
 * shaped to match native signatures and memory layouts, so the order and types of their fields
 * must not change.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PelbeNor
{
    #region Delegate for Event Handle
    /// <summary>
    /// Cdecl lets native code call this delegate through a C function pointer. Managed code must
    /// keep a reference to the delegate while native code may call it, otherwise the garbage
    /// collector can free it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void SamplingCallback(double data);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void BPTestCallback(BPAStatus state, double peakPressure, double inflatableTime, double deflationTime, double totalTime);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void LeakageTestCallback(BPAStatus state, double waitTime, double leakage, int calibrationPass);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OverpressureTestCallback(BPAStatus status, double waitTime, double peakPressure, double inflatableTime,
                                                    double deflationTime, double totalTime, double overTime, double over10Time);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void PlayDataCallback(BPAStatus state, double waitTime);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void FixedStaticPressureExCallback(BPAStatus status, double waitTime);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void StaticPressureExCallback(BPAStatus status, double waitTime, int index);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void FlashAccessProgressCallback(uint bytes, uint totalBytes);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void FlashUpdateProgressCallback(int state, uint bytes, uint totalBytes);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void NotificationCallback(int status, double result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ConnectedCallback(bool connected);
    #endregion

    #region Enum
    
    public enum ChipFlash
    {
        ChipFlashUFM1 = 0,
        ChipFlashUFM0,
        ChipFlashCFM2,
        ChipFlashCFM1,
        ChipFlashCFM0,
        /// <summary>
        /// ChipFlashMax equals 5, the number of real entries before it, so it can size arrays or
        /// end loops.
        /// </summary>
        ChipFlashMax
    };

    public enum PlayDataType
    {
        Down,
        Up,
    };

    public enum ISPState
    {
        Erase,
        Write,
        Verify,
        /// <summary>
        /// ISPState runs from Erase through Completed and then lists error states;
        /// FlashUpdateProgressCallback reports its state as a plain int.
        /// </summary>
        Update,
        WaitReconnect,
        Completed,
        EraseError,
        UpdateError,
        VerifyError,
        ConnectError,
        ReConnectError,
        ControlError,
    };

    public enum PlayDataError
    {
        Success,
        ServerNotFound,
        ConnectServerFail,
        InvalidArgument,
        ConvertFail,
        InvalidVersion,
    };

    /// <summary>
    /// Default is 0 and Linear is 1, and BPCommon.MethodType holds one of them.
    /// </summary>
    public enum BPMethodType { Default, Linear };
    #endregion

    #region Structure
    /// <summary>
    /// Sequential layout keeps the declared field order in marshalled memory, so reordering these
    /// fields or changing their types changes what native code reads.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PlayDataPPParameters
    {
        public int UpDown;
        public UInt32 TotalPoints;
        public float PulseVolume;
        public float Slope;
        public uint ValleyIndexLength;
        public uint HeartRate;
        public float Systolic;
        public float Diastolic;
        public float Compensate_zero_pressure;
        public float Compensate_amplitude;
        public float MeanArterialPressure;
    };
    
    /// <summary>
    /// A struct with no StructLayout attribute still gets sequential layout by default in C#.
    /// BPEnvelopeCustomized nests it as its Header.
    /// </summary>
    public struct BPCommon
    {
        public BPMethodType MethodType;
        public double Systolic;
        public double Diastolic;
        public uint HeartRate;
        public double PulseVolume;
        public double EnvelopSystolic;
        public double EnvelopDiastolic;
    }

    public struct BPEnvelopeCustomized
    {
        public BPCommon Header;
        public double SettingPoint2;
        public double StartPressure;
        public double MeanArterialPressure2;
        public double MeanArterialPressure1;
        public double EndPressure;
        public double SettingPoint1;
        public int SystolicRate;
        public int MeanAriterialRate1;
        public int MeanAriterialRate2;
        public int DiastolicRate;
        public int OffsetRate;
    }

    /// <summary>
    /// Idle through Finish are 0 to 4. The test callbacks pass this value as their first argument.
    /// </summary>
    public enum BPAStatus { Idle, Wait, Busy, Stable, Finish };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct HW_INFORMATION
    {
        public int FWMajorVersion;
        public int FWMinorVersion;
        public int FWBuildVersion;
        public int HWMajorVersion;
        public int HWMinorVersion;
    };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct MODEL_INFORMATION
    {
        /// <summary>
        /// Marshalled as an inline array of exactly two characters. Under the Ansi char set each
        /// character takes one byte.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public char[] ProductName;
        public byte GenerationNumber;
        public byte ModelNumber;
        public int SerialNumber;
        public int Year;
    };
    #endregion

    /// <summary>
    /// These are distinct codes, not combinable masks: 0x8001 shares the 0x8000 bit, so a bitwise
    /// test for 0x8000 would also match it.
    /// </summary>
    public enum LicenceFeature
    {
        LicenseEnvelope = 0x04, //Customized BP
        AssistantIEC80601_2_30 = 0x8000,
        AssistantYY9706_230_2_30 = 0x8001,
        LicensePlayData = 0x2000, //Insert,Play Data
    }

    public enum BPAPressureUnit
    {
        /// <summary>
        /// MmHg is 0 and KPa is 1.
        /// </summary>
        MmHg = 0,
        KPa,
    }
}
