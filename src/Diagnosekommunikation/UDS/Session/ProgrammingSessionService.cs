/*
 * Opens the session built by ProgrammingSessionRequest and wraps the reply's timing values.
 * ExecuteService sends the request through the tester and awaits the received transmission.
 * DecodeTransmission reads two big-endian 16-bit values and passes them, widened to int, to
 * ProgrammingSessionResponse.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Session
{
    public class ProgrammingSessionService
    {
        private AcuUdsTester _tester;

        public ProgrammingSessionService(AcuUdsTester tester)
        {
            _tester = tester;
        }
        public async Task<ProgrammingSessionResponse> ExecuteService()
        {
            UdsRequest readRequest = new ProgrammingSessionRequest();
            UdsTransmission rxTransmission = await _tester.GetRxTransmissionFromRequest(readRequest);
            return DecodeTransmission(rxTransmission);
        }
        private ProgrammingSessionResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Data bytes 2-3 give P2 and bytes 4-5 give P2*; for example, 0x00, 0x19 gives 25.
            UInt16 p2 = BitConverter.ToUInt16(transmission.GetDataBytes().Skip(2).Take(2).Reverse().ToArray());
            UInt16 p2star = BitConverter.ToUInt16(transmission.GetDataBytes().Skip(4).Take(2).Reverse().ToArray());
            return new ProgrammingSessionResponse(p2, p2star);
        }
    }
}
