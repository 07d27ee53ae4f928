/*
 * Fetches the pump-feedback data identifier through the AcuUdsTester and decodes the reply into an
 * AdBluePumpFeedbackReadResponse. DecodeTransmission reads fields from data offset 3: a float at
 * 3, a UInt32 at 7, a float at 11, and then one byte at 15. The multi-byte fields are each
 * reversed so that BitConverter reads them as big-endian on a little-endian host.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AdBluePumpFeedbackReadService : IReadService<AdBluePumpFeedbackReadResponse>
    {
        private AcuUdsTester _tester;

        public AdBluePumpFeedbackReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<AdBluePumpFeedbackReadResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new AdBluePumpFeedbackReadRequest());
            return DecodeTransmission(transmission);
        }

        private AdBluePumpFeedbackReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            float pumpSpeed = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(3)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt32 dosingUnitDosingState = BitConverter.ToUInt32(
                transmission.GetDataBytes()
                    .Skip(7)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            float massflowReductantFeedback = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(11)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            // A single byte needs no reversal. First throws InvalidOperationException when the
            // reply has no byte at index 15, so 16 data bytes is the shortest reply that decodes.
            byte heaterState = transmission.GetDataBytes().Skip(15).First();

            return new AdBluePumpFeedbackReadResponse(pumpSpeed, dosingUnitDosingState, massflowReductantFeedback, heaterState);
        }
    }
}
