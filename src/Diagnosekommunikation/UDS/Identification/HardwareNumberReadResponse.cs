/*
 * Holds the hardware variant label chosen by the service, not the raw number, and stores it in the
 * Acu model's HardwareVersion field; ToString prints it under a header.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class HardwareNumberReadResponse : IdentificationResponse
    {
        public string HardwareVersion { get; private set; }

        public HardwareNumberReadResponse(string hwVersion)
        {
            HardwareVersion = hwVersion;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.HardwareVersion = HardwareVersion;
        }

        public override string ToString()
        {
            return $"SystemSupplierEcuHardwareVersionRead positive response:\n" +
           $"Hardware version = {HardwareVersion}";
        }
    }
}
