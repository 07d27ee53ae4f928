/*
 * Reads the application software version: the request goes through the tester and the reply
 * becomes a response object.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class ApplicationSoftwareVersionReadService
    {
        private AcuUdsTester _tester;

        public ApplicationSoftwareVersionReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<ApplicationSoftwareVersionReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new ApplicationSoftwareVersionReadRequest());

            return DecodeTransmission(rxTransmission);
        }

        private ApplicationSoftwareVersionReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Every byte after the first three is decoded as ASCII, so padding or terminators in
            // the reply stay in the string.
            return new ApplicationSoftwareVersionReadResponse(Encoding.ASCII.GetString(transmission.GetDataBytes().Skip(3).ToArray()));
        }
    }
}
