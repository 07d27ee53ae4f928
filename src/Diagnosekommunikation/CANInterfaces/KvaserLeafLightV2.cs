/*
 * Binds the Kvaser base to its device description, which TryReconnect matches case-insensitively.
 */
namespace Diagnosekommunikation.CANInterfaces
{
    public class KvaserLeafLightV2 : Kvaser
    {
        public const string DeviceDescription = "Kvaser Leaf Light v2";

        public KvaserLeafLightV2() : base(DeviceDescription)
        {
        }
    }
}
