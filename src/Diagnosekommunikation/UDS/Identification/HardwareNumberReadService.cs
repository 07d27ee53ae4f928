/*
 * Reads the hardware number and maps it to a variant label instead of returning the text itself;
 * the label depends on the last character of the decoded number and, in one case, on the tenth.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class HardwareNumberReadService
    {
        private AcuUdsTester _tester;
        public HardwareNumberReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<HardwareNumberReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new HardwareNumberReadRequest());
            return DecodeTransmission(rxTransmission);
        }

        private HardwareNumberReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            string hardwareVersion;
            // The decoded string has Count - 3 characters, so index Count - 4 is its last: 15
            // bytes give 12 characters and index 11; fewer than 4 bytes throws.
            switch (Encoding.ASCII.GetString(transmission.GetDataBytes().Skip(3).ToArray()).Substring(transmission.GetDataBytes().Count - 4, 1))
            {
                case "2":
                    // Needs at least ten characters; "6" at index 9 selects the DEV label.
                    if (Encoding.ASCII.GetString(transmission.GetDataBytes().Skip(3).ToArray()).Substring(9, 1) == "6")
                        hardwareVersion = "MAX DEV";
                    else
                        hardwareVersion = "MAX PRD";
                    break;
                case "3":
                    hardwareVersion = "MAX + SENT";
                    break;
                case "4":
                    hardwareVersion = "SCR DPF";
                    break;
                default:
                    hardwareVersion = "N/A";
                    break;
                    
            }
            return new HardwareNumberReadResponse(hardwareVersion);
        }
    }
}
