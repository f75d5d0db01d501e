/*
 * Wraps four licence features as boolean properties, each passing its own LicenceFeature value to
 * BPA700.CheckLicence; nothing is cached, so two reads of one flag may differ.
 */
using PelbeNor;

namespace MivoZa
{
    /// <summary>
    /// Licensed features, asked of the device on every read: false while disconnected or not
    /// licensed.
    /// </summary>
    public static class Licence
    {
        /// <summary>
        /// Not read in this class; as a const, the value 3 is copied into each caller when that
        /// caller is compiled.
        /// </summary>
        public const int MaxPlayDataTrialTimes = 3;

        public static bool SupportEnvelope
        {
            get { return BPA700.CheckLicence(LicenceFeature.LicenseEnvelope); }
        }

        public static bool SupportPlayData
        {
            get { return BPA700.CheckLicence(LicenceFeature.LicensePlayData); }
        }

        public static bool SupportAssistantIEC80601
        {
            get { return BPA700.CheckLicence(LicenceFeature.AssistantIEC80601_2_30); }
        }

        public static bool SupportAssistantYY9706_230
        {
            get { return BPA700.CheckLicence(LicenceFeature.AssistantYY9706_230_2_30); }
        }
    }
}

namespace MivoZa.AssistantViewer { }
namespace MivoZa.AssistantService { }
