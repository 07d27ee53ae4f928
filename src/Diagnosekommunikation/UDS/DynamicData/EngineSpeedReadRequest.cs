/*
 * Builds a UDS ReadDataByIdentifier request: the constructor sets the service and data identifier
 * bytes 0x02 0x11.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EngineSpeedReadRequest : UdsRequest
    {
        public EngineSpeedReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[]
            {
                0x02, 0x11
            };
        }
    }
}
