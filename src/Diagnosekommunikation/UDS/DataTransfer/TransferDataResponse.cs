

/*
 * Positive response for TransferData. It carries no data and only supplies a fixed text for
 * display.
 */
namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class TransferDataResponse : UdsResponse
    {
        public TransferDataResponse() { }


        public override string ToString()
        {
            return "TransferData positive response\n";
        }
    }
}
