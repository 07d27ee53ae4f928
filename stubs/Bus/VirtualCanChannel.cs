// Stand-in: an adapter's open channel on the virtual CAN bus, as a driver stand-in keeps it.
using System.Collections.Concurrent;

namespace Diagnosekommunikation.Stubs
{
    /// <summary>
    /// An open channel of a <see cref="VirtualCanAdapter"/>: the frames that pass its acceptance filter wait in its queue.
    /// </summary>
    public class VirtualCanChannel : VirtualCanNode
    {
        public VirtualCanAdapter Adapter { get; }
        public ConcurrentQueue<VirtualCanFrame> ReceiveQueue { get; } = new();

        /// <summary>The acceptance filter; every frame passes until a driver sets one.</summary>
        public Func<VirtualCanFrame, bool> Accepts { get; private set; } = _ => true;

        /// <summary>The driver's receive notification, called after a frame is queued.</summary>
        public Action? FrameQueued { get; set; }

        /// <summary>True while the adapter is plugged in and this channel has not been closed.</summary>
        public bool IsOpen => Adapter.OpenChannel == this;

        internal VirtualCanChannel(VirtualCanAdapter adapter)
        {
            Adapter = adapter;
        }

        /// <summary>
        /// Sets the filter for one kind of identifier (standard or extended); the other kind keeps the filter it had.
        /// </summary>
        public void SetAcceptanceFilter(bool extended, Func<int, bool> idPasses)
        {
            Func<VirtualCanFrame, bool> otherKind = Accepts;
            Accepts = frame => frame.Extended == extended ? idPasses(frame.Id) : otherKind(frame);
        }

        protected internal override void Receive(VirtualCanFrame frame)
        {
            if (!Accepts(frame)) return;
            ReceiveQueue.Enqueue(frame);
            FrameQueued?.Invoke();
        }
    }
}
