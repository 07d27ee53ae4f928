/*
 * Carries the application software version text and writes it into the Acu model's
 * ApplicationSoftwareVersion when copied; ToString gives a two-line summary.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class ApplicationSoftwareVersionReadResponse : IdentificationResponse
    {
        public string ApplicationSoftwareVersion { get; private set; }

        public ApplicationSoftwareVersionReadResponse(string appSwVersion)
        {
            ApplicationSoftwareVersion = appSwVersion;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.ApplicationSoftwareVersion = ApplicationSoftwareVersion;
        }

        public override string ToString()
        {
            // No trailing newline, unlike the fault-memory responses.
            return $"ApplicationSoftwareVersionRead positive response:\n" +
           $"Application software version = {ApplicationSoftwareVersion}";
        }
    }
}
