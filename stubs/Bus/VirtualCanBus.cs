// Stand-in for the CAN bus, the USB-CAN adapters and their plugging: there is no CAN hardware here.
using System.Collections.Concurrent;

namespace Diagnosekommunikation.Stubs
{
    /// <summary>
    /// The virtual CAN bus the driver stand-ins and the ACU stand-in share, with the adapters that can be plugged into it.
    /// Frames are delivered in order from one thread of the bus's own.
    /// </summary>
    public static class VirtualCanBus
    {
        public static readonly VirtualCanAdapter KvaserLeafLightHS = new("Kvaser Leaf Light HS");
        public static readonly VirtualCanAdapter KvaserLeafLightV2 = new("Kvaser Leaf Light v2");
        public static readonly VirtualCanAdapter PcanUsb = new("PCAN-USB");
        public static readonly VirtualCanAdapter PcanUsbFd = new("PCAN-USB FD");

        private static readonly List<VirtualCanNode> Nodes = new();
        private static readonly BlockingCollection<(VirtualCanNode Sender, VirtualCanFrame Frame)> Pending = new();

        static VirtualCanBus()
        {
            new Thread(DeliverFrames) { IsBackground = true, Name = "Virtual CAN bus" }.Start();
        }

        /// <summary>Connects a node to the bus, from then on it receives frames.</summary>
        public static void Attach(VirtualCanNode node)
        {
            lock (Nodes)
            {
                if (!Nodes.Contains(node)) Nodes.Add(node);
            }
        }

        /// <summary>Disconnects a node from the bus.</summary>
        public static void Detach(VirtualCanNode node)
        {
            lock (Nodes) Nodes.Remove(node);
        }

        internal static void Dispatch(VirtualCanNode sender, VirtualCanFrame frame) => Pending.Add((sender, frame));

        private static void DeliverFrames()
        {
            foreach (var (sender, frame) in Pending.GetConsumingEnumerable())
            {
                VirtualCanNode[] receivers;
                lock (Nodes) receivers = Nodes.ToArray();
                foreach (VirtualCanNode node in receivers)
                {
                    if (node != sender && node.Bitrate == sender.Bitrate)
                        node.Receive(frame);
                }
                sender.MarkSent();
            }
        }
    }
}
