
/*
 * Builds a ReadDataByIdentifier request for identifier 0x0218, sent as the sub-ID bytes 0x02 0x18.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class TemperatureSensorsReadRequest : UdsRequest
    {
        public TemperatureSensorsReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x02, 0x18];
        }
    }
}
