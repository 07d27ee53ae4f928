// Stand-in for the Kvaser CANlib .NET API and its driver: there is no Kvaser driver or hardware here.
// It drives the Kvaser adapters of the virtual CAN bus (Diagnosekommunikation.Stubs.VirtualCanBus).
using System.Collections.Concurrent;
using System.Diagnostics;
using Diagnosekommunikation.Stubs;

namespace Kvaser.CanLib
{
    /// <summary>
    /// The CANlib calls the library makes. Channel numbers are the Kvaser adapters' places on the bus;
    /// a channel whose adapter is unplugged has the card type <see cref="canHWTYPE_NONE"/>.
    /// </summary>
    public static class Canlib
    {
        public enum canStatus
        {
            canOK = 0,
            canERR_PARAM = -1,
            canERR_NOMSG = -2,
            canERR_NOTFOUND = -3,
            canERR_TIMEOUT = -4,
            canERR_INVHANDLE = -5,
            canERR_NOCHANNELS = -6,
        }

        public delegate void kvCallbackDelegate(int handle, IntPtr context, int notifyEvent);

        public const int canBITRATE_250K = 250000;
        public const int canBITRATE_500K = 500000;
        public const int canOPEN_EXCLUSIVE = 1;
        public const int canCHANNELDATA_CARD_TYPE = 1;
        public const int canCHANNELDATA_DEVDESCR_ASCII = 2;
        public const int canHWTYPE_NONE = 0;
        public const int canHWTYPE_VIRTUAL = 1;
        public const int canHWTYPE_LEAF = 2;
        public const int canMSG_STD = 1;
        public const int canMSG_EXT = 2;
        public const int canNOTIFY_RX = 1;
        public const int canVERSION_CANLIB32_PRODVER = 1;

        private static readonly VirtualCanAdapter[] Channels = { VirtualCanBus.KvaserLeafLightHS, VirtualCanBus.KvaserLeafLightV2 };
        private static readonly ConcurrentDictionary<int, VirtualCanChannel> Handles = new();

        /// <summary>
        /// This is empty here, but in CANlib this call sets up the driver and must come before any
        /// other call.
        /// </summary>
        public static void canInitializeLibrary()
        {
        }

        public static canStatus canEnumHardwareEx(out int channelCount)
        {
            channelCount = Channels.Length;
            return canStatus.canOK;
        }

        public static canStatus canGetChannelData(int channel, int item, out object data)
        {
            data = 0;
            if (channel < 0 || channel >= Channels.Length) return canStatus.canERR_NOTFOUND;
            if (item == canCHANNELDATA_CARD_TYPE)
                data = Channels[channel].IsPluggedIn ? canHWTYPE_LEAF : canHWTYPE_NONE;
            else if (item == canCHANNELDATA_DEVDESCR_ASCII)
                data = Channels[channel].DeviceName;
            else
                return canStatus.canERR_PARAM;
            return canStatus.canOK;
        }

        /// <summary>Returns the lowest free handle, or a negative <see cref="canStatus"/> when the channel is not there or already open.</summary>
        public static int canOpenChannel(int channel, int flags)
        {
            // Unlike CANlib, this stub ignores flags such as canOPEN_EXCLUSIVE.
            if (channel < 0 || channel >= Channels.Length || !Channels[channel].IsPluggedIn)
                return (int)canStatus.canERR_NOTFOUND;
            VirtualCanChannel? opened = Channels[channel].Open();
            if (opened == null) return (int)canStatus.canERR_NOCHANNELS;
            int handle = 0;
            while (!Handles.TryAdd(handle, opened)) handle++;
            return handle;
        }

        public static canStatus canSetBusParams(int handle, int bitrate, int tseg1, int tseg2, int sjw, int samples)
        {
            // Unlike CANlib, which sets the bit timing from tseg1, tseg2, sjw and samples, this
            // stub ignores them.
            if (!TryGetChannel(handle, out VirtualCanChannel channel)) return canStatus.canERR_INVHANDLE;
            channel.Bitrate = bitrate;
            return canStatus.canOK;
        }

        /// <summary>Frames of the given kind (extended when <paramref name="isExtended"/> is 1) pass when their id matches code under mask.</summary>
        public static canStatus canSetAcceptanceFilter(int handle, int code, int mask, int isExtended)
        {
            if (!TryGetChannel(handle, out VirtualCanChannel channel)) return canStatus.canERR_INVHANDLE;
            channel.SetAcceptanceFilter(isExtended == 1, id => (id & mask) == (code & mask));
            return canStatus.canOK;
        }

