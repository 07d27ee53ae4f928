/*
 * Builds the ReadDataByIdentifier request for the programming date, SubID bytes 0xF1 0x99.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class ProgrammingDateReadRequest : UdsRequest
    {
        public ProgrammingDateReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] {0xF1, 0x99};
        }
    }
}
