/*
 * Builds the ReadDataByIdentifier request for the project identification, SubID bytes 0xF1 0x88.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class ProjectIdentificationReadRequest : UdsRequest
    {
        public ProjectIdentificationReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] { 0xF1, 0x88 };
        }
    }
}
