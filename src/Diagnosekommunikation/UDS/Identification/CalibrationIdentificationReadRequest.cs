/*
 * Builds the ReadDataByIdentifier request for the calibration identification, SubID bytes 0xF8
 * 0x04.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class CalibrationIdentificationReadRequest : UdsRequest
    {
        public CalibrationIdentificationReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] {0xF8, 0x04};
        }
    }
}
