/*
 * Builds a UDS ReadDataByIdentifier request whose two-byte data identifier 0x02 0x13 is sent as
 * SubID.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AdBlueQualitySensorReadRequest : UdsRequest
    {
        public AdBlueQualitySensorReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x02, 0x13];
        }
    }
}
