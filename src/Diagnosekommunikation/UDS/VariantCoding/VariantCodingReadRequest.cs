namespace Diagnosekommunikation.UDS.VariantCoding
{
    public class VariantCodingReadRequest : UdsRequest
    {
        public VariantCodingReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [(byte)0xFE, (byte)0x00];
        }
    }
}
