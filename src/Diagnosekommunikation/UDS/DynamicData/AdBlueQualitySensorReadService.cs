/*
 * Reads AdBlue quality sensor data from the ACU. ExecuteService sends one request through the
 * shared AcuUdsTester, awaits the reply and decodes three big-endian values from fixed offsets
 * into an AdBlueQualitySensorReadResponse.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AdBlueQualitySensorReadService : IReadService<AdBlueQualitySensorReadResponse>
    {
        private AcuUdsTester _tester;

        public AdBlueQualitySensorReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<AdBlueQualitySensorReadResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new AdBlueQualitySensorReadRequest());
            return DecodeTransmission(transmission);
        }

        private AdBlueQualitySensorReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // The three fields sit at data offsets 3, 7 and 11, four bytes each. Reversing each
            // slice puts its big-endian bytes into the little-endian order BitConverter expects on
            // a little-endian host, so 3F 80 00 00 reads as 1.0. A reply with fewer than 15 data
            // bytes makes a conversion throw.
            float urea = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray(), 0);
            uint dosingQuantity = BitConverter.ToUInt32(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray(), 0);
            float density = BitConverter.ToSingle(transmission.GetDataBytes().Skip(11).Take(4).Reverse().ToArray(), 0);
            return new AdBlueQualitySensorReadResponse(urea, dosingQuantity, density);
        }
    }
}
