/*
 * Reads fuel and urea tank levels from the ACU by sending a FluidLevelsReadRequest through
 * AcuUdsTester and decoding three floats from the awaited reply into a FluidLevelsReadResponse.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class FluidLevelsReadService : IReadService<FluidLevelsReadResponse>
    {
        private AcuUdsTester _tester;

        public FluidLevelsReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<FluidLevelsReadResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new FluidLevelsReadRequest());
            return DecodeTransmission(transmission);
        }

        private FluidLevelsReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Offsets 3, 7 and 11 must match the constructor order: fuel CAN level, urea level,
            // then urea analog level. Each four-byte slice is reversed from big-endian order, and
            // fewer than 15 data bytes makes a conversion throw.
            float fuelTankLevelCan = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray(), 0);
            float ureaTankLevel = BitConverter.ToSingle(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray(), 0);
            float ureaTankLevelAnalogInput = BitConverter.ToSingle(transmission.GetDataBytes().Skip(11).Take(4).Reverse().ToArray(), 0);
            return new FluidLevelsReadResponse(fuelTankLevelCan, ureaTankLevel, ureaTankLevelAnalogInput);
        }
    }
}
