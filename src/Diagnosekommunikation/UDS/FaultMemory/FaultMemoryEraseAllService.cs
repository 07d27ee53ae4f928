/*
 * Sends the erase-all request through the shared tester and turns the reply into an erase
 * response.
 */
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryEraseAllService
    {
        private AcuUdsTester _tester;

        public FaultMemoryEraseAllService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<FaultMemoryEraseAllResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new FaultMemoryEraseAllRequest());
            return DecodeTransmission(rxTransmission);
        }

        /// <summary>
        /// The reply bytes are not inspected: any transmission the tester returns yields the same
        /// empty positive response.
        /// </summary>
        private FaultMemoryEraseAllResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new FaultMemoryEraseAllResponse();
        }
    }
}
