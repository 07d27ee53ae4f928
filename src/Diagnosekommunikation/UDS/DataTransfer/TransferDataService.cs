
/*
 * Sends one TransferData block with its sequence counter through the shared AcuUdsTester and waits
 * for the received transmission. Choosing the counter value for each block is left to the caller.
 * The returned response does not depend on the received bytes.
 */
namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class TransferDataService
    {
        private AcuUdsTester _tester;

        public TransferDataService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<TransferDataResponse> ExecuteService(byte sequenceCounter, byte[] dataToTransfer)
        {
            var udsTransmission = await _tester.GetRxTransmissionFromRequest(new TransferDataRequest(sequenceCounter, dataToTransfer));

            return DecodeTransmission(udsTransmission);
        }

        /// <summary>
        /// The transmission argument is not read, so every call yields a new, empty
        /// TransferDataResponse.
        /// </summary>
        private TransferDataResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new TransferDataResponse();
        }
    }
}
