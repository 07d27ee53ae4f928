/*
 * Builds a UDS ReadDataByIdentifier request: the constructor sets the service and data identifier
 * bytes 0x02 0x15.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class FluidLevelsReadRequest : UdsRequest
    {
        public FluidLevelsReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[]
            {
                0x02, 0x15
            };
        }
    }
}
