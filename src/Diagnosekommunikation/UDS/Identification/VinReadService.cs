/*
 * Reads the VIN through the tester and decodes it as text.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class VinReadService
    {
        private AcuUdsTester _tester;

        public VinReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<VinReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new VinReadRequest());
            return DecodeTransmission(rxTransmission);
        }

        private VinReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // At most 17 bytes from index 3 are decoded; a shorter reply gives a shorter string
            // and extra bytes are ignored.
            return new VinReadResponse(Encoding.ASCII.GetString(transmission.GetDataBytes().Skip(3).Take(17).ToArray()));
        }
    }
}
