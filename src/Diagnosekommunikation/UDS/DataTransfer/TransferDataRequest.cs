
/*
 * Builds a TransferData request. The caller's sequence counter becomes the single sub-function
 * byte, and the data block becomes the parameters.
 */
namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class TransferDataRequest : UdsRequest
    {
        public TransferDataRequest(byte sequenceCounter, byte[] dataToTransfer)
        {
            ServiceID = ServiceIdentifier.TransferData;
            SubID = [sequenceCounter];

            Parameters = dataToTransfer;

        }
    }
}
