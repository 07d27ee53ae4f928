/*
 * Binds the Kvaser base to its device description, which TryReconnect matches case-insensitively.
 */
namespace Diagnosekommunikation.CANInterfaces
{
    public class KvaserLeafLightHS : Kvaser
    {
        public const string DeviceDescription = "Kvaser Leaf Light HS";

        public KvaserLeafLightHS() : base(DeviceDescription)
        {
        }
    }
}
