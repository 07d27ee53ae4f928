/*
 * Positive reply to the fingerprint write; it carries no values, so copying into the Acu model
 * does nothing and ToString returns fixed text.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class WriteSoftwareFingerprintResponse : IdentificationResponse
    {
        public WriteSoftwareFingerprintResponse()
        {

        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {

        }

        public override string ToString()
        {
            return $"WriteSoftwareFingerprint positive response:\n" +
           $"no parameters";
        }
    }
}
