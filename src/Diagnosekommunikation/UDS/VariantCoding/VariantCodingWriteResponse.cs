namespace Diagnosekommunikation.UDS.VariantCoding
{
    public class VariantCodingWriteResponse : IdentificationResponse
    {
        public VariantCodingWriteResponse()
        {
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // Write acknowledgement carries no readback data; nothing to store.
        }

        public override string ToString()
        {
            return $"VariantCodingWrite positive response\n";
        }
    }
}
