/*
 * Exposes a native library's BPA-prefixed exports to managed code as static P/Invoke bindings, and
 * wraps the exports that take raw pointers. The wrappers copy managed arrays and structs into
 * unmanaged buffers from Marshal.AllocHGlobal, make the native call, copy any results back, and
 * release their own buffers before returning. In the PlayData conversions, the native side hands
 * back its own output arrays. These are copied into new managed arrays, sized from counts the call
 * writes into PlayDataPPParameters, and then returned to the library through FreeArray. The arrays
 * and parameter struct that the conversions produce have the shapes RunPlayDataPP takes as input.
 */
using System;
using System.Runtime.InteropServices;

namespace PelbeNor
{
    /// <summary>
    /// Holds no instance state: every member is static, and the library path constant is the only
    /// field, so calls from different threads share whatever state the native library keeps.
    /// </summary>
    public class BPA700
    {
        /// <summary>
        /// Every DllImport in the class resolves against this one name when each entry point is
        /// first called, so changing it moves all bindings at once.
        /// </summary>
        const string DllFilePath = "device.wtq";

        #region 算法API
        /// <summary>
        /// The I1 return marshalling reads a one-byte native bool. The marshaller keeps the
        /// delegate passed as a function pointer alive only for the duration of this call, so if
        /// native code calls it later, the caller must hold its own reference to the delegate until
        /// then.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAInit")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool Init([MarshalAs(UnmanagedType.FunctionPtr)] ConnectedCallback connectedCb);

        /// <summary>
        /// Takes no arguments and reports nothing back, so callers get no sign of whether the
        /// release succeeded.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAFree")]
        public static extern void Free();

        /// <summary>
        /// The out struct is copied back from native memory after the call, so MODEL_INFORMATION's
        /// managed layout must match what the native side writes field for field.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetDeviceInformation")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetDeviceInformation(out MODEL_INFORMATION modelInfo);

        /// <summary>
        /// Same out-struct pattern as GetDeviceInformation, using the HW_INFORMATION layout.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetHWInformation")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetHWInformation(out HW_INFORMATION hwInfo);

        /// <summary>
        /// Declared to return IntPtr rather than string, so the marshaller takes no ownership of
        /// the native buffer and does not try to free it after converting.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetSerialNumber", CharSet = CharSet.Ansi)]
        static extern IntPtr BPAGetSerialNumber();

        /// <summary>
        /// Public wrapper that turns the raw pointer from BPAGetSerialNumber into a managed string.
        /// </summary>
        public static string GetSerialNumber()
        {
            // PtrToStringAnsi copies bytes up to the first null terminator into a new managed
            // string and returns null if the native pointer is zero.
            return Marshal.PtrToStringAnsi(BPAGetSerialNumber());
        }

        /// <summary>
        /// Only the return value is marked I1; the enable argument uses the default marshalling for
        /// bool parameters.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARebaseZero")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool RebaseZero(bool enable);

        /// <summary>
        /// portNumber is passed as a plain int with no range check here, so any validation of which
        /// port numbers exist happens on the native side.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAEnableAirPort")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool EnableAirPort(int portNumber, bool onOff);

        /// <summary>
        /// No arguments; the outcome is reported only through the one-byte bool result.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAStopTest")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool StopTest();

        /// <summary>
        /// The sampling delegate has the same lifetime concern as Init: keep a managed reference to
        /// it for as long as native code may invoke it, or it can be collected.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAStartSampling")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool StartSampling([MarshalAs(UnmanagedType.FunctionPtr)] SamplingCallback samplingCb);

        /// <summary>
        /// Counterpart to StartSampling, with the same one-byte bool result convention.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAStopSampling")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool StopSampling();

        /// <summary>
        /// Both structs are passed by reference, so they are marshalled in and then copied back
        /// after the call, and any change native code makes shows up in the caller's variables.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASetDeviceInformation")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SetDeviceInformation(ref MODEL_INFORMATION modelInfo, ref HW_INFORMATION hwInfo);

        /// <summary>
        /// Private import; the byte array is passed as a pointer to its first element, and the
        /// explicit size argument tells native code how many bytes to read.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAWriteLicenseKey")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool BPAWriteLicenseKey(byte[] data, int size);

        /// <summary>
        /// Derives the size from data.Length so the count passed to native code always matches the
        /// array; a null array throws before the native call is reached.
        /// </summary>
        public static bool WriteLicenseKey(byte[] data)
        {
            return BPAWriteLicenseKey(data, data.Length);
        }

        /// <summary>
        /// Same IntPtr-returning pattern as BPAGetSerialNumber, keeping the returned buffer owned
        /// by the native side.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetDeviceID")]
        static extern IntPtr BPAGetDeviceID();

        /// <summary>
        /// Converts the device ID pointer with PtrToStringAnsi; a zero pointer yields null rather
        /// than an empty string.
        /// </summary>
        public static string GetDeviceID()
        {
            return Marshal.PtrToStringAnsi(BPAGetDeviceID());
        }

        /// <summary>
        /// The LicenceFeature enum crosses as its underlying integral value, so its member values
        /// must match the native definitions.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPACheckLicence")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CheckLicence(LicenceFeature feature);
        #endregion

        #region Firmware Upgrade
        /// <summary>
        /// The file path uses the DllImport default ANSI string marshalling, and the three ref ints
        /// are written back after the call. The int result is returned unchanged, with no
        /// interpretation here.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAUpdateFwLoadBinFile")]
        public static extern int UpdateFwLoadBinFile(string file, ref int mainVer, ref int subVer, ref int buildVer);

        /// <summary>
        /// Takes only a progress callback, so it works on whatever state the earlier
        /// UpdateFwLoadBinFile call left in the native library.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAUpdateFwBurnBinFile")]
        public static extern int UpdateFwBurnBinFile([MarshalAs(UnmanagedType.FunctionPtr)] FlashUpdateProgressCallback progressCb);
        #endregion

        #region 空气口Firmware upgrade
        /// <summary>
        /// Parameterless; the result is the one-byte bool used throughout the class.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAUpdateAirPort")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool UpdateAirPort();

