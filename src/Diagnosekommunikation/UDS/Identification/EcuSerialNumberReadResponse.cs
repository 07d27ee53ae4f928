/*
 * Carries the ECU serial number string and stores it in the Acu model's SerialNumber field when
 * copied; ToString prints it under a header.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class EcuSerialNumberReadResponse : IdentificationResponse
    {
        public string SerialNumber { get; private set; }

        public EcuSerialNumberReadResponse(string serialNo)
        {
            SerialNumber = serialNo;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.SerialNumber = SerialNumber;
        }

        public override string ToString()
        {
            return $"EcuSerialNumberRead positive response:\n" +
           $"Serial number = {SerialNumber}";
        }
    }
}
