/*
 * Holds the two seed bytes decoded from a SecurityAccess positive response. It writes nothing into
 * the Acu model and shows both bytes for logging.
 */
namespace Diagnosekommunikation.UDS.SecurityAccess
{
    public class RequestSeedResponse : IdentificationResponse
    {
        public byte SeedHighByte { get; private set; }
        public byte SeedLowByte { get; private set; }

        public RequestSeedResponse(byte seedHighByte, byte seedLowByte)
        {
            SeedHighByte = seedHighByte;
            SeedLowByte = seedLowByte;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // Nothing to store in the Acu model.
        }

        public override string ToString()
        {
            // Each byte prints as a decimal number, and the comma sits at the start of the last
            // line.
            return $"RequestSeed positive response:\n" +
                $"Seed high byte = {SeedHighByte}\n" +
                $",Seed low byte = {SeedLowByte}";
        }
    }
}
