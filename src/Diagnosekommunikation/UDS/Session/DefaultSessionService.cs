/*
 * Opens the session built by DefaultSessionRequest and decodes the P2 and P2* timing values from
 * the reply. ExecuteService sends the request through the tester and hands the received
 * transmission to DecodeTransmission, which builds the response.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Session
{
    public class DefaultSessionService
    {
        private AcuUdsTester _tester;

        public DefaultSessionService(AcuUdsTester tester)
        {
            _tester = tester;
        }
        public async Task<DefaultSessionResponse> ExecuteService()
        {
            UdsRequest readRequest = new DefaultSessionRequest();
            UdsTransmission rxTransmission = await _tester.GetRxTransmissionFromRequest(readRequest);
            return DecodeTransmission(rxTransmission);
        }
        private DefaultSessionResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Bytes 2-3 are big-endian, so they are reversed before ToUInt16 on a little-endian
            // host: 0x00, 0x32 gives 50.
            UInt16 p2 = BitConverter.ToUInt16(transmission.GetDataBytes().Skip(2).Take(2).Reverse().ToArray());
            UInt16 p2star = BitConverter.ToUInt16(transmission.GetDataBytes().Skip(4).Take(2).Reverse().ToArray());
            return new DefaultSessionResponse(p2, p2star);
        }
    }
}
