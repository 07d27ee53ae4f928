
/*
 * Builds a ControlDtcSetting request with the single sub-function byte 0x02 and assigns no
 * parameter bytes.
 */
namespace Diagnosekommunikation.UDS.ControlDtcSetting
{
    public class DisableDtcMonitoringRequest : UdsRequest
    {
        public DisableDtcMonitoringRequest()
        {
            ServiceID = ServiceIdentifier.ControlDtcSetting;
            SubID = [0x02];
        }
    }
}
