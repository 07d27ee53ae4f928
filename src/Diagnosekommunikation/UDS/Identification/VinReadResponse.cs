/*
 * Carries the VIN read from the ECU; copying to the Acu model leaves it unchanged, so the VIN is
 * only available here.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class VinReadResponse : IdentificationResponse
    {
        public string Vin { get; private set; }

        public VinReadResponse(string vin)
        {
            Vin = vin;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {

        }

        public override string ToString()
        {
            return $"VinRead positive response:\n" +
           $"Vin = {Vin}";
        }
    }
}
