/*
 * Reads one exhaust gas throttle position float from the ACU. ExecuteService sends an
 * EgtRateFeedbackReadRequest via AcuUdsTester and decodes the awaited reply into an
 * EgtRateFeedbackReadResponse.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EgtRateFeedbackReadService
    {
        private AcuUdsTester _tester;

        public EgtRateFeedbackReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<EgtRateFeedbackReadResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new EgtRateFeedbackReadRequest());
            return DecodeTransmission(transmission);
        }

        private EgtRateFeedbackReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Only bytes 3 to 6 are used, reversed from big-endian order. A reply shorter than
            // seven data bytes makes ToSingle throw.
            float egtPosition = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray(), 0);
            return new EgtRateFeedbackReadResponse(egtPosition);
        }
    }
}
