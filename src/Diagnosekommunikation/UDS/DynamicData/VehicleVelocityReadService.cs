/*
 * Reads the vehicle velocity data record and decodes three big-endian floats at payload offsets 3,
 * 7 and 11. ExecuteService sends the request through the shared tester and hands the transmission
 * to DecodeTransmission. All three values are read unconditionally.
 */
using System;
using System.Linq;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class VehicleVelocityReadService
    {
        private AcuUdsTester _tester;

        public VehicleVelocityReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<VehicleVelocityReadResponse> ExecuteService()
        {
            var udsTransmission = await _tester.GetRxTransmissionFromRequest(new VehicleVelocityReadRequest());
            return DecodeTransmission(udsTransmission);
        }

        private VehicleVelocityReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Each read skips the SID and the two identifier bytes, then reverses four bytes so
            // that BitConverter.ToSingle reads a big-endian float on a little-endian host. A
            // payload shorter than 15 bytes leaves fewer than four bytes for a value, and then
            // ToSingle throws.
            float velocityCan = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray());
            float velocityPwm = BitConverter.ToSingle(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray());
            float velocityIa = BitConverter.ToSingle(transmission.GetDataBytes().Skip(11).Take(4).Reverse().ToArray());

            return new VehicleVelocityReadResponse(velocityCan, velocityPwm, velocityIa);
        }
    }
}
