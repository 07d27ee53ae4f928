

namespace Diagnosekommunikation.UDS.ControlDtcSetting
{
    public class DisableDtcMonitoringResponse : UdsResponse
    {
        public DisableDtcMonitoringResponse() { }


        public override string ToString()
        {
            return string.Format("DisableDtcMonitoring positive response\n");
        }
    }
}
