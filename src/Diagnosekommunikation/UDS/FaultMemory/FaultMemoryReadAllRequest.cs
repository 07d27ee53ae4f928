/*
 * Builds the ReadDtcInformation request that lists stored faults, sending SubID bytes 0x02 and
 * 0xFF.
 */
namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryReadAllRequest : UdsRequest
    {
        public FaultMemoryReadAllRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDtcInformation;
            SubID = new byte[] { 0x02, 0xFF };
        }
    }
}
