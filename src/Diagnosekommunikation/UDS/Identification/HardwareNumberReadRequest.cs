/*
 * Builds the ReadDataByIdentifier request for the hardware number, SubID bytes 0xF1 0x92.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class HardwareNumberReadRequest : UdsRequest
    {
        public HardwareNumberReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] { 0xF1, 0x92 };
        }
    }
}
