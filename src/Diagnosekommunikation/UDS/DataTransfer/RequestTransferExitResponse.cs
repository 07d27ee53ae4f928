

/*
 * Positive response for RequestTransferExit. It carries no data and only supplies a fixed text for
 * display.
 */
namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class RequestTransferExitResponse : UdsResponse
    {
        public RequestTransferExitResponse() { }


        public override string ToString()
        {
            return "RequestTransferExit positive response\n";
        }
    }
}
