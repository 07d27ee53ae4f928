/*
 * Sends a DisableDtcMonitoringRequest through the shared AcuUdsTester and wraps the reply in a
 * DisableDtcMonitoringResponse. Any exception from the tester surfaces through the task returned
 * by ExecuteService, because the call is awaited there.
 */
using System;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.ControlDtcSetting
{
    public class DisableDtcMonitoringService
    {
        private AcuUdsTester _tester;

        public DisableDtcMonitoringService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<DisableDtcMonitoringResponse> ExecuteService()
        {
            UdsTransmission transmissionFromRequest = await _tester.GetRxTransmissionFromRequest(new DisableDtcMonitoringRequest());
            return DecodeTransmission(transmissionFromRequest);
        }

        private DisableDtcMonitoringResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Builds the response without reading the transmission's payload.
            return new DisableDtcMonitoringResponse();
        }
    }
}
