

/*
 * Positive response for DisableDtcMonitoring. It carries no data and only supplies a fixed text
 * for display.
 */
namespace Diagnosekommunikation.UDS.ControlDtcSetting
{
    public class DisableDtcMonitoringResponse : UdsResponse
    {
        public DisableDtcMonitoringResponse() { }


        public override string ToString()
        {
            return "DisableDtcMonitoring positive response\n";
        }
    }
}
