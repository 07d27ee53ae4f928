/*
 * Reads the project identification and turns two four-byte fields of the reply into decimal
 * strings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.Identification
{
    public class ProjectIdentificationReadService
    {
        private AcuUdsTester _tester;

        public ProjectIdentificationReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<ProjectIdentificationReadResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new ProjectIdentificationReadRequest());

            return DecodeTransmission(rxTransmission);
        }

        private ProjectIdentificationReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Reversing before BitConverter reads the bytes most significant first on a
            // little-endian host: 00 00 01 02 gives 258. ID uses bytes 3-6, variant 7-10; under 11
            // bytes the conversion throws.
            string projectIdentification = BitConverter.ToUInt32(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray(), 0).ToString();
            string projectVariant = BitConverter.ToUInt32(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray(), 0).ToString();

            return new ProjectIdentificationReadResponse(projectIdentification, projectVariant);
        }
    }
}
