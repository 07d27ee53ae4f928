/*
 * Positive reply to the hardware reset request; it carries no data and prints a fixed line.
 */
namespace Diagnosekommunikation.UDS.EcuReset
{
    public class HardwareResetResponse : UdsResponse
    {
        public HardwareResetResponse()
        {
        }

        public override string ToString()
        {
            return $"HardwareReset positive response\n";
        }
    }
}
