/*
 * Positive reply to a VIN write; it holds no values, copies nothing into the Acu model and prints
 * fixed text.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class VinWriteResponse : IdentificationResponse
    {
        public VinWriteResponse()
        {

        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {

        }

        public override string ToString()
        {
            return $"VinWrite positive response:\n" +
           $"no parameters";
        }
    }
}
