

namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class RequestTransferExitResponse : UdsResponse
    {
        public RequestTransferExitResponse() { }


        public override string ToString()
        {
            return string.Format("RequestTransferExit positive response\n");
        }
    }
}