        /// <summary>
        /// Both port flags are passed by reference and read back after the call, so the caller sees
        /// the values native code writes.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetAirPortStatus")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetAirPortStatus(ref bool port1, ref bool port2);
        #endregion

        #region 实验流程API

        /// <summary>
        /// Private import that takes raw pointers; it is reached only through RunStaticPressureEx,
        /// which builds the two buffers it expects.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARunStaticPressureEx")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool BPARunStaticPressureEx(IntPtr pressure, IntPtr checkBox, int size, int time, StaticPressureExCallback cb, bool inflation);

        /// <summary>
        /// Copies the pressure steps and their per-step byte flags into unmanaged memory, runs the
        /// native static-pressure test, and frees both buffers whatever the result. For pressure
        /// {100, 200, 300} and checkbox {1, 0, 1}, size is 3 and the buffers are 24 and 3 bytes.
        /// The arrays are only read, never written back, despite being passed by ref.
        /// </summary>
        public static bool RunStaticPressureEx(ref double[] pressure, ref byte[] checkbox, int time, StaticPressureExCallback cb, bool inflation = true)
        {
            // Native code gets a single size for both buffers, so mismatched lengths are rejected
            // here before anything is allocated or sent.
            if (pressure.Length != checkbox.Length)
            {
                return false;
            }

            int size = pressure.Length;
            // Despite its name, this buffer holds the pressure doubles, eight bytes per element.
            IntPtr checkBox = Marshal.AllocHGlobal(sizeof(double) * pressure.Length);
            Marshal.Copy(pressure, 0, checkBox, pressure.Length);

            // One byte per checkbox entry, matching the byte array's element size.
            IntPtr checkBox_pBuffer = Marshal.AllocHGlobal(checkbox.Length);
            Marshal.Copy(checkbox, 0, checkBox_pBuffer, checkbox.Length);

            // The pressure buffer goes first and the flag buffer second, in the order the native
            // signature declares.
            bool ret = BPARunStaticPressureEx(checkBox, checkBox_pBuffer, size, time, cb, inflation);

            // Both buffers are released after the call returns, so the native side must not keep
            // these pointers for later use.
            Marshal.FreeHGlobal(checkBox);
            Marshal.FreeHGlobal(checkBox_pBuffer);
            return ret;
        }

        /// <summary>
        /// A single entry point that takes an untyped envelope pointer. RunBPCommonTest passes a
        /// BPCommon through it, and RunBPEnvelopeCustomized passes a BPEnvelopeCustomized.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARunBPTest")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BPARunBPTest(IntPtr envelope, BPTestCallback cb);

