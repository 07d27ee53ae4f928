/*
 * Builds the ReadDataByIdentifier request for the software build, SubID bytes 0xF1 0x81.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class SoftwareBuildReadRequest : UdsRequest
    {
        public SoftwareBuildReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] {0xF1, 0x81};
        }
    }
}
