/*
 * Reads the software build through the tester and decodes it as ASCII text.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class SoftwareBuildReadService
    {
        private AcuUdsTester _tester;

        public SoftwareBuildReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<SoftwareBuildReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new SoftwareBuildReadRequest());

            return DecodeTransmission(rxTransmission);
        }

        private SoftwareBuildReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Text starts at byte 4, one byte later than the other ASCII identification reads, so
            // byte 3 is left out.
            return new SoftwareBuildReadResponse(Encoding.ASCII.GetString(transmission.GetDataBytes().Skip(4).ToArray()));
        }
    }
}
