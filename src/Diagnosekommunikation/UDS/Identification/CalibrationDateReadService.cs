/*
 * Reads the calibration date and formats its two data bytes as text.
 */
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class CalibrationDateReadService
    {
        private AcuUdsTester _tester;

        public CalibrationDateReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<CalibrationDateReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new CalibrationDateReadRequest());

            return DecodeTransmission(rxTransmission);
        }

        /// <summary>
        /// Internal, so other code in the assembly can decode a transmission directly.
        /// </summary>
        internal CalibrationDateReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Bytes 3 and 4 each contribute their two hex digits, so 0x12 and 0x34 give "2012 KW
            // 34"; the reply needs at least five bytes.
            return new CalibrationDateReadResponse(
                $"20{System.BitConverter.ToString(transmission.GetDataBytes().Skip(3).ToArray(), 0).Substring(0, 2)} KW {System.BitConverter.ToString(transmission.GetDataBytes().Skip(4).ToArray(), 0).Substring(0, 2)}");
        }
    }
}
