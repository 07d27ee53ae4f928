namespace Diagnosekommunikation.UDS.SecurityAccess
{
    public class RequestSeedResponse : IdentificationResponse
    {
        public byte _seedHighByte { get; private set; }
        public byte _seedLowByte { get; private set; }

        public RequestSeedResponse(byte seedHighByte, byte seedLowByte)
        {
            _seedHighByte = seedHighByte;
            _seedLowByte = seedLowByte;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // Nothing to store in the Acu model.
        }

        public override string ToString()
        {
            return $"RequestSeed positive response:\n" +
                $"Seed high byte = {_seedHighByte}\n" +
                $",Seed low byte = {_seedLowByte}";
        }
    }
}
