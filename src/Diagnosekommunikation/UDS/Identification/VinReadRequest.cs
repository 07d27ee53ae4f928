/*
 * Builds the ReadDataByIdentifier request for the VIN, SubID bytes 0xF1 0x90.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class VinReadRequest : UdsRequest
    {
        public VinReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] { 0xF1, 0x90 };
        }
    }
}
