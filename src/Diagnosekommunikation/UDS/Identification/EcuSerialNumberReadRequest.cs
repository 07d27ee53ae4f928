/*
 * Builds the ReadDataByIdentifier request for the ECU serial number, SubID bytes 0xF1 0x8C.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class EcuSerialNumberReadRequest : UdsRequest
    {
        public EcuSerialNumberReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] { 0xF1, 0x8C };
        }
    }
}
