
/*
 * Sends a RequestTransferExit request through the shared AcuUdsTester and waits for the received
 * transmission. The request takes no arguments, and the returned response does not depend on the
 * received bytes.
 */
namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class RequestTransferExitService
    {
        private AcuUdsTester _tester;

        public RequestTransferExitService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<RequestTransferExitResponse> ExecuteService()
        {
            var udsTransmission = await _tester.GetRxTransmissionFromRequest(new RequestTransferExitRequest());

            return DecodeTransmission(udsTransmission);
        }

        /// <summary>
        /// The transmission argument is not read, so the result is always a new, empty
        /// RequestTransferExitResponse.
        /// </summary>
        private RequestTransferExitResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new RequestTransferExitResponse();
        }

    }
}
