/*
 * Reads the mass-flow data identifier through the AcuUdsTester and decodes the reply into an
 * AcuMassflowsReadResponse. ExecuteService sends a fresh AcuMassflowsReadRequest, awaits the
 * received transmission and passes it to DecodeTransmission. DecodeTransmission reads up to nine
 * consecutive four-byte big-endian floats, starting at data offset 3.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AcuMassflowsReadService : IReadService<AcuMassflowsReadResponse>
    {
        private AcuUdsTester _tester;

        public AcuMassflowsReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<AcuMassflowsReadResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new AcuMassflowsReadRequest());
            return DecodeTransmission(transmission);
        }

        private AcuMassflowsReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Offsets 3, 7, 11 … 35 step by four. Each slice is reversed before
            // BitConverter.ToSingle so that IEEE 754 big-endian bytes read correctly on a
            // little-endian host: 0x42 0xC8 0x00 0x00 gives 100.0. The first six fields are
            // required, so a reply with fewer than 27 data bytes makes ToSingle throw.
            float engAirMfe = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(3)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            float mfAirPwm = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(7)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            float mfAirIpM = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(11)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            float engineFuelMassflow = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(15)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            float scrHcUsMassflow = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(19)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            float massflowReductantFeedback = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(23)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            // The last three floats are optional. Each is read only when the reply extends past
            // its start index (27, 31 or 35) and is 0 otherwise. For example, a 31-byte reply
            // yields the seventh value and zeros for the last two.
            float massflowReductantRequiredEcm;
            if (transmission.GetDataBytes().Count > 27) massflowReductantRequiredEcm = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(27)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            ); else massflowReductantRequiredEcm = 0;
            float desiredReductantMassflow;
            if (transmission.GetDataBytes().Count > 31) desiredReductantMassflow = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(31)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            ); else desiredReductantMassflow = 0;
            float volumeflowUsDpf;
            if (transmission.GetDataBytes().Count > 35) volumeflowUsDpf = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(35)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            ); else volumeflowUsDpf = 0;

            // Argument order matches the response constructor's parameter order, the same order as
            // the byte offsets.
            return new AcuMassflowsReadResponse(engAirMfe, mfAirPwm, mfAirIpM, engineFuelMassflow, 
                scrHcUsMassflow, massflowReductantFeedback, massflowReductantRequiredEcm, desiredReductantMassflow, volumeflowUsDpf);
        }
    }
}
