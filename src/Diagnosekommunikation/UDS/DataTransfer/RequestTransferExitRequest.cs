
/*
 * Builds a RequestTransferExit request. Only the service identifier is assigned here.
 */
namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class RequestTransferExitRequest : UdsRequest
    {
        public RequestTransferExitRequest()
        {
            ServiceID = ServiceIdentifier.RequestTransferExit;
        }
    }
}
