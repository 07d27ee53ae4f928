/*
 * Builds a SecurityAccess request whose sub-function byte is fixed at 0x11.
 */
namespace Diagnosekommunikation.UDS.SecurityAccess
{
    public class RequestSeedRequest : UdsRequest
    {
        public RequestSeedRequest() {
            ServiceID = ServiceIdentifier.SecurityAccess;
            SubID = [0x11];
        }
    }
}
