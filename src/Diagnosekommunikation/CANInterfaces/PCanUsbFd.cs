using Peak.Can.Basic;

namespace Diagnosekommunikation.CANInterfaces
{
    /// <summary>
    /// PCAN-USB FD variant of <see cref="PCanUsb"/>. Same native API path; differs only in the device description
    /// used to check whether the device is still connected.
    /// </summary>
    public class PCanUsbFd : PCanUsb
    {
        public const string DeviceDescription = "PCAN-USB FD";

        /// <summary>
        /// Checks availability with the FD description instead of inheriting the check from
        /// PCanUsb.
        /// </summary>
        public override bool IsStillConnected() => PCanUsb.IsAvailable(DeviceDescription);

        public PCanUsbFd() : base()
        {
        }
    }
}
