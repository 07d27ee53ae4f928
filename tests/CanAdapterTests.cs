/*
 * Tests the CAN adapter classes on the virtual bus: frame exchange between a Kvaser and a PCAN-USB
 * through their receive filters, spotting an unplugged adapter and reconnecting it, finding
 * channels by device description, and reading driver versions. All tests share the adapters in
 * Bench, which stay online for the whole run. Several tests unplug and replug devices on
 * VirtualCanBus, so the assembly attribute below runs tests one at a time; in parallel, one test's
 * unplug would break another's frames.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Diagnosekommunikation.Tests
{
    // Inside the namespace, so that Kvaser names the adapter class and not the driver's namespace.
    using Diagnosekommunikation.CAN;
    using Diagnosekommunikation.CANInterfaces;
    using Diagnosekommunikation.Stubs;

    /// <summary>
    /// Jobs 1 to 3: the Kvaser and PEAK adapters on the driver stand-ins.
    /// </summary>
    public class CanAdapterTests
    {
        /// <summary>
        /// The PCAN-USB opened here passes only 0x7E7, while the bench PCAN-USB FD stays online on
        /// the same bus with its own 0x7EE filter.
        /// </summary>
        [Fact]
        public async Task KvaserAndPeakExchangeFramesThroughTheirFilters()
        {
            using PCanUsb peak = Bench.PcanUsbOnline(false, 0x7E7);

            // A subscriber that throws does not stop the frames that follow from being passed on.
            var thrown = new TaskCompletionSource();
            // The handler completes thrown before it throws, so the test can wait for the delivery
            // even though the handler fails.
            AsyncEventHandler<Message> failing = (_, _) =>
            {
                thrown.SetResult();
                throw new InvalidOperationException("A subscriber's fault");
            };
            peak.CanMessageReceived += failing;
            // 0x7E7 matches this PCAN-USB's filter, so the frame reaches the failing subscriber.
            await Bench.Kvaser.Transmit(new Message(0x7E7, [0x01]));
            await thrown.Task.WaitAsync(TimeSpan.FromSeconds(5));
            // Removed so the 0x7E7 frame sent below does not reach it again.
            peak.CanMessageReceived -= failing;

            // An adapter disposed without going online leaves the channels of those online alone: the bench Kvaser's,
            // the first one opened, and this PCAN-USB's.
            new KvaserLeafLightV2().Dispose();
            // 0x51 is the channel TryFindChannel reports for the PCAN-USB, which this test's peak
            // holds online, so the exchange below shows that disposing this instance left it open.
            var offline = new PCanUsb();
            offline.SetChannel(0x51);
            offline.Dispose();

            // Each side first gets a frame its filter drops, then one it passes on.
            Task<Message> atPeak = Bench.NextMessage(peak);
            // 0x7E8 is outside the 0x7E7 filter, so the first frame peak passes on must be the
            // next one.
            await Bench.Kvaser.Transmit(new Message(0x7E8, [0x01, 0x02]));
            await Bench.Kvaser.Transmit(new Message(0x7E7, [0x02, 0x3E, 0x80]));
            Message fromKvaser = await atPeak;
            Assert.Equal(0x7E7, fromKvaser.Id);
            Assert.Equal(new byte[] { 0x02, 0x3E, 0x80 }, fromKvaser.Data);

            Task<Message> atKvaser = Bench.NextMessage(Bench.Kvaser);
            // The bench Kvaser has to drop 0x123, or atKvaser would finish with that frame and the
            // Id check would fail.
            await peak.Transmit(new Message(0x123, [0x09]));
            await peak.Transmit(new Message(0x7ED, [0x03, 0x7E, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00]));
            Message fromPeak = await atKvaser;
            Assert.Equal(0x7ED, fromPeak.Id);
            Assert.Equal(new byte[] { 0x03, 0x7E, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }, fromPeak.Data);
        }

        /// <summary>
        /// The v2 runs at 500k here, so the PCAN-USB below is also opened at 500k to share its bit
        /// rate.
        /// </summary>
        [Fact]
        public async Task UnpluggedKvaserIsSeenAndReconnectBringsItBackAt500k()
        {
            using KvaserLeafLightV2 kvaser = Bench.KvaserV2Online(true);
            Assert.True(kvaser.IsStillConnected());

            // The finally block plugs the device back in even when an assertion fails, so later
            // tests still find it.
            VirtualCanBus.KvaserLeafLightV2.Unplug();
            try
            {
                Assert.False(kvaser.IsStillConnected());
                await Assert.ThrowsAsync<IOException>(() => kvaser.Transmit(new Message(0x7E6, [0x00])));
                // Reconnecting fails while the device is absent and succeeds once it is back.
                Assert.False(kvaser.TryReconnect());
            }
            finally
            {
                VirtualCanBus.KvaserLeafLightV2.PlugIn();
            }

            Assert.True(kvaser.TryReconnect());
            Assert.True(kvaser.IsStillConnected());
            using PCanUsb peak = Bench.PcanUsbOnline(true, 0x7E6);
            Task<Message> atPeak = Bench.NextMessage(peak);
            await kvaser.Transmit(new Message(0x7E6, [0x01, 0x55]));
            Assert.Equal(new byte[] { 0x01, 0x55 }, (await atPeak).Data);

            // Going offline straight after going online leaves the receive consumer to end cleanly.
            kvaser.GoOffline();
            // Each round brings a fresh v2 online at 250k and takes it straight offline, so a
            // receive consumer that failed to stop would show within many rounds.
            for (int i = 0; i < 10000; i++)
                Bench.KvaserV2Online(false).GoOffline();
        }

        [Fact]
        public void OnlyPluggedInAdaptersAreFound()
        {
            // Lowercase names here and uppercase ones below both match, so lookup ignores case.
            Assert.True(Kvaser.IsAvailable("kvaser leaf light hs"));
            Assert.True(Kvaser.TryFindChannel(KvaserLeafLightV2.DeviceDescription, out int kvaserChannel));
            Assert.Equal(1, kvaserChannel);
            Assert.True(PCanUsb.TryFindChannel("pcan-usb", out int peakChannel));
            Assert.Equal(0x51, peakChannel);
            // A new PCAN-USB FD instance that has not gone online still reports connected, because
            // its device is plugged in.
            Assert.True(new PCanUsbFd().IsStillConnected());
            Assert.False(Kvaser.IsAvailable("Kvaser Leaf Pro"));

            VirtualCanBus.KvaserLeafLightV2.Unplug();
            VirtualCanBus.PcanUsb.Unplug();
            try
            {
                Assert.False(Kvaser.TryFindChannel(KvaserLeafLightV2.DeviceDescription, out kvaserChannel));
                // A failed lookup still sets the out channel, to -1.
                Assert.Equal(-1, kvaserChannel);
                Assert.False(PCanUsb.TryFindChannel("PCAN-USB", out peakChannel));
                Assert.Equal(-1, peakChannel);
                Assert.False(PCanUsb.IsAvailable("PCAN-USB"));
                // Unplugging the PCAN-USB leaves the PCAN-USB FD available, so the two
                // descriptions are matched apart.
                Assert.True(PCanUsb.IsAvailable(PCanUsbFd.DeviceDescription));
            }
            finally
            {
                VirtualCanBus.KvaserLeafLightV2.PlugIn();
                VirtualCanBus.PcanUsb.PlugIn();
            }
        }

        [Fact]
        public void DriverVersionsAreRead()
        {
            // The Kvaser version has two parts and the PEAK version three, and each string is
            // compared exactly as returned.
            Assert.Equal("1.0", CanDriverVersion.Kvaser());
            Assert.Equal("1.0.0", CanDriverVersion.Peak());
        }
    }
}
