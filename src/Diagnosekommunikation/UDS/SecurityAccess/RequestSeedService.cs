/*
 * Sends a seed request through the tester and waits for the received transmission. It then turns
 * data bytes 2 and 3 of that transmission into a RequestSeedResponse.
 */
using System;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.SecurityAccess
{
    public class RequestSeedService
    {
        private AcuUdsTester _tester;

        public RequestSeedService(AcuUdsTester tester)
        {
            _tester = tester;
        }
        public async Task<RequestSeedResponse> ExecuteService()
        {
            UdsRequest readRequest = new RequestSeedRequest();
            UdsTransmission rxTransmission = await _tester.GetRxTransmissionFromRequest(readRequest);
            return DecodeTransmission(rxTransmission);
        }
        private RequestSeedResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Index 2 is taken as the high byte and index 3 as the low byte. A transmission with
            // fewer than four data bytes throws on indexing.
            byte seedHighByte = transmission.GetDataBytes()[2];
            byte seedLowByte = transmission.GetDataBytes()[3];
            return new RequestSeedResponse(seedHighByte, seedLowByte);
        }
    }
}
