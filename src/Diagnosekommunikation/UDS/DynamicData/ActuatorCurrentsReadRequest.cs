/*
 * Builds a UDS ReadDataByIdentifier request for identifier bytes 0x02 0x17, whose reply holds
 * actuator currents.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class ActuatorCurrentsReadRequest : UdsRequest
    {
        public ActuatorCurrentsReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x02, 0x17];
        }
    }
}
