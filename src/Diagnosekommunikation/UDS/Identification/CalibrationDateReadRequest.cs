/*
 * Builds the ReadDataByIdentifier request for the calibration date, SubID bytes 0xF1 0x9B.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class CalibrationDateReadRequest : UdsRequest
    {
        public CalibrationDateReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[] {0xF1, 0x9B};
        }
    }
}
