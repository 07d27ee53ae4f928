using System;
using System.Threading.Tasks;
using Diagnosekommunikation.CAN;

namespace Diagnosekommunikation.CANInterfaces
{
    /// <summary>
    /// Works like EventHandler but returns a Task, so subscribers can do asynchronous work.
    /// </summary>
    public delegate Task AsyncEventHandler<TEventArgs>(object sender, TEventArgs e);
    /// <summary>
    /// Common contract for all CAN interface hardware (PCAN USB / PCAN USB FD, Kvaser Leaf Light HS / v2).
    /// Implementations wrap their native API (e.g. Kvaser CANlib, PCAN-Basic) and expose a uniform surface
    /// for the GUI and ACU communication layer.
    ///
    /// Typical lifecycle:
    ///   SetChannel(channel) → GoOnline() → subscribe to CanMessageReceived → use → GoOffline().
    /// </summary>
    public interface ICanInterface : IDisposable
    {
        /// <summary>
        /// Selects which physical channel/device of this interface type to talk to.
        /// Must be called before <see cref="GoOnline"/>. Returns true on success.
        /// </summary>
        bool SetChannel(int channel);

        /// <summary>
        /// Brings the interface online: opens the device handle, installs receive notification,
        /// and enables CAN traffic. Returns false if the device can't be opened.
        /// After this returns true, <see cref="CanMessageReceived"/> starts firing on incoming frames.
        /// </summary>
        bool GoOnline();

        /// <summary>
        /// Takes the interface back offline and releases the native device handle.
        /// </summary>
        bool GoOffline();

        /// <summary>
        /// Live check against the host CAN driver that this interface still has its expected hardware
        /// physically attached, independent of whether the interface is currently online.
        /// </summary>
        bool IsStillConnected();

        /// <summary>
        /// Attempts to recover from a lost connection to the interface. Returns true if recovery succeeded.
        /// </summary>
        bool TryReconnect();

        /// <summary>
        /// Sets the bus to 250kBaud.
        /// </summary>
        bool SetBaudrateTo250K();
        /// <summary>
        /// Same contract as SetBaudrateTo250K, for a bus speed of 500 kBaud.
        /// </summary>
        bool SetBaudrateTo500K();

        /// <summary>Sends a CAN message on the bus.</summary>
        Task Transmit(Message message);

        /// <summary>
        /// Sets an acceptance filter — only frames matching the given identifier are delivered to
        /// <see cref="CanMessageReceived"/>.
        /// </summary>
        void SetFilter(int id);

        /// <summary>
        /// Event fired by a receive thread for every frame that passes the acceptance filter.
        /// Callers are expected to inspect <see cref="Message.Id"/> to route the frame to the right
        /// ECU's incoming queue.
        /// </summary>
        event AsyncEventHandler<Message> CanMessageReceived;
    }
}
