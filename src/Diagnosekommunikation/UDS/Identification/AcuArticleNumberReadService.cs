/*
 * Reads the article number by sending the request through the tester and decoding the reply as
 * ASCII text.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class AcuArticleNumberReadService
    {
        private AcuUdsTester _tester;

        public AcuArticleNumberReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<AcuArticleNumberReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new AcuArticleNumberReadRequest());

            return DecodeTransmission(rxTransmission);
        }

        private AcuArticleNumberReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // A 0x7F at index 1 is taken as a negative reply and yields an empty string; the reply
            // needs at least two bytes for this check.
            if(transmission.GetDataBytes()[1] == 0x7F)
                return new AcuArticleNumberReadResponse(string.Empty);
            
            return new AcuArticleNumberReadResponse(Encoding.ASCII.GetString(transmission.GetDataBytes().Skip(3).ToArray()));
        }
    }
}
