/*
 * Reads the calibration identification through the tester and decodes the reply.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class CalibrationIdentificationReadService
    {
        private AcuUdsTester _tester;

        public CalibrationIdentificationReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<CalibrationIdentificationReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new CalibrationIdentificationReadRequest());

            return DecodeTransmission(rxTransmission);
        }

        private CalibrationIdentificationReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // All bytes after the first three become ASCII text; bytes above 0x7F decode to '?',
            // and an empty tail gives an empty string.
            return new CalibrationIdentificationReadResponse(Encoding.ASCII.GetString(transmission.GetDataBytes().Skip(3).ToArray()));
        }
    }
}
