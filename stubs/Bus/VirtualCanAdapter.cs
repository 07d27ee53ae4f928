// Stand-in for a USB-CAN adapter (a Kvaser Leaf Light or a PEAK PCAN-USB) that can be unplugged and plugged in again.
namespace Diagnosekommunikation.Stubs
{
    /// <summary>
    /// A USB-CAN adapter of the <see cref="VirtualCanBus"/>. Unplugging it closes its open channel.
    /// </summary>
    public class VirtualCanAdapter
    {
        public string DeviceName { get; }
        public bool IsPluggedIn { get; private set; } = true;

        /// <summary>The channel a driver has opened on this adapter, if any.</summary>
        internal VirtualCanChannel? OpenChannel { get; private set; }

        public VirtualCanAdapter(string deviceName)
        {
            DeviceName = deviceName;
        }

        public void Unplug()
        {
            IsPluggedIn = false;
            Close();
        }

        public void PlugIn() => IsPluggedIn = true;

        /// <summary>Opens the adapter's channel; null when it is unplugged or already open.</summary>
        internal VirtualCanChannel? Open()
        {
            if (!IsPluggedIn || OpenChannel != null) return null;
            return OpenChannel = new VirtualCanChannel(this);
        }

        internal void Close()
        {
            if (OpenChannel != null) VirtualCanBus.Detach(OpenChannel);
            OpenChannel = null;
        }
    }
}
