
/*
 * Builds a ReadDataByIdentifier request for identifier 0x023A, sent as the sub-ID bytes 0x02 0x3A.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class TimeReadRequest : UdsRequest
    {
        public TimeReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x02, 0x3A];
        }
    }
}
