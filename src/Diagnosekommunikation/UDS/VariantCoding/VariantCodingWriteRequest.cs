/*
 * Builds a WriteDataByIdentifier request for identifier 0xFE 0x00 that sends the variant ID as the
 * last of four data bytes. Variant IDs above 9 throw ArgumentOutOfRangeException.
 */
namespace Diagnosekommunikation.UDS.VariantCoding
{
    public class VariantCodingWriteRequest : UdsRequest
    {
        private const byte MAX_VARIANT_ID = 0x09;
        public VariantCodingWriteRequest(byte variantId) {
            if (variantId > MAX_VARIANT_ID) throw new ArgumentOutOfRangeException(nameof(variantId));
            ServiceID = ServiceIdentifier.WriteDataByIdentifier;
            SubID = [0xFE, 0x00, 0x00, 0x00, 0x00, variantId];
        }
    }
}
