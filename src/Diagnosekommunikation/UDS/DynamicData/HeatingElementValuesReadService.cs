/*
 * Reads heating element data from the ACU. ExecuteService sends a HeatingElementValuesReadRequest
 * through AcuUdsTester, awaits the reply and unpacks a 38-byte block starting at data offset 3
 * into a HeatingElementValuesReadResponse.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class HeatingElementValuesReadService : IReadService<HeatingElementValuesReadResponse>
    {
        private AcuUdsTester _tester;

        public HeatingElementValuesReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<HeatingElementValuesReadResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new HeatingElementValuesReadRequest());
            return DecodeTransmission(transmission);
        }

        private HeatingElementValuesReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // The layout from offset 3 is two floats, four uint32 values, two one-byte flags and
            // three floats. That makes 8 + 16 + 2 + 12 = 38 bytes ending at offset 41, and a
            // shorter reply throws.
            float heVolt = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray(), 0);
            float he2Volt = BitConverter.ToSingle(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray(), 0);

            // The unsigned values are big-endian too, so bytes 00 00 01 2C reverse to 2C 01 00 00
            // and read as 300.
            uint heTimeActive = BitConverter.ToUInt32(transmission.GetDataBytes().Skip(11).Take(4).Reverse().ToArray(), 0);
            uint he2TimeActive = BitConverter.ToUInt32(transmission.GetDataBytes().Skip(15).Take(4).Reverse().ToArray(), 0);
            uint heSwitchCount = BitConverter.ToUInt32(transmission.GetDataBytes().Skip(19).Take(4).Reverse().ToArray(), 0);
            uint he2SwitchCount = BitConverter.ToUInt32(transmission.GetDataBytes().Skip(23).Take(4).Reverse().ToArray(), 0);

            // Each flag is a single byte, and ToBoolean returns true for any nonzero value, so
            // 0x01 and 0xFF both mean on.
            bool heOn = BitConverter.ToBoolean(transmission.GetDataBytes().Skip(27).Take(1).Reverse().ToArray(), 0);
            bool he2On = BitConverter.ToBoolean(transmission.GetDataBytes().Skip(28).Take(1).Reverse().ToArray(), 0);

            // After the two flag bytes, the floats resume at offsets 29, 33 and 37.
            float heCurrent = BitConverter.ToSingle(transmission.GetDataBytes().Skip(29).Take(4).Reverse().ToArray(), 0);
            float he2Current = BitConverter.ToSingle(transmission.GetDataBytes().Skip(33).Take(4).Reverse().ToArray(), 0);
            float batteryVoltage = BitConverter.ToSingle(transmission.GetDataBytes().Skip(37).Take(4).Reverse().ToArray(), 0);

            return new HeatingElementValuesReadResponse(heVolt, he2Volt, heTimeActive, he2TimeActive, heSwitchCount, he2SwitchCount, heOn, he2On, heCurrent, he2Current, batteryVoltage);
        }
    }
}
