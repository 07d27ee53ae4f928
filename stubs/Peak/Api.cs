// Stand-in for the PEAK PCAN-Basic .NET API and its driver: there is no PEAK driver or hardware here.
// It drives the PEAK adapters of the virtual CAN bus (Diagnosekommunikation.Stubs.VirtualCanBus).
using System.Collections.Concurrent;
using Diagnosekommunikation.Stubs;
using Microsoft.Win32.SafeHandles;

namespace Peak.Can.Basic
{
    /// <summary>
    /// The PCAN-Basic calls the library makes. <see cref="PcanChannel.Usb01"/> is the PCAN-USB,
    /// <see cref="PcanChannel.Usb02"/> the PCAN-USB FD.
    /// </summary>
    public static class Api
    {
        private static readonly Dictionary<PcanChannel, VirtualCanAdapter> Adapters = new()
        {
            [PcanChannel.Usb01] = VirtualCanBus.PcanUsb,
            [PcanChannel.Usb02] = VirtualCanBus.PcanUsbFd,
        };
        private static readonly ConcurrentDictionary<PcanChannel, VirtualCanChannel> Initialized = new();

        public static PcanStatus Initialize(PcanChannel channel, Bitrate bitrate)
        {
            if (!Adapters.TryGetValue(channel, out VirtualCanAdapter? adapter) || !adapter.IsPluggedIn)
                return PcanStatus.HardwareNotFound;
            VirtualCanChannel? opened = adapter.Open();
            if (opened == null) return PcanStatus.AlreadyInitialized;
            opened.Bitrate = (int)bitrate;
            Initialized[channel] = opened;
            VirtualCanBus.Attach(opened);
            return PcanStatus.OK;
        }

        public static PcanStatus Uninitialize(PcanChannel channel)
        {
            if (!Initialized.TryRemove(channel, out VirtualCanChannel? opened)) return PcanStatus.NotInitialized;
            if (opened.IsOpen) opened.Adapter.Close();
            return PcanStatus.OK;
        }

        /// <summary>Empties the channel's receive queue.</summary>
        public static PcanStatus Reset(PcanChannel channel)
        {
            if (!TryGetChannel(channel, out VirtualCanChannel opened)) return PcanStatus.NotInitialized;
            opened.ReceiveQueue.Clear();
            return PcanStatus.OK;
        }

        /// <summary>
        /// <see cref="PcanParameter.ReceiveEvent"/>: <paramref name="value"/> is the handle of the caller's wait handle,
        /// which is set whenever a frame arrives.
        /// </summary>
        public static PcanStatus SetValue(PcanChannel channel, PcanParameter parameter, uint value)
        {
            if (!TryGetChannel(channel, out VirtualCanChannel opened)) return PcanStatus.NotInitialized;
            if (parameter != PcanParameter.ReceiveEvent) return PcanStatus.IllegalParameter;
            var receiveEvent = new EventWaitHandle(false, EventResetMode.AutoReset)
            {
                SafeWaitHandle = new SafeWaitHandle((IntPtr)value, false)
            };
            opened.FrameQueued = () => receiveEvent.Set();
            return PcanStatus.OK;
        }

        /// <summary><see cref="PcanParameter.ApiVersion"/>: the stand-in's own version.</summary>
        public static PcanStatus GetValue(PcanChannel channel, PcanParameter parameter, out string value)
        {
            value = "";
            if (parameter != PcanParameter.ApiVersion) return PcanStatus.IllegalParameter;
            value = typeof(Api).Assembly.GetName().Version!.ToString(3);
            return PcanStatus.OK;
        }

        /// <summary>Lists the PCAN channels whose adapter is plugged in.</summary>
        public static PcanStatus GetAttachedChannels(out PcanChannelInformation[] channels)
        {
            channels = Adapters.Where(entry => entry.Value.IsPluggedIn)
                .Select(entry => new PcanChannelInformation(entry.Key, entry.Value.DeviceName))
                .ToArray();
            return PcanStatus.OK;
        }

        /// <summary>Frames of the given kind pass when their id lies from <paramref name="fromId"/> to <paramref name="toId"/>.</summary>
        public static PcanStatus FilterMessages(PcanChannel channel, uint fromId, uint toId, FilterMode mode)
        {
            if (!TryGetChannel(channel, out VirtualCanChannel opened)) return PcanStatus.NotInitialized;
            opened.SetAcceptanceFilter(mode == FilterMode.Extended, id => id >= fromId && id <= toId);
            return PcanStatus.OK;
        }

        /// <summary>Takes the oldest received frame; <see cref="PcanStatus.ReceiveQueueEmpty"/> when there is none.</summary>
        public static PcanStatus Read(PcanChannel channel, out PcanMessage message)
        {
            message = default;
            if (!TryGetChannel(channel, out VirtualCanChannel opened)) return PcanStatus.NotInitialized;
            if (!opened.ReceiveQueue.TryDequeue(out VirtualCanFrame? frame)) return PcanStatus.ReceiveQueueEmpty;
            message = new PcanMessage((uint)frame.Id, frame.Extended ? MessageType.Extended : MessageType.Standard,
                (byte)frame.Data.Length, frame.Data, false);
            return PcanStatus.OK;
        }

        public static PcanStatus Write(PcanChannel channel, PcanMessage message)
        {
            if (!TryGetChannel(channel, out VirtualCanChannel opened)) return PcanStatus.NotInitialized;
            if (message.DLC > 8 || message.DLC > message.Data.Length) return PcanStatus.IllegalParameter;
            opened.Send(new VirtualCanFrame((int)message.ID, message.Data.Take(message.DLC).ToArray(),
                message.MsgType == MessageType.Extended));
            return PcanStatus.OK;
        }

        public static PcanStatus GetErrorText(PcanStatus status, out string text)
        {
            text = status switch
            {
                PcanStatus.OK => "No error",
                PcanStatus.ReceiveQueueEmpty => "The receive queue is empty",
                PcanStatus.HardwareNotFound => "The channel's hardware is not there",
                PcanStatus.NotInitialized => "The channel is not initialized",
                PcanStatus.AlreadyInitialized => "The channel is already in use",
                PcanStatus.IllegalParameter => "A parameter is not valid",
                _ => "Unknown error (" + (int)status + ")",
            };
            return PcanStatus.OK;
        }

        /// <summary>A channel counts while it is initialized and its adapter has not been unplugged since.</summary>
        private static bool TryGetChannel(PcanChannel channel, out VirtualCanChannel opened)
            => Initialized.TryGetValue(channel, out opened!) && opened.IsOpen;
    }
}
