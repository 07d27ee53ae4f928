/*
 * Holds the calibration date text already formatted by the service and copies it into the Acu
 * model's CalibrationDate field; ToString prints it under a header.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class CalibrationDateReadResponse : IdentificationResponse
    {
        public string CalibrationDate { get; private set; }

        public CalibrationDateReadResponse(string calDate)
        {
            CalibrationDate = calDate;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.CalibrationDate = CalibrationDate;
        }

        public override string ToString()
        {
            return $"CalibrationDateRead positive response:\n" +
           $"Calibration date = {CalibrationDate}";
        }
    }
}