        /// <summary>
        /// Accepts only BPMethodType.Default and returns false for any other method before
        /// allocating anything. The struct is marshalled into an unmanaged buffer, passed to
        /// BPARunBPTest, and the buffer is freed before the native result is returned.
        /// </summary>
        public static bool RunBPCommonTest(BPCommon common, BPTestCallback cb)
        {
            // The customised envelope shape goes through RunBPEnvelopeCustomized instead, which
            // requires Linear.
            if (common.MethodType != BPMethodType.Default)
            {
                return false;
            }

            // Marshal.SizeOf gives the unmanaged layout size, which can differ from the managed
            // size, so the buffer fits what StructureToPtr writes.
            IntPtr envelope = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BPCommon)));
            // Copies exactly these seven fields into a fresh struct. Any field added to BPCommon
            // must also be added here and in the other copies of this block in the class, or it
            // will reach native code with its default value.
            BPCommon buffer = new BPCommon()
            {
                MethodType = common.MethodType,
                Systolic = common.Systolic,
                Diastolic = common.Diastolic,
                HeartRate = common.HeartRate,
                PulseVolume = common.PulseVolume,
                EnvelopSystolic = common.EnvelopSystolic,
                EnvelopDiastolic = common.EnvelopDiastolic
            };
            // Writes the struct's unmanaged form into the allocated buffer so BPARunBPTest
            // receives a pointer to it.
            Marshal.StructureToPtr(buffer, envelope, true);
            // The callback is passed directly. The envelope buffer is freed right after this call
            // returns, so the native side must finish reading it during the call.
            bool result = BPARunBPTest(envelope, cb);
            Marshal.FreeHGlobal(envelope);
            return result;
        }

        /// <summary>
        /// Requires the header's MethodType to be Linear; any other value returns false with no
        /// allocation and no native call.
        /// </summary>
        public static bool RunBPEnvelopeCustomized(BPEnvelopeCustomized envelope, BPTestCallback cb)
        {
            if (envelope.Header.MethodType != BPMethodType.Linear)
            {
                return false;
            }

            // Sized from the full customised struct, header included, in its unmanaged layout.
            IntPtr pEnv = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BPEnvelopeCustomized)));
            // Rebuilds the header field by field and then copies the eleven envelope fields; field
            // names such as MeanAriterialRate1 are used as declared.
            BPEnvelopeCustomized s = new BPEnvelopeCustomized()
            {
                Header = new BPCommon()
                {
                    MethodType = envelope.Header.MethodType,
                    Systolic = envelope.Header.Systolic,
                    Diastolic = envelope.Header.Diastolic,
                    HeartRate = envelope.Header.HeartRate,
                    PulseVolume = envelope.Header.PulseVolume,
                    EnvelopSystolic = envelope.Header.EnvelopSystolic,
                    EnvelopDiastolic = envelope.Header.EnvelopDiastolic
                },
                SettingPoint2 = envelope.SettingPoint2,
                StartPressure = envelope.StartPressure,
                MeanArterialPressure2 = envelope.MeanArterialPressure2,
                MeanArterialPressure1 = envelope.MeanArterialPressure1,
                EndPressure = envelope.EndPressure,
                SettingPoint1 = envelope.SettingPoint1,
                OffsetRate = envelope.OffsetRate,
                SystolicRate = envelope.SystolicRate,
                MeanAriterialRate2 = envelope.MeanAriterialRate2,
                MeanAriterialRate1 = envelope.MeanAriterialRate1,
                DiastolicRate = envelope.DiastolicRate
            };
            // Marshals the rebuilt struct into the buffer that BPARunBPTest reads.
            Marshal.StructureToPtr(s, pEnv, true);

            // The buffer is freed on the failure path as well as on the success path below, so no
            // allocation is left behind after either result.
            if (!BPARunBPTest(pEnv, cb))
            {
                Marshal.FreeHGlobal(pEnv);
                return false;
            }

            Marshal.FreeHGlobal(pEnv);
            return true;
        }

        /// <summary>
        /// calibrationRate is written back by reference and can then be passed to RunLeakageTest or
        /// SaveLeakageAutoSequenceTest.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetLeakageCalibrationRate")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetLeakageCalibrationRate(ref double calibrationRate);

        /// <summary>
        /// Takes a target pressure and a callback; the callback delegate must stay referenced for
        /// as long as native code may call it.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARunLeakageCalibration")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool RunLeakageCalibration(double pressure, LeakageTestCallback cb);    //calibration

        /// <summary>
        /// Takes the calibrationRate value as a plain double, so the caller supplies it, for
        /// example from GetLeakageCalibrationRate.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARunLeakageTest")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool RunLeakageTest(double pressure, int time, double calibrationRate, LeakageTestCallback cb);

        /// <summary>
        /// inflation selects the direction of the test, and the two thresholds are passed through
        /// unchanged.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARunOverpressureTest")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool RunOverpressureTest(bool inflation, double pressure, double threshold1, double threshold2, OverpressureTestCallback cb);

        /// <summary>
        /// A one-byte bool result, like the other mode switches.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASwitchToAdultMode")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SwitchToAdultMode(bool enable);

        /// <summary>
        /// Paired with Is500mlMode, which reports the current state.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASwitchTo500mlMode")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SwitchTo500mlMode(bool enable);

        /// <summary>
        /// Queries the mode that SwitchTo500mlMode sets.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAIs500mlMode")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool Is500mlMode();
        #endregion

        #region 患者自定义包络线API

        /// <summary>
        /// Raw import used by GetEnvelopeRawData; length and pressureUnit are forwarded separately
        /// from the buffers.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetEnvelopeRawData")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BPAGetEnvelopeRawData(IntPtr envelope, IntPtr dataX, IntPtr dataY, int length, int pressureUnit);

        /// <summary>
        /// Builds a copy of the envelope in unmanaged memory, asks native code to fill X and Y
        /// buffers, and on success copies every element back into the caller's arrays in place. On
        /// failure the arrays are left untouched. The buffers are sized from each array's own
        /// length, while the length argument is passed to native code unchanged.
        /// </summary>
        public static bool GetEnvelopeRawData(BPEnvelopeCustomized envelope, ref double[] dataX, ref double[] dataY, int length, int pressureUnit)
        {
            // Sized for the full customised envelope; this wrapper does not check MethodType the
            // way RunBPEnvelopeCustomized does.
            IntPtr pEnv = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BPEnvelopeCustomized)));
            // Same field-by-field copy as in RunBPEnvelopeCustomized; keep all copies in step when
            // the struct changes.
            BPEnvelopeCustomized s = new BPEnvelopeCustomized()
            {
                Header = new BPCommon()
                {
                    MethodType = envelope.Header.MethodType,
                    Systolic = envelope.Header.Systolic,
                    Diastolic = envelope.Header.Diastolic,
                    HeartRate = envelope.Header.HeartRate,
                    PulseVolume = envelope.Header.PulseVolume,
                    EnvelopSystolic = envelope.Header.EnvelopSystolic,
                    EnvelopDiastolic = envelope.Header.EnvelopDiastolic
                },
                SettingPoint2 = envelope.SettingPoint2,
                StartPressure = envelope.StartPressure,
                MeanArterialPressure2 = envelope.MeanArterialPressure2,
                MeanArterialPressure1 = envelope.MeanArterialPressure1,
                EndPressure = envelope.EndPressure,
                SettingPoint1 = envelope.SettingPoint1,
                OffsetRate = envelope.OffsetRate,
                SystolicRate = envelope.SystolicRate,
                MeanAriterialRate2 = envelope.MeanAriterialRate2,
                MeanAriterialRate1 = envelope.MeanAriterialRate1,
                DiastolicRate = envelope.DiastolicRate
            };
            Marshal.StructureToPtr(s, pEnv, true);

            // Eight bytes per element: dataX with 50 elements gets a 400-byte buffer. The buffers
            // are not cleared before the call.
            IntPtr pRawDataX = Marshal.AllocHGlobal(dataX.Length * Marshal.SizeOf(typeof(double)));
            IntPtr pRawDataY = Marshal.AllocHGlobal(dataY.Length * Marshal.SizeOf(typeof(double)));

            // All three buffers are freed on failure before returning, so the early return leaves
            // no allocation behind.
            if (!BPAGetEnvelopeRawData(pEnv, pRawDataX, pRawDataY, length, pressureUnit))
            {
                Marshal.FreeHGlobal(pEnv);
                Marshal.FreeHGlobal(pRawDataX);
                Marshal.FreeHGlobal(pRawDataY);

                return false;
            }

            // Walks dataX.Length positions and reads both buffers at the same index, so it relies
            // on dataY being at least as long as dataX.
            for (int i = 0; i < dataX.Length; ++i)
            {
                // Element i is read at byte offset 8 * i; for i = 3 that is offset 24. Each value
                // is boxed by PtrToStructure and then unboxed to double.
                dataX[i] = (double)Marshal.PtrToStructure(pRawDataX + Marshal.SizeOf(typeof(double)) * i, typeof(double));
                dataY[i] = (double)Marshal.PtrToStructure(pRawDataY + Marshal.SizeOf(typeof(double)) * i, typeof(double));
            }

            // All three buffers are released once the values have been copied into the managed
            // arrays.
            Marshal.FreeHGlobal(pEnv);
            Marshal.FreeHGlobal(pRawDataX);
            Marshal.FreeHGlobal(pRawDataY);

            return true;
        }

        /// <summary>
        /// Raw import used by SetEnvelopeRawData; the length argument travels separately from the
        /// buffers.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASetEnvelopeRawData")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BPASetEnvelopeRawData(IntPtr envelope, IntPtr dataX, IntPtr dataY, int length);

        /// <summary>
        /// The write-direction counterpart of GetEnvelopeRawData: it copies the envelope and both
        /// arrays into unmanaged memory, calls native code, and frees all three buffers on either
        /// result. Nothing is read back, so the arrays are unchanged.
        /// </summary>
        public static bool SetEnvelopeRawData(BPEnvelopeCustomized envelope, double[] dataX, double[] dataY, int length)
        {
            IntPtr pEnv = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BPEnvelopeCustomized)));
            BPEnvelopeCustomized s = new BPEnvelopeCustomized()
            {
                Header = new BPCommon()
                {
                    MethodType = envelope.Header.MethodType,
                    Systolic = envelope.Header.Systolic,
                    Diastolic = envelope.Header.Diastolic,
                    HeartRate = envelope.Header.HeartRate,
                    PulseVolume = envelope.Header.PulseVolume,
                    EnvelopSystolic = envelope.Header.EnvelopSystolic,
                    EnvelopDiastolic = envelope.Header.EnvelopDiastolic
                },
                SettingPoint2 = envelope.SettingPoint2,
                StartPressure = envelope.StartPressure,
                MeanArterialPressure2 = envelope.MeanArterialPressure2,
                MeanArterialPressure1 = envelope.MeanArterialPressure1,
                EndPressure = envelope.EndPressure,
                SettingPoint1 = envelope.SettingPoint1,
                OffsetRate = envelope.OffsetRate,
                SystolicRate = envelope.SystolicRate,
                MeanAriterialRate2 = envelope.MeanAriterialRate2,
                MeanAriterialRate1 = envelope.MeanAriterialRate1,
                DiastolicRate = envelope.DiastolicRate
            };
            // Each data buffer is sized and filled from its own array, eight bytes per double.
            Marshal.StructureToPtr(s, pEnv, true);
            IntPtr pRawDataX = Marshal.AllocHGlobal(dataX.Length * Marshal.SizeOf(typeof(double)));
            Marshal.Copy(dataX, 0, pRawDataX, dataX.Length);
            IntPtr pRawDataY = Marshal.AllocHGlobal(dataY.Length * Marshal.SizeOf(typeof(double)));
            Marshal.Copy(dataY, 0, pRawDataY, dataY.Length);

            // The length argument passes through as given and is not compared with dataX.Length or
            // dataY.Length here.
            if (!BPASetEnvelopeRawData(pEnv, pRawDataX, pRawDataY, length))
            {
                Marshal.FreeHGlobal(pEnv);
                Marshal.FreeHGlobal(pRawDataX);
                Marshal.FreeHGlobal(pRawDataY);
                return false;
            }

            Marshal.FreeHGlobal(pEnv);
            Marshal.FreeHGlobal(pRawDataX);
            Marshal.FreeHGlobal(pRawDataY);

            return true;
        }


        /// <summary>
        /// Native code writes a full BPEnvelopeCustomized into the pointer it is given for the
        /// requested method type.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetEnvelopeParam")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BPAGetEnvelopeParam(BPMethodType methodType, IntPtr envelope);

        /// <summary>
        /// Allocates an empty envelope-sized buffer, lets native code fill it, and on success
        /// replaces the caller's envelope with the struct read back from it. On failure the
        /// caller's value is left as it was.
        /// </summary>
        public static bool GetEnvelopeParam(BPMethodType methodType, ref BPEnvelopeCustomized envelope)
        {
            IntPtr pEnv = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BPEnvelopeCustomized)));

            if (!BPAGetEnvelopeParam(methodType, pEnv))
            {
                Marshal.FreeHGlobal(pEnv);
                return false;
            }

            // PtrToStructure builds a new managed struct from the unmanaged bytes, so the buffer
            // can be freed immediately afterwards.
            envelope = (BPEnvelopeCustomized)Marshal.PtrToStructure(pEnv, typeof(BPEnvelopeCustomized));

            Marshal.FreeHGlobal(pEnv);

            return true;
        }
        #endregion

        #region 单位
        /// <summary>
        /// The unit is a plain int here, while the PlayData methods use the BPAPressureUnit enum.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASetPressureUnit")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SetPressureUnit(int unit);

        /// <summary>
        /// Returns the unit code as a bare int, with no mapping to an enum on the managed side.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetPressureUnit")]
        public static extern int GetPressureUnit();
        #endregion

        #region 自动测试功能

        /// <summary>
        /// The timeout is an unsigned millisecond count, so negative values cannot be expressed.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARunFixedStaticPressure")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool RunFixedStaticPressure(double pressure, uint millisecondsTimeout, FixedStaticPressureExCallback cb);

        /// <summary>
        /// Same signature as RunFixedStaticPressure, bound to a separate native export.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARunNextFixedStaticPressure")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool RunNextFixedStaticPressure(double pressure, uint millisecondsTimeout, FixedStaticPressureExCallback cb);

        /// <summary>
        /// Private import; the wrapper below builds its two buffers.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASaveStaticPressureAutoSequence")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool BPASaveStaticPressureAutoSequence(IntPtr pressure, IntPtr checkBox, int size, int time, bool inflation, bool port1, bool port2, int order, StaticPressureExCallback cb);

        /// <summary>
        /// Follows the same steps as RunStaticPressureEx: it checks that the lengths match, copies
        /// the pressures as doubles and the flags as bytes, and calls native code. It also forwards
        /// the port flags and the order value, then frees both buffers. The arrays are not written
        /// back.
        /// </summary>
        public static bool SaveStaticPressureAutoSequence(ref double[] pressure, ref byte[] checkbox, int time, bool inflation, bool port1, bool port2, int order, StaticPressureExCallback cb)
        {
            // A length mismatch returns false before any allocation, because native code gets one
            // size for both buffers.
            if (pressure.Length != checkbox.Length)
            {
                return false;
            }

            int size = pressure.Length;
            // Holds the pressure doubles despite the name, eight bytes each.
            IntPtr checkBox = Marshal.AllocHGlobal(sizeof(double) * pressure.Length);
            Marshal.Copy(pressure, 0, checkBox, pressure.Length);

            IntPtr checkBox_pBuffer = Marshal.AllocHGlobal(checkbox.Length);
            Marshal.Copy(checkbox, 0, checkBox_pBuffer, checkbox.Length);

            bool result = BPASaveStaticPressureAutoSequence(checkBox, checkBox_pBuffer, size, time, inflation, port1, port2, order, cb);

            // Both buffers are freed whether the save succeeded or not.
            Marshal.FreeHGlobal(checkBox);
            Marshal.FreeHGlobal(checkBox_pBuffer);
            return result;
        }

        /// <summary>
        /// Public raw import taking an untyped envelope pointer; SaveBPAutoSequenceTest supplies a
        /// marshalled BPCommon.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASaveBPAutoSequenceTest")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BPASaveBPAutoSequenceTest(IntPtr envelope, bool port1, bool port2, int order, BPTestCallback cb);

        /// <summary>
        /// Mirrors RunBPCommonTest: only BPMethodType.Default is accepted. The seven BPCommon
        /// fields are copied into an unmanaged buffer, and the port flags and order are forwarded.
        /// The buffer is freed before the result is returned.
        /// </summary>
        public static bool SaveBPAutoSequenceTest(BPCommon common, bool port1, bool port2, int order, BPTestCallback cb)
        {
            if (common.MethodType != BPMethodType.Default)
            {
                return false;
            }

            // Sized with Marshal.SizeOf, the unmanaged layout size that StructureToPtr writes.
            IntPtr envelope = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BPCommon)));
            BPCommon buffer = new BPCommon()
            {
                MethodType = common.MethodType,
                Systolic = common.Systolic,
                Diastolic = common.Diastolic,
                HeartRate = common.HeartRate,
                PulseVolume = common.PulseVolume,
                EnvelopSystolic = common.EnvelopSystolic,
                EnvelopDiastolic = common.EnvelopDiastolic
            };
            Marshal.StructureToPtr(buffer, envelope, true);
            // The buffer is freed right after this call, so native code must not keep the pointer.
            bool result = BPASaveBPAutoSequenceTest(envelope, port1, port2, order, cb);
            Marshal.FreeHGlobal(envelope);
            return result;
        }

        /// <summary>
        /// Leakage variant of the saved sequences; it takes the same calibrationRate parameter as
        /// RunLeakageTest.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASaveLeakageAutoSequenceTest")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SaveLeakageAutoSequenceTest(double pressure, int time, double calibrationRate, bool port1, bool port2, int order, LeakageTestCallback cb);

        /// <summary>
        /// Overpressure variant; its parameters follow RunOverpressureTest, plus the port flags and
        /// order.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASaveOverpressureAutoSequenceTest")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SaveOverpressureAutoSequenceTest(bool inflation, double pressure, double threshold1, double threshold2, bool port1, bool port2, int order, OverpressureTestCallback cb);

        #endregion

        #region PlayData API
        /// <summary>
        /// The conversion wrappers give every output pointer they received from native code back
        /// through this call. Marshal.FreeHGlobal releases only memory from AllocHGlobal, so the
        /// two release paths must not be mixed.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAFreeArray")]
        public static extern void FreeArray(IntPtr array);


        /// <summary>
        /// Seven output arrays come back as out pointers and four scalars come back as out ints.
        /// The parameters struct is passed by reference, both as input and as the place where
        /// native code reports the output counts.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAConvertPlayDataDataAuto")]
        public static extern PlayDataError BPAConvertPlayDataDataAuto(uint heartRate, uint sampleRate, uint totalPoints, BPAPressureUnit unit,
                                                                                IntPtr data, double pulseVolume, out IntPtr PT, out IntPtr PPPressure,
                                                                                out IntPtr PPAmplitude, out IntPtr valleysIndex, out IntPtr peaksIndex,
                                                                                ref PlayDataPPParameters parameters, out IntPtr oriPT, out IntPtr oriPP,
                                                                                out int cuttedStartIndex, out int cuttedEndIndex, out int detectType,
                                                                                out int rangeStartIndex, out int bigPeakEndOffset);

        /// <summary>
        /// Sends the raw float samples to native code and receives seven native arrays. It copies
        /// each into a new managed array sized from parameters.TotalPoints or
        /// parameters.ValleyIndexLength, releases the native arrays, and returns the native error
        /// code. The heart rate input comes from parameters.HeartRate rather than from a separate
        /// argument. The native cuttedEndIndex output lands in the maxValueIndex argument.
        /// </summary>
        public static PlayDataError ConvertPlayDataDataAuto(uint sampleRate,
                                                            uint totalPoints,
                                                            BPAPressureUnit pressureUnit,
                                                            float[] rawData,
                                                            double pulseVolume,
                                                            ref float[] PT,
                                                            ref float[] PPPressure,
                                                            ref float[] PPAmplitude,
                                                            ref int[] valleysIndex,
                                                            ref int[] peaksIndex,
                                                            ref PlayDataPPParameters parameters,
                                                            ref float[] oriPT,
                                                            ref float[] oriPP,
                                                            ref int cuttedStartIndex,
                                                            ref int maxValueIndex,
                                                            ref int detectTYpe,
                                                            ref int rangeStartIndex,
                                                            ref int bigPeakEndOffset)
        {
            // 光电数据转换
            IntPtr PTptr = Marshal.AllocHGlobal(rawData.Length * Marshal.SizeOf(typeof(float)));
            // The input buffer is sized and filled from rawData.Length; totalPoints is passed to
            // native code as a separate value.
            Marshal.Copy(rawData, 0, PTptr, rawData.Length);

            // 执行BPAConvertPlayDataDataAuto
            IntPtr new_out_PT, new_out_PPPressure, new_out_PPAmplitude, new_out_valleysIndex, new_out_peaksIndex, new_out_oriPT, new_out_oriPP;
            // parameters is read for HeartRate and also passed by ref, so after this call it holds
            // the counts that the copies below rely on.
            PlayDataError err = BPAConvertPlayDataDataAuto(parameters.HeartRate, sampleRate, totalPoints,
                                                            pressureUnit, PTptr, pulseVolume, out new_out_PT,
                                                            out new_out_PPPressure, out new_out_PPAmplitude, out new_out_valleysIndex,
                                                            out new_out_peaksIndex, ref parameters, out new_out_oriPT, out new_out_oriPP, out cuttedStartIndex,
                                                            out maxValueIndex, out detectTYpe, out rangeStartIndex, out bigPeakEndOffset);

            // A zero PT pointer is treated as no output at all: only the input buffer is freed,
            // the ref arrays keep their old contents, and the native error code is returned.
            if (new_out_PT == IntPtr.Zero)
            {
                Marshal.FreeHGlobal(PTptr);
                return err;
            }

            // From here on, the copies run whenever PT is non-zero, even if err reports a problem,
            // so callers must check err as well. The other six pointers are read without checks of
            // their own, so native code has to return all of them whenever it returns PT.
            PT = new float[(int)parameters.TotalPoints];
            Marshal.Copy(new_out_PT, PT, 0, (int)parameters.TotalPoints);

            // Sized one less than ValleyIndexLength. For ValleyIndexLength 11, valleysIndex gets
            // 11 entries and PPPressure, PPAmplitude, peaksIndex and oriPP get 10 each. A
            // ValleyIndexLength of 0 makes this length -1, and the array allocation throws.
            PPPressure = new float[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_PPPressure, PPPressure, 0, (int)parameters.ValleyIndexLength - 1);

            PPAmplitude = new float[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_PPAmplitude, PPAmplitude, 0, (int)parameters.ValleyIndexLength - 1);

            // The only valley-based array with the full ValleyIndexLength entries.
            valleysIndex = new int[(int)parameters.ValleyIndexLength];
            Marshal.Copy(new_out_valleysIndex, valleysIndex, 0, (int)parameters.ValleyIndexLength);

            peaksIndex = new int[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_peaksIndex, peaksIndex, 0, (int)parameters.ValleyIndexLength - 1);

            // Sized from TotalPoints like PT; with TotalPoints 5000, both receive 5000 floats.
            oriPT = new float[(int)parameters.TotalPoints];
            Marshal.Copy(new_out_oriPT, oriPT, 0, (int)parameters.TotalPoints);

            oriPP = new float[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_oriPP, oriPP, 0, (int)parameters.ValleyIndexLength - 1);

            // Every native array is released only after all of the copies have finished, because
            // Marshal.Copy reads straight from these pointers.
            FreeArray(new_out_PT);
            FreeArray(new_out_PPPressure);
            FreeArray(new_out_PPAmplitude);
            FreeArray(new_out_valleysIndex);
            FreeArray(new_out_peaksIndex);
            FreeArray(new_out_oriPT);
            FreeArray(new_out_oriPP);

            // The input buffer is freed last, on the same success path that returned the results.
            Marshal.FreeHGlobal(PTptr);
            return err;
        }

        /// <summary>
        /// Like BPAConvertPlayDataDataAuto, but it takes an explicit startIndex and endIndex window
        /// and returns only the two cut indices as scalars.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAConvertPlayDataData")]
        public static extern PlayDataError BPAConvertPlayDataData(uint heartRate, uint sampleRate, uint totalPoints, BPAPressureUnit unit,
                                                                                IntPtr data, double pulseVolume, uint startIndex, uint endIndex, out IntPtr PT, out IntPtr result_pressure,
                                                                                out IntPtr result_amplitude, out IntPtr valleysIndex, out IntPtr peaksIndex,
                                                                                ref PlayDataPPParameters result_param, out IntPtr oriPT, out IntPtr oriPP,
                                                                                out int cuttedStartIndex, out int cuttedEndIndex);

        /// <summary>
        /// Same flow as ConvertPlayDataDataAuto: raw samples are copied in, seven native arrays are
        /// copied out using the counts written into parameters, and those arrays are released
        /// through FreeArray. The difference is that the caller picks the start and end indices
        /// instead of the automatic variant's extra outputs.
        /// </summary>
        public static PlayDataError ConvertPlayDataData(uint sampleRate,
                                                            uint totalPoints,
                                                            BPAPressureUnit pressureUint,
                                                            float[] rawData,
                                                            double pulseVolume,
                                                            uint startIndex,
                                                            uint endIndex,
                                                            ref float[] PT,
                                                            ref float[] PPPressure,
                                                            ref float[] PPAmplitude,
                                                            ref int[] valleysIndex,
                                                            ref int[] peaksIndex,
                                                            ref PlayDataPPParameters parameters,
                                                            ref float[] oriPT,
                                                            ref float[] oriPP,
                                                            ref int cuttedStartIndex,
                                                            ref int cuttedEndIndex)
        {
            // 光电数据转换
            IntPtr PTptr = Marshal.AllocHGlobal(rawData.Length * Marshal.SizeOf(typeof(float)));
            // Sized from rawData.Length, independent of the totalPoints argument.
            Marshal.Copy(rawData, 0, PTptr, rawData.Length);

            // 执行BPAConvertPlayDataData
            IntPtr new_out_PT, new_out_PPPressure, new_out_PPAmplitude, new_out_valleysIndex, new_out_peaksIndex, new_out_oriPT, new_out_oriPP;
            // parameters.HeartRate is an input, and the same struct receives TotalPoints and
            // ValleyIndexLength on return.
            PlayDataError err = BPAConvertPlayDataData(parameters.HeartRate, sampleRate, totalPoints,
                                                            pressureUint, PTptr, pulseVolume, startIndex, endIndex, out new_out_PT,
                                                            out new_out_PPPressure, out new_out_PPAmplitude, out new_out_valleysIndex,
                                                            out new_out_peaksIndex, ref parameters, out new_out_oriPT,
                                                            out new_out_oriPP, out cuttedStartIndex, out cuttedEndIndex);

            // As in the automatic variant, only the PT pointer is tested; a zero value returns err
            // and leaves every ref array as it was.
            if (new_out_PT == IntPtr.Zero)
            {
                Marshal.FreeHGlobal(PTptr);
                return err;
            }

            // Copies run whenever PT is non-zero, whatever err holds. The array sizes follow the
            // same rule: TotalPoints for the two full-length arrays, ValleyIndexLength for
            // valleysIndex, and one less for the rest.
            PT = new float[(int)parameters.TotalPoints];
            Marshal.Copy(new_out_PT, PT, 0, (int)parameters.TotalPoints);

            PPPressure = new float[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_PPPressure, PPPressure, 0, (int)parameters.ValleyIndexLength - 1);

            PPAmplitude = new float[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_PPAmplitude, PPAmplitude, 0, (int)parameters.ValleyIndexLength - 1);

            valleysIndex = new int[(int)parameters.ValleyIndexLength];
            Marshal.Copy(new_out_valleysIndex, valleysIndex, 0, (int)parameters.ValleyIndexLength);

            peaksIndex = new int[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_peaksIndex, peaksIndex, 0, (int)parameters.ValleyIndexLength - 1);

            oriPT = new float[(int)parameters.TotalPoints];
            Marshal.Copy(new_out_oriPT, oriPT, 0, (int)parameters.TotalPoints);

            oriPP = new float[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_oriPP, oriPP, 0, (int)parameters.ValleyIndexLength - 1);

            // The seven native arrays are handed back through FreeArray once they have all been
            // copied.
            FreeArray(new_out_PT);
            FreeArray(new_out_PPPressure);
            FreeArray(new_out_PPAmplitude);
            FreeArray(new_out_valleysIndex);
            FreeArray(new_out_peaksIndex);
            FreeArray(new_out_oriPT);
            FreeArray(new_out_oriPP);

            Marshal.FreeHGlobal(PTptr);
            return err;
        }

        /// <summary>
        /// Takes precomputed arrays and their lengths and returns only the amplitude, valley and
        /// peak index arrays, with counts reported through result_param.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAConvertByPPPTPlayDataData")]
        public static extern PlayDataError BPAConvertByPPPTPlayDataData(uint heartRate, uint sampleRate, uint ptLength, IntPtr ptData, uint ppLength, IntPtr ppData,
                                                                                out IntPtr result_amplitude, out IntPtr valleysIndex, out IntPtr peaksIndex,
                                                                                ref PlayDataPPParameters result_param);

        /// <summary>
        /// Copies both input float arrays into unmanaged memory and passes their own lengths as the
        /// native lengths. It receives three native arrays, copies them into managed arrays sized
        /// from parameters.ValleyIndexLength, and then releases both the native arrays and its own
        /// buffers.
        /// </summary>
        public static PlayDataError ConvertByPPPTPlayDataData(uint sampleRate,
                                                                        float[] ptData,
                                                                        float[] ppData,
                                                                        ref float[] PPAmplitude,
                                                                        ref int[] valleysIndex,
                                                                        ref int[] peaksIndex,
                                                                        ref PlayDataPPParameters parameters)
        {
            // 光电数据转换
            IntPtr PTptr = Marshal.AllocHGlobal(ptData.Length * Marshal.SizeOf(typeof(float)));
            Marshal.Copy(ptData, 0, PTptr, ptData.Length);

            IntPtr PPptr = Marshal.AllocHGlobal(ppData.Length * Marshal.SizeOf(typeof(float)));
            Marshal.Copy(ppData, 0, PPptr, ppData.Length);

            // 执行BPAConvertByPPPTPlayDataData
            IntPtr new_out_PPAmplitude, new_out_valleysIndex, new_out_peaksIndex;
            // The lengths are cast from each array's Length, so the counts always match the
            // buffers just filled.
            PlayDataError err = BPAConvertByPPPTPlayDataData(parameters.HeartRate, sampleRate, (uint)ptData.Length, PTptr, (uint)ppData.Length, PPptr,
                                                                    out new_out_PPAmplitude, out new_out_valleysIndex,
                                                                    out new_out_peaksIndex, ref parameters);

            // Unlike the two conversions above, all three output pointers are tested. If any one
            // is zero, both input buffers are freed and err is returned with the ref arrays
            // unchanged.
            if (new_out_PPAmplitude == IntPtr.Zero || new_out_valleysIndex == IntPtr.Zero || new_out_peaksIndex == IntPtr.Zero)
            {
                Marshal.FreeHGlobal(PTptr);
                Marshal.FreeHGlobal(PPptr);
                return err;
            }

            // For ValleyIndexLength 8, PPAmplitude and peaksIndex get 7 entries each and
            // valleysIndex gets 8.
            PPAmplitude = new float[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_PPAmplitude, PPAmplitude, 0, (int)parameters.ValleyIndexLength - 1);

            peaksIndex = new int[(int)parameters.ValleyIndexLength - 1];
            Marshal.Copy(new_out_peaksIndex, peaksIndex, 0, (int)parameters.ValleyIndexLength - 1);

            valleysIndex = new int[(int)parameters.ValleyIndexLength];
            Marshal.Copy(new_out_valleysIndex, valleysIndex, 0, (int)parameters.ValleyIndexLength);

            // The native arrays go back through FreeArray, and the two input buffers from
            // AllocHGlobal are freed separately below.
            FreeArray(new_out_PPAmplitude);
            FreeArray(new_out_valleysIndex);
            FreeArray(new_out_peaksIndex);

            Marshal.FreeHGlobal(PTptr);
            Marshal.FreeHGlobal(PPptr);

            return err;
        }


        /// <summary>
        /// Each pointer is paired with its own length argument, and the parameters struct is passed
        /// as a raw pointer rather than by ref.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPARunPlayDataPP")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BPARunPlayDataPP(BPAPressureUnit pressureUint, IntPtr PT, uint PTLength, IntPtr peakPressure, IntPtr pulseAmpiltude, uint PPLength, IntPtr valleysIndex, IntPtr peaksIndex, uint ValleysIndexLength, IntPtr param, PlayDataCallback cb);

        /// <summary>
        /// Copies five arrays and a scaled copy of the parameters into unmanaged memory, runs
        /// native playback with the callback, and frees all six buffers after the call. Only
        /// peakPressure and pulseAmpiltude are checked to have equal lengths; valleysIndex and
        /// peaksIndex pass with whatever lengths they have.
        /// </summary>
        public static bool RunPlayDataPP(BPAPressureUnit pressureUint, float[] PT, float[] peakPressure, float[] pulseAmpiltude, int[] valleysIndex, int[] peaksIndex, PlayDataPPParameters param, PlayDataCallback cb)
        {
            // peakPressure.Length becomes the single PPLength shared by both arrays, which is why
            // the two must match.
            if (peakPressure.Length != pulseAmpiltude.Length)
            {
                return false;
            }

            // Four bytes per float; PT with 1000 samples gets a 4000-byte buffer.
            IntPtr PTPointer = Marshal.AllocHGlobal(sizeof(float) * PT.Length);
            Marshal.Copy(PT, 0, PTPointer, PT.Length);

            IntPtr ppPointer = Marshal.AllocHGlobal(sizeof(float) * peakPressure.Length);
            Marshal.Copy(peakPressure, 0, ppPointer, peakPressure.Length);

            IntPtr paPointer = Marshal.AllocHGlobal(sizeof(float) * pulseAmpiltude.Length);
            Marshal.Copy(pulseAmpiltude, 0, paPointer, pulseAmpiltude.Length);

            // The index buffers use four bytes per int, matching how the conversion methods return
            // them as int arrays.
            IntPtr valleysPointer = Marshal.AllocHGlobal(sizeof(int) * valleysIndex.Length);
            Marshal.Copy(valleysIndex, 0, valleysPointer, valleysIndex.Length);

            IntPtr peaksPointer = Marshal.AllocHGlobal(sizeof(int) * peaksIndex.Length);
            Marshal.Copy(peaksIndex, 0, peaksPointer, peaksIndex.Length);

            // PulseVolume is multiplied by 100 before marshalling: a value of 2 is sent as 200.
            param.PulseVolume *= 100;
            IntPtr paramPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PlayDataPPParameters)));
            // Sized by Marshal.SizeOf, the unmanaged layout size that StructureToPtr writes.
            Marshal.StructureToPtr(param, paramPointer, true);

            // valleysIndex.Length is passed as ValleysIndexLength, while peaksIndex is sent with
            // no length of its own.
            bool result = BPARunPlayDataPP(pressureUint, PTPointer, (uint)PT.Length, ppPointer, paPointer, (uint)peakPressure.Length, valleysPointer, peaksPointer, (uint)valleysIndex.Length, paramPointer, cb);

            // All six buffers are freed once the call returns, so native code must have finished
            // reading them by then.
            Marshal.FreeHGlobal(PTPointer);
            Marshal.FreeHGlobal(ppPointer);
            Marshal.FreeHGlobal(paPointer);
            Marshal.FreeHGlobal(valleysPointer);
            Marshal.FreeHGlobal(peaksPointer);
            Marshal.FreeHGlobal(paramPointer);

            return result;
        }


        /// <summary>
        /// Sets a limit on the number of auto-sequence entries, passed as a plain int.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAMaxNumberAutoSequence")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MaxNumberAutoSequence(int max);


        /// <summary>
        /// Parameterless, with the usual one-byte bool result.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASwitchDeviceMainMode")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SwitchDeviceMainMode();

        /// <summary>
        /// Returns a raw pointer so the marshaller does not take ownership of the native string.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetMatchConvertToolVersion")]
        static extern IntPtr BPAGetMatchConvertToolVersion();

        /// <summary>
        /// A zero pointer from native code yields null here rather than an empty string.
        /// </summary>
        public static string GetMatchConvertToolVersion()
        {
            return Marshal.PtrToStringAnsi(BPAGetMatchConvertToolVersion());
        }

        /// <summary>
        /// Returns a bare int count, which SetPlayDataTrialTimes writes.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetPlayDataTrialTimes")]
        public static extern int GetPlayDataTrialTimes();

        /// <summary>
        /// Counterpart of GetPlayDataTrialTimes.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPASetPlayDataTrialTimes")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SetPlayDataTrialTimes(int times);

        /// <summary>
        /// Returns the version as a native pointer plus a separate length instead of relying only
        /// on null termination.
        /// </summary>
        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "BPAGetConvertToolVersion")]
        public static extern PlayDataError BPAGetConvertToolVersion(out IntPtr version, out int length);

        /// <summary>
        /// Reads the native version string and trims it to the reported length. A zero pointer
        /// returns InvalidArgument and leaves version unchanged, even if err held another code.
        /// Otherwise version is set and the native error code is returned, so version can be
        /// assigned even when err signals failure.
        /// </summary>
        public static PlayDataError GetConvertToolVersion(ref string version)
        {
            int length = 0;
            IntPtr versionPtr;
            // versionPtr and length are both assigned by the native call; length is initialised
            // only because it is a local.
            PlayDataError err = BPAGetConvertToolVersion(out versionPtr, out length);

            string tempVersion = Marshal.PtrToStringAnsi(versionPtr);
            // PtrToStringAnsi returns null only for a zero pointer, so this branch means native
            // code supplied no string.
            if (tempVersion == null)
            {
                return PlayDataError.InvalidArgument;
            }
            else
            {
                // The string is read up to its null terminator and then cut to length if it is
                // longer: a 7-character string with length 5 keeps its first 5 characters, and a
                // shorter string is kept whole.
                version = tempVersion.Length > length ? tempVersion.Substring(0, length) : tempVersion;
            }

            return err;
        }
        #endregion
    }
}
