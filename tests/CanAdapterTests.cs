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
        private static Task<Message> NextMessage(ICanInterface canInterface)
        {
            var received = new TaskCompletionSource<Message>(TaskCreationOptions.RunContinuationsAsynchronously);
            AsyncEventHandler<Message> handler = null!;
            handler = (_, message) =>
            {
                canInterface.CanMessageReceived -= handler;
                received.TrySetResult(message);
                return Task.CompletedTask;
            };
            canInterface.CanMessageReceived += handler;
            return received.Task.WaitAsync(TimeSpan.FromSeconds(2));
        }

        [Fact]
        public async Task KvaserAndPeakAt500kExchangeFramesThroughTheirFilters()
        {
            Assert.True(Kvaser.TryFindChannel(KvaserLeafLightV2.DeviceDescription, out int kvaserChannel));
            Assert.True(PCanUsb.TryFindChannel("PCAN-USB", out int peakChannel));
            using var kvaser = new KvaserLeafLightV2();
            using var peak = new PCanUsb();
            kvaser.SetChannel(kvaserChannel);
            kvaser.SetBaudrateTo500K();
            peak.SetChannel(peakChannel);
            peak.SetBaudrateTo500K();
            peak.SetFilter(0x7E6);
            Assert.True(kvaser.GoOnline());
            Assert.True(peak.GoOnline());

            // Each side first gets a frame its filter drops, then one it passes on.
            Task<Message> atPeak = NextMessage(peak);
            await kvaser.Transmit(new Message(0x7E7, [0x01, 0x02]));
            await kvaser.Transmit(new Message(0x7E6, [0x02, 0x3E, 0x80]));
            Message fromKvaser = await atPeak;
            Assert.Equal(0x7E6, fromKvaser.Id);
            Assert.Equal(new byte[] { 0x02, 0x3E, 0x80 }, fromKvaser.Data);

            Task<Message> atKvaser = NextMessage(kvaser);
            await peak.Transmit(new Message(0x123, [0x09]));
            await peak.Transmit(new Message(0x7EF, [0x03, 0x7E, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00]));
            Message fromPeak = await atKvaser;
            Assert.Equal(0x7EF, fromPeak.Id);
            Assert.Equal(new byte[] { 0x03, 0x7E, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }, fromPeak.Data);

            Assert.True(kvaser.GoOffline());
            await Assert.ThrowsAsync<IOException>(() => kvaser.Transmit(new Message(0x7E6, [0x00])));
        }

        [Fact]
        public async Task UnpluggedKvaserIsSeenAndReconnectBringsItBack()
        {
            Assert.True(Kvaser.TryFindChannel(KvaserLeafLightV2.DeviceDescription, out int channel));
            using var kvaser = new KvaserLeafLightV2();
            kvaser.SetChannel(channel);
            Assert.True(kvaser.GoOnline());
            Assert.True(kvaser.IsStillConnected());

            VirtualCanBus.KvaserLeafLightV2.Unplug();
            try
            {
                Assert.False(kvaser.IsStillConnected());
                await Assert.ThrowsAsync<IOException>(() => kvaser.Transmit(new Message(0x7E6, [0x00])));
                Assert.False(kvaser.TryReconnect());
            }
            finally
            {
                VirtualCanBus.KvaserLeafLightV2.PlugIn();
            }

            Assert.True(kvaser.TryReconnect());
            Assert.True(kvaser.IsStillConnected());
            await kvaser.Transmit(new Message(0x7E6, [0x00]));
        }

        [Fact]
        public void OnlyPluggedInAdaptersAreFound()
        {
            Assert.True(Kvaser.IsAvailable("kvaser leaf light hs"));
            Assert.True(Kvaser.TryFindChannel(KvaserLeafLightV2.DeviceDescription, out int kvaserChannel));
            Assert.Equal(1, kvaserChannel);
            Assert.True(PCanUsb.TryFindChannel(PCanUsbFd.DeviceDescription, out int peakChannel));
            Assert.Equal(0x52, peakChannel);
            Assert.True(new PCanUsbFd().IsStillConnected());
            Assert.False(Kvaser.IsAvailable("Kvaser Leaf Pro"));

            VirtualCanBus.KvaserLeafLightV2.Unplug();
            VirtualCanBus.PcanUsbFd.Unplug();
            try
            {
                Assert.False(Kvaser.TryFindChannel(KvaserLeafLightV2.DeviceDescription, out kvaserChannel));
                Assert.Equal(-1, kvaserChannel);
                Assert.False(PCanUsb.TryFindChannel(PCanUsbFd.DeviceDescription, out peakChannel));
                Assert.Equal(-1, peakChannel);
                Assert.False(PCanUsb.IsAvailable(PCanUsbFd.DeviceDescription));
                Assert.False(new PCanUsbFd().IsStillConnected());
                Assert.True(PCanUsb.IsAvailable("PCAN-USB"));
            }
            finally
            {
                VirtualCanBus.KvaserLeafLightV2.PlugIn();
                VirtualCanBus.PcanUsbFd.PlugIn();
            }
        }

        [Fact]
        public void DriverVersionsAreRead()
        {
            Assert.Equal("1.0", CanDriverVersion.Kvaser());
            Assert.Equal("1.0.0", CanDriverVersion.Peak());
        }
    }
}
