/*
 * Builds a UDS ReadDataByIdentifier request for identifier bytes 0x02 0x14, answered with
 * mass-flow readings.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AcuMassflowsReadRequest : UdsRequest
    {
        public AcuMassflowsReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x02, 0x14];
        }
    }
}
