/*
 * Opens the session built by ExtendedSessionRequest and returns its timing values. ExecuteService
 * awaits the tester's reply to that request, and DecodeTransmission reads P2 from data bytes 2-3
 * and P2* from bytes 4-5.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Session
{
    public class ExtendedSessionService
    {
        private AcuUdsTester _tester;

        public ExtendedSessionService(AcuUdsTester tester)
        {
            _tester = tester;
        }
        public async Task<ExtendedSessionResponse> ExecuteService()
        {
            UdsRequest readRequest = new ExtendedSessionRequest();
            UdsTransmission rxTransmission = await _tester.GetRxTransmissionFromRequest(readRequest);
            return DecodeTransmission(rxTransmission);
        }
        private ExtendedSessionResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Each pair is reversed to read it big-endian: 0x13, 0x88 becomes 0x1388, which is
            // 5000.
            UInt16 p2 = BitConverter.ToUInt16(transmission.GetDataBytes().Skip(2).Take(2).Reverse().ToArray());
            UInt16 p2star = BitConverter.ToUInt16(transmission.GetDataBytes().Skip(4).Take(2).Reverse().ToArray());
            return new ExtendedSessionResponse(p2, p2star);
        }
    }
}
