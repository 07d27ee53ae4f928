/*
 * Response for the CommunicationControl request with no decoded content: copying to the model does
 * nothing, and ToString is empty.
 */
namespace Diagnosekommunikation.UDS.CommunicationControl
{
    public class EnableRxAndDisableTxResponse : DynamicDataResponse
    {
        public EnableRxAndDisableTxResponse()
        {
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
        }

        public override string ToString()
        {
            return "";
        }
    }
}
