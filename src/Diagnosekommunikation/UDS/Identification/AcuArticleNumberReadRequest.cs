/*
 * Builds a ReadDataByIdentifier request for data identifier F1 87, set as its two sub-ID bytes.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class AcuArticleNumberReadRequest : UdsRequest
    {
        public AcuArticleNumberReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] { 0xF1, 0x87 };
        }
    }
}
