/*
 * Sends a RequestDownload request through the shared AcuUdsTester and waits for the received
 * transmission. The caller passes the start address and size straight through to
 * RequestDownloadRequest. The returned response is built without reading any received byte, so it
 * holds no data.
 */
using System;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class RequestDownloadService
    {
        private AcuUdsTester _tester;

        public RequestDownloadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<RequestDownloadResponse> ExecuteService(uint startAddressInHex, uint dataSizeInByte)
        {
            var udsTransmission = await _tester.GetRxTransmissionFromRequest(new RequestDownloadRequest(startAddressInHex, dataSizeInByte));

            return DecodeTransmission(udsTransmission);
        }

        /// <summary>
        /// The transmission argument is ignored, and every call returns a fresh, empty
        /// RequestDownloadResponse.
        /// </summary>
        private RequestDownloadResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new RequestDownloadResponse();
        }
    }
}
