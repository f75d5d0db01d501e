namespace PrivoTo
{
    /// <summary>
    /// Index into ParametersDefault.PulseVolume and HeartRate; the opposite order of
    /// UtilConfig.AssistantAdult and AssistantNenotal.
    /// </summary>
    public enum BodyModeEnum { Adult = 0, Neonatal = 1 }

    public enum PressureUnitEnum { mmHg = 0, KPa = 1 }

    public enum PressureUnit { mmHg = 0, kPa = 1 }

    public enum PumpPortEnum { Port1 = 0, Port2 = 1 }

    /// <summary>
    /// The blood-pressure test's type code returned by BPTestControl.GetTestType.
    /// </summary>
    public enum DeviceTypeEnum { BPA700 = 1 }

    public enum TestType { StaticPressure = 0, BloodPressure = 1, LeakageTest = 2, Overpressure = 3, RecordData = 4, PlayData = 5 }
}
