/*
 * Builds a ReadDataByIdentifier request for identifier bytes 0xFE 0x00, with no further data.
 */
namespace Diagnosekommunikation.UDS.VariantCoding
{
    public class VariantCodingReadRequest : UdsRequest
    {
        public VariantCodingReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0xFE, 0x00];
        }
    }
}
