/*
 * Writes a VIN by passing it to VinWriteRequest and sending that through the tester.
 */
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class VinWriteService
    {
        private AcuUdsTester _tester;

        public VinWriteService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<VinWriteResponse> ExecuteService(string vin)
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new VinWriteRequest(vin));
            return DecodeTransmission(rxTransmission);
        }

        /// <summary>
        /// The reply content is not checked; any returned transmission yields the same empty
        /// response.
        /// </summary>
        private VinWriteResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new VinWriteResponse();
        }
    }
}
