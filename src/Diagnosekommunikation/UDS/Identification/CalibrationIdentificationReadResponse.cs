/*
 * Carries the calibration identification string decoded by the service and stores it in the Acu
 * model's CalibrationIdentification when copied.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class CalibrationIdentificationReadResponse : IdentificationResponse
    {
        public string CalibrationIdentification { get; private set; }

        public CalibrationIdentificationReadResponse(string calId)
        {
            CalibrationIdentification = calId;
        }

        /// <summary>
        /// Copies the value as is, including any padding bytes the ASCII decode kept.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.CalibrationIdentification = CalibrationIdentification;
        }

        public override string ToString()
        {
            return $"CalibrationIdentificationRead positive response:\n" +
           $"Calibration identification = {CalibrationIdentification}";
        }
    }
}
