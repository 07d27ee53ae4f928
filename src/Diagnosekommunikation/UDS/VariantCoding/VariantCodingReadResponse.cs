/*
 * Holds the variant byte and its display name from a variant-coding read. CopyValuesToAcuModel
 * writes both onto the model, overwriting what it held, and ToString shows only the name.
 */
namespace Diagnosekommunikation.UDS.VariantCoding
{
    public class VariantCodingReadResponse : IdentificationResponse
    {
        public byte VariantId { get; private set; }
        public string VariantString { get; private set; }

        public VariantCodingReadResponse(byte varId, string varString)
        {
            VariantId = varId;
            VariantString = varString;
        }
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // Id and name are copied together, so the model keeps the pair that Describe produced.
            acuModel.VariantId = VariantId;
            acuModel.VariantString = VariantString;
        }

        public override string ToString()
        {
            return $"VariantCodingRead positive response:\n" +
                $"Variant = {VariantString}";
        }
    }
}
