/*
 * Builds a UDS ReadDataByIdentifier request: the constructor sets the service and the two data
 * identifier bytes 0x02 0x38.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EgtRateFeedbackReadRequest : UdsRequest
    {
        public EgtRateFeedbackReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[]
            {
                0x02, 0x38
            };
        }
    }
}
