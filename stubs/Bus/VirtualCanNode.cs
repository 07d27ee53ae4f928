// Stand-in: a node on the virtual CAN bus (an adapter's open channel, or the ACU stand-in).
namespace Diagnosekommunikation.Stubs
{
    /// <summary>
    /// A node on the <see cref="VirtualCanBus"/>: it sends frames and receives those of the other nodes
    /// that run at its bitrate.
    /// </summary>
    public abstract class VirtualCanNode
    {
        private int _framesInFlight;

        /// <summary>Bitrate in bit/s; a node only sees the frames of nodes at the same bitrate.</summary>
        public int Bitrate { get; set; } = 250000;

        /// <summary>Puts a frame on the bus; every other node at this bitrate receives it.</summary>
        public void Send(VirtualCanFrame frame)
        {
            Interlocked.Increment(ref _framesInFlight);
            VirtualCanBus.Dispatch(this, frame);
        }

        /// <summary>Waits until every frame this node sent has been put on the bus.</summary>
        public bool WaitUntilSent(int timeoutMs)
            => SpinWait.SpinUntil(() => Volatile.Read(ref _framesInFlight) == 0, timeoutMs);

        internal void MarkSent() => Interlocked.Decrement(ref _framesInFlight);

        /// <summary>Called on the bus's own thread for every frame of another node at this bitrate.</summary>
        protected internal abstract void Receive(VirtualCanFrame frame);
    }
}
