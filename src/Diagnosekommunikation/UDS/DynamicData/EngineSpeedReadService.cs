/*
 * Reads engine speed from the ACU. One EngineSpeedReadRequest goes through AcuUdsTester, and the
 * awaited reply is decoded into an EngineSpeedReadResponse.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EngineSpeedReadService : IReadService<EngineSpeedReadResponse>
    {
        private AcuUdsTester _tester;

        public EngineSpeedReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<EngineSpeedReadResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new EngineSpeedReadRequest());
            return DecodeTransmission(transmission);
        }

        private EngineSpeedReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Two big-endian floats sit at offsets 3 and 7, so the reply needs at least 11 data
            // bytes. For example, bytes 45 3B 80 00 reverse to 00 80 3B 45 and read as 3000.0.
            float engineSpeed = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray(), 0);
            float engineSpeedPwm = BitConverter.ToSingle(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray(), 0);
            return new EngineSpeedReadResponse(engineSpeed, engineSpeedPwm);
        }
    }
}
