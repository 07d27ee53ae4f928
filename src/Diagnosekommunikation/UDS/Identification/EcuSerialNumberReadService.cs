/*
 * Reads the ECU serial number through the tester and decodes the reply as text.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class EcuSerialNumberReadService
    {
        private AcuUdsTester _tester;

        public EcuSerialNumberReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<EcuSerialNumberReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new EcuSerialNumberReadRequest());

            return DecodeTransmission(rxTransmission);
        }

        private EcuSerialNumberReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Bytes from index 3 are decoded as ASCII and trailing whitespace such as space
            // padding is cut; NUL bytes are not whitespace and remain.
            return new EcuSerialNumberReadResponse(Encoding.ASCII.GetString(transmission.GetDataBytes().Skip(3).ToArray()).TrimEnd());
        }
    }
}
