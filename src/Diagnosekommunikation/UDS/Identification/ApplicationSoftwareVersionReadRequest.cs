/*
 * Builds the ReadDataByIdentifier request for the application software version, sent with SubID
 * bytes 0xF1 0x89.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class ApplicationSoftwareVersionReadRequest : UdsRequest
    {
        public ApplicationSoftwareVersionReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] { 0xF1, 0x89 };
        }
    }
}
