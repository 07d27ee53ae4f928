
/*
 * Builds a ReadDataByIdentifier request for identifier 0x0216, sent as the sub-ID bytes 0x02 0x16.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class VehicleVelocityReadRequest : UdsRequest
    {
        public VehicleVelocityReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x02, 0x16];
        }
    }
}
