/*
 * Builds a CommunicationControl request that sets the control type and the communication type to
 * 0x01.
 */
namespace Diagnosekommunikation.UDS.CommunicationControl
{
    public class EnableRxAndDisableTxRequest : UdsRequest
    {
        public EnableRxAndDisableTxRequest(bool positiveResponseRequired)
        {
            ServiceID = ServiceIdentifier.CommunicationControl;
            SubID = new byte[2] { 0x01, 0x01 };
        }
    }
}
