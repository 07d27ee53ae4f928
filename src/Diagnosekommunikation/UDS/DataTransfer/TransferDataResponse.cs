

namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class TransferDataResponse : UdsResponse
    {
        public TransferDataResponse() { }


        public override string ToString()
        {
            return string.Format("TransferData positive response\n");
        }
    }
}