        public static canStatus canBusOn(int handle)
        {
            if (!TryGetChannel(handle, out VirtualCanChannel channel)) return canStatus.canERR_INVHANDLE;
            VirtualCanBus.Attach(channel);
            return canStatus.canOK;
        }

        public static canStatus canBusOff(int handle)
        {
            if (!TryGetChannel(handle, out VirtualCanChannel channel)) return canStatus.canERR_INVHANDLE;
            VirtualCanBus.Detach(channel);
            return canStatus.canOK;
        }

        public static canStatus canClose(int handle)
        {
            if (!Handles.TryRemove(handle, out VirtualCanChannel? channel)) return canStatus.canERR_INVHANDLE;
            if (channel.IsOpen) channel.Adapter.Close();
            return canStatus.canOK;
        }

        public static canStatus kvSetNotifyCallback(int handle, kvCallbackDelegate callback, IntPtr context, int notifyFlags)
        {
            if (!TryGetChannel(handle, out VirtualCanChannel channel)) return canStatus.canERR_INVHANDLE;
            channel.FrameQueued = (notifyFlags & canNOTIFY_RX) != 0 ? () => callback(handle, context, canNOTIFY_RX) : null;
            return canStatus.canOK;
        }

        public static canStatus canWrite(int handle, int id, byte[] data, int dlc, int flags)
        {
            if (!TryGetChannel(handle, out VirtualCanChannel channel)) return canStatus.canERR_INVHANDLE;
            if (dlc < 0 || dlc > 8 || dlc > data.Length) return canStatus.canERR_PARAM;
            channel.Send(new VirtualCanFrame(id, data.Take(dlc).ToArray(), (flags & canMSG_EXT) != 0));
            return canStatus.canOK;
        }

        /// <summary>Returns once every frame written on the handle is on the bus.</summary>
        public static canStatus canWriteSync(int handle, long timeoutMs)
        {
            if (!TryGetChannel(handle, out VirtualCanChannel channel)) return canStatus.canERR_INVHANDLE;
            return channel.WaitUntilSent((int)timeoutMs) ? canStatus.canOK : canStatus.canERR_TIMEOUT;
        }

        /// <summary>Takes the oldest received frame; <see cref="canStatus.canERR_NOMSG"/> when the queue is empty.</summary>
        public static canStatus canRead(int handle, out int id, byte[] data, out int dlc, out int flags, out long time)
        {
            id = dlc = flags = 0;
            // This is the time of the call in ms, not the frame's receive time as CANlib gives it.
            time = Stopwatch.GetTimestamp() * 1000 / Stopwatch.Frequency;
            if (!TryGetChannel(handle, out VirtualCanChannel channel)) return canStatus.canERR_INVHANDLE;
            if (!channel.ReceiveQueue.TryDequeue(out VirtualCanFrame? frame)) return canStatus.canERR_NOMSG;
            id = frame.Id;
            dlc = frame.Data.Length;
            flags = frame.Extended ? canMSG_EXT : canMSG_STD;
            Array.Copy(frame.Data, data, Math.Min(dlc, data.Length));
            return canStatus.canOK;
        }

        public static canStatus canGetErrorText(canStatus status, out string text)
        {
            text = status switch
            {
                canStatus.canOK => "No error",
                canStatus.canERR_PARAM => "Error in parameter",
                canStatus.canERR_NOMSG => "No messages available",
                canStatus.canERR_NOTFOUND => "Specified device or channel not found",
                canStatus.canERR_TIMEOUT => "Timeout occurred",
                canStatus.canERR_INVHANDLE => "Handle is invalid",
                canStatus.canERR_NOCHANNELS => "No channels available",
                _ => "Unknown error (" + (int)status + ")",
            };
            return canStatus.canOK;
        }

        /// <summary>The stand-in's own version: major in the high byte, minor in the low byte.</summary>
        public static int canGetVersionEx(int item)
        {
            if (item != canVERSION_CANLIB32_PRODVER) return 0;
            Version version = typeof(Canlib).Assembly.GetName().Version!;
            return (version.Major << 8) | version.Minor;
        }

        /// <summary>A handle counts while it is known and its adapter has not been unplugged or closed since.</summary>
        private static bool TryGetChannel(int handle, out VirtualCanChannel channel)
            => Handles.TryGetValue(handle, out channel!) && channel.IsOpen;
    }
}
