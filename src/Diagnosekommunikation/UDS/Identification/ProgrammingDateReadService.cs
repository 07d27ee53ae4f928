/*
 * Reads the programming date and builds its text from two reply bytes, the same way as the
 * calibration date.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class ProgrammingDateReadService
    {
        private AcuUdsTester _tester;

        public ProgrammingDateReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<ProgrammingDateReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new ProgrammingDateReadRequest());

            return DecodeTransmission(rxTransmission);
        }

        private ProgrammingDateReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Bytes 3 and 4 each contribute their two hex digits: 0x12 and 0x34 give "2012 KW 34";
            // at least five bytes are needed.
            return new ProgrammingDateReadResponse(
                $"20{BitConverter.ToString(transmission.GetDataBytes().Skip(3).ToArray(), 0).Substring(0, 2)} KW {BitConverter.ToString(transmission.GetDataBytes().Skip(4).ToArray(), 0).Substring(0, 2)}");
        }
    }
}
