/*
 * Builds a UDS ReadDataByIdentifier request: the constructor sets the service and the two data
 * identifier bytes 0x02 0x3E.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class HeatingElementValuesReadRequest : UdsRequest
    {
        public HeatingElementValuesReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[]
            {
                0x02, 0x3E
            };
        }
    }
}
