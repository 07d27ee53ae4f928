/*
 * Writes the software fingerprint: the seven values go straight into the request, which the tester
 * sends, and the reply becomes an empty response.
 */
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class WriteSoftwareFingerprintService
    {
        private AcuUdsTester _tester;

        public WriteSoftwareFingerprintService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        /// <summary>
        /// Arguments come day first; the request reorders them to year, month, day.
        /// </summary>
        public async Task<WriteSoftwareFingerprintResponse> ExecuteService(byte day, byte month, byte year,
           byte majorVersion, byte minorVersion, byte buildVersion, byte revision)
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new WriteSoftwareFingerprintRequest(day, month, year,
                                                                                majorVersion, minorVersion, buildVersion, revision));
            return DecodeTransmission(rxTransmission);
        }

        /// <summary>
        /// The transmission is ignored, so any reply maps to the same response.
        /// </summary>
        private WriteSoftwareFingerprintResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new WriteSoftwareFingerprintResponse();
        }
    }
}
