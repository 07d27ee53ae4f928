/*
 * Defines the ECU reset request, sending one SubID byte, 0x01, with the EcuReset service ID.
 */
namespace Diagnosekommunikation.UDS.EcuReset
{
    public class HardwareResetRequest : UdsRequest
    {
        public HardwareResetRequest() : base()
        {
            ServiceID = ServiceIdentifier.EcuReset;
            SubID = new byte[] {0x01};
        }
    }
}
