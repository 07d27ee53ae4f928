/*
 * Builds the snapshot read for one fault code; only the first two bytes of dtcAsBytes go into
 * SubID.
 */
namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryReadSnapshotRequest : UdsRequest
    {
        public FaultMemoryReadSnapshotRequest(byte[] dtcAsBytes) : base()
        {
            ServiceID = ServiceIdentifier.ReadDtcInformation;
            SubID = new byte[] { 0x04, dtcAsBytes[0], dtcAsBytes[1], 0x00, 0x01 };
        }
    }
}
