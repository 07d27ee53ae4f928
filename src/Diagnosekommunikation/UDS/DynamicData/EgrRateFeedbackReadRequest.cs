/*
 * Builds a UDS ReadDataByIdentifier request: the constructor sets the service and the two data
 * identifier bytes 0x02 0x39.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EgrRateFeedbackReadRequest : UdsRequest
    {
        public EgrRateFeedbackReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[]
            {
                0x02, 0x39
            };
        }
    }
}
