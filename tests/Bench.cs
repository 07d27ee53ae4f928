using System.Text;
using Xunit;

namespace Diagnosekommunikation.Tests
{
    // Inside the namespace, so that Kvaser names the adapter class and not the driver's namespace.
    using Diagnosekommunikation.CAN;
    using Diagnosekommunikation.CANInterfaces;
    using Diagnosekommunikation.Stubs;

    /// <summary>
    /// The test bench on the virtual CAN bus: a Kvaser Leaf Light HS and a PCAN-USB FD online at 250k for the whole run,
    /// and the ACU stand-in.
    /// </summary>
    internal static class Bench
    {
        private static AcuStandIn? _acu;

        /// <summary>
        /// Static initializers run in textual order on first use of Bench, so the Kvaser is opened
        /// before the PCAN-USB FD. If an Assert fails here, every later use of Bench throws
        /// TypeInitializationException.
        /// </summary>
        public static KvaserLeafLightHS Kvaser { get; } =
            KvaserOnline(new KvaserLeafLightHS(), KvaserLeafLightHS.DeviceDescription, false);

        public static PCanUsbFd Peak { get; } = PeakOnline(new PCanUsbFd(), PCanUsbFd.DeviceDescription, false, 0x7EE);

        /// <summary>Unplugs the last test's ACU and plugs in a new one with an empty memory.</summary>
        public static AcuStandIn PlugInNewAcu()
        {
            // The previous ACU is unplugged before the new one is plugged in, so only one ACU from
            // this class is on the bus at a time.
            _acu?.Unplug();
            _acu = new AcuStandIn();
            _acu.PlugIn();
            return _acu;
        }

        /// <summary>A new Kvaser Leaf Light v2 online at 250k, or at 500k; the caller takes it offline.</summary>
        public static KvaserLeafLightV2 KvaserV2Online(bool at500k)
            => KvaserOnline(new KvaserLeafLightV2(), KvaserLeafLightV2.DeviceDescription, at500k);

        /// <summary>A new PCAN-USB online at 250k, or at 500k, passing on <paramref name="filter"/>; the caller takes it offline.</summary>
        public static PCanUsb PcanUsbOnline(bool at500k, int filter)
            => PeakOnline(new PCanUsb(), "PCAN-USB", at500k, filter);

        /// <summary>A data record as the ACU sends it: numbers big-endian, strings ASCII.</summary>
        public static byte[] Record(params object[] values) => values.SelectMany(value => value switch
        {
            float number => BitConverter.GetBytes(number).Reverse(),
            uint number => BitConverter.GetBytes(number).Reverse(),
            ushort number => BitConverter.GetBytes(number).Reverse(),
            byte number => [number],
            bool flag => [(byte)(flag ? 1 : 0)],
            string text => Encoding.ASCII.GetBytes(text),
            byte[] bytes => bytes,
            _ => throw new ArgumentException("No encoding for " + value),
        }).ToArray();

        /// <summary>The next frame the interface passes on, within 5 s.</summary>
        public static Task<Message> NextMessage(ICanInterface canInterface)
        {
            // RunContinuationsAsynchronously keeps the awaiting test from running inline inside
            // the handler on the receive thread.
            var received = new TaskCompletionSource<Message>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler is declared first so that the lambda can unsubscribe itself.
            AsyncEventHandler<Message> handler = null!;
            handler = (_, message) =>
            {
                // The handler unsubscribes on the first frame, so later frames are not taken.
                // TrySetResult tolerates a second call that was already under way.
                canInterface.CanMessageReceived -= handler;
                received.TrySetResult(message);
                return Task.CompletedTask;
            };
            // The handler is subscribed before returning, so callers must call this before
            // transmitting the frame they expect.
            canInterface.CanMessageReceived += handler;
            // If no frame arrives within 5 s, the task fails with TimeoutException.
            return received.Task.WaitAsync(TimeSpan.FromSeconds(5));
        }

        /// <summary>Brings a Kvaser adapter online on the channel of its device, at 250k or at 500k.</summary>
        private static T KvaserOnline<T>(T kvaser, string deviceDescription, bool at500k) where T : CANInterfaces.Kvaser
        {
            Assert.True(CANInterfaces.Kvaser.TryFindChannel(deviceDescription, out int channel));
            // The channel and bitrate are both set before GoOnline, whose result is asserted.
            kvaser.SetChannel(channel);
            if (at500k) kvaser.SetBaudrateTo500K();
            Assert.True(kvaser.GoOnline());
            return kvaser;
        }

        /// <summary>Brings a PEAK adapter online on the channel of its device, at 250k or at 500k, passing on <paramref name="filter"/>.</summary>
        private static T PeakOnline<T>(T peak, string deviceName, bool at500k, int filter) where T : PCanUsb
        {
            Assert.True(PCanUsb.TryFindChannel(deviceName, out int channel));
            peak.SetChannel(channel);
            if (at500k) peak.SetBaudrateTo500K();
            peak.SetFilter(filter);
            Assert.True(peak.GoOnline());
            return peak;
        }
    }
}
