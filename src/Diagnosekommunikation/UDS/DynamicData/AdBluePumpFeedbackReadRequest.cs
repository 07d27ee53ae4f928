/*
 * Builds a UDS ReadDataByIdentifier request for identifier bytes 0x02 0x34, answered with pump
 * feedback values.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AdBluePumpFeedbackReadRequest : UdsRequest
    {
        public AdBluePumpFeedbackReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x02, 0x34];
        }
    }
}
