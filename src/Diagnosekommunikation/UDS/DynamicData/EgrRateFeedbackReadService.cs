/*
 * Reads EGR valve feedback from the ACU by sending an EgrRateFeedbackReadRequest through
 * AcuUdsTester, awaiting the reply and decoding three floats into an EgrRateFeedbackReadResponse.
 * Exceptions from the tester propagate to the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EgrRateFeedbackReadService : IReadService<EgrRateFeedbackReadResponse>
    {
        private AcuUdsTester _tester;

        public EgrRateFeedbackReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<EgrRateFeedbackReadResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new EgrRateFeedbackReadRequest());
            return DecodeTransmission(transmission);
        }

        private EgrRateFeedbackReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Three consecutive big-endian floats sit at offsets 3, 7 and 11. The reply must hold
            // at least 15 data bytes, or BitConverter throws an ArgumentException.
            float egrPositionCan = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray(), 0);
            float egrPositionIa = BitConverter.ToSingle(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray(), 0);
            float egrFactor = BitConverter.ToSingle(transmission.GetDataBytes().Skip(11).Take(4).Reverse().ToArray(), 0);
            return new EgrRateFeedbackReadResponse(egrPositionCan, egrPositionIa, egrFactor);
        }
    }
}
