
/*
 * Builds a ReadDataByIdentifier request for identifier 0x0236, sent as the sub-ID bytes 0x02 0x36.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class VoltageReadRequest : UdsRequest
    {
        public VoltageReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x02, 0x36];
        }
    }
}
