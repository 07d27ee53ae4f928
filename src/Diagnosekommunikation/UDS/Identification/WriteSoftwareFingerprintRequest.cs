/*
 * Builds the WriteDataByIdentifier request for SubID 0xF1 0x5A with a repeated seven-byte
 * fingerprint.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class WriteSoftwareFingerprintRequest : UdsRequest
    {
        public WriteSoftwareFingerprintRequest(byte day, byte month, byte year, 
           byte majorVersion, byte minorVersion, byte buildVersion, byte revision) 
            : base()
        {
            ServiceID = ServiceIdentifier.WriteDataByIdentifier;
            SubID = new byte[] { 0xF1, 0x5A};
            // Year, month and day lead each copy, unlike the argument order: day 1, month 2, year
            // 3 gives 03 02 01 ..., 21 bytes in all.
            Parameters = new byte[]
            {
                year, month, day, majorVersion, minorVersion, buildVersion, revision,
                year, month, day, majorVersion, minorVersion, buildVersion, revision,
                year, month, day, majorVersion, minorVersion, buildVersion, revision
            };
        }
    }
}
