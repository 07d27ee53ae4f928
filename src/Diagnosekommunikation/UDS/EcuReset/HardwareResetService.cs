namespace Diagnosekommunikation.UDS.EcuReset
{
    /// <summary>
    /// Service to execute a hardware reset
    /// </summary>
    public class HardwareResetService
    {
        private AcuUdsTester _tester;

        /// <summary>
        /// Creates a new instance of the HardwareResetService class
        /// </summary>
        public HardwareResetService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        /// <summary>
        /// Executes the hardware reset service
        /// </summary>
        public async Task<HardwareResetResponse> ExecuteService()
        {
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new HardwareResetRequest());

            return DecodeTransmission(transmission);
        }

        private HardwareResetResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new HardwareResetResponse();
        }
    }
}
