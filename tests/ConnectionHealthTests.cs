/*
 * Tests how AcuUdsTester and its ConnectionHealthTracker react to an unplugged adapter, to a
 * failed session recovery and to timeouts after a negative response. The first test gives a tester
 * its own Leaf Light v2 and unplugs that device. It expects one HardwareDisconnected fault, then a
 * reconnect before the next request. The second drives the recovery cool-down with a clock
 * delegate it moves by hand, and the third calls the tracker directly without any bus.
 */
using System.Diagnostics;
using Xunit;

namespace Diagnosekommunikation.Tests
{
    // Inside the namespace, so that Kvaser names the adapter class and not the driver's namespace.
    using Diagnosekommunikation.CANInterfaces;
    using Diagnosekommunikation.Stubs;
    using Diagnosekommunikation.UDS;
    using Diagnosekommunikation.UDS.Identification;
    using Diagnosekommunikation.UDS.Responses;

    /// <summary>
    /// Job 5: connection health, reconnection and session recovery with its cool-down.
    /// </summary>
    public class ConnectionHealthTests : AcuTestBase
    {
        [Fact]
        public async Task UnpluggedAdapterIsReportedAndReconnectedBeforeTheNextRequest()
        {
            Acu.DataRecords[0xF190] = Bench.Record("WDB9634031L123456");
            KvaserLeafLightV2 kvaser = Bench.KvaserV2Online(false);
            // The stopwatch starts before the tester is built, so the wait below ends about 4.5 s
            // after the tester began, not after the unplug.
            var started = Stopwatch.StartNew();
            var tester = new AcuUdsTester(kvaser);
            var faults = new List<ConnectionFault>();
            int restored = 0;
            // Both events are counted from here, so the asserts below count every fault and
            // restore in this test.
            tester.Health.FaultDetected += faults.Add;
            tester.Health.Restored += () => restored++;

            VirtualCanBus.KvaserLeafLightV2.Unplug();
            try
            {
                // One tester present falls due while the adapter is unplugged.
                await Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, 4500 - started.ElapsedMilliseconds)));
                // The read fails with IOException while the device is gone.
                await Assert.ThrowsAsync<IOException>(() => new VinReadService(tester).ExecuteService());
            }
            finally
            {
                VirtualCanBus.KvaserLeafLightV2.PlugIn();
            }
            // Assert.Single shows that the failed tester present and the failed read together
            // raised only one fault.
            Assert.Equal(ConnectionFaultKind.HardwareDisconnected, Assert.Single(faults).Kind);

            // With the device back, this read first reconnects and then succeeds, which raises
            // Restored exactly once.
            Assert.Equal("WDB9634031L123456", (await new VinReadService(tester).ExecuteService()).Vin);
            Assert.Equal(1, restored);
            Assert.False(tester.Health.IsFaulted);

            tester.Dispose();
            kvaser.Dispose();
        }

        [Fact]
        public async Task FailedSessionRecoveryIsNotRetriedBeforeItsCooldownHasPassed()
        {
            // The clock delegate reads this local, so moving now below shifts the cool-down clock
            // with no real waiting.
            DateTime now = new DateTime(2026, 12, 10, 12, 0, 0, DateTimeKind.Utc);
            using var tester = new AcuUdsTester(Bench.Kvaser,
                sessionRecovery: new SessionRecoveryCooldown(TimeSpan.FromSeconds(10), () => now));
            // The ACU has no entry for 0xF1A0 in DataRecords, so each read is refused.
            var read = new ReadDataByIdentifierService<byte[]>(tester, 0xF1A0, bytes => bytes);

            // The ACU holds no record 0xF1A0: the retry in the extended session is refused too.
            await Assert.ThrowsAsync<UdsNegativeResponseException>(read.ExecuteAsync);
            // The first refusal started recovery: the tester switched the ACU to session 0x03 and
            // retried, and the retry was refused as well.
            Assert.Equal(0x03, Acu.Session);

            // Reset to 0x01 so the next read shows whether the tester switches the session again.
            Acu.Session = 0x01;
            // 9 s after the failed recovery falls inside the 10 s cool-down, so no switch is made
            // and the session stays 0x01.
            now = now.AddSeconds(9);
            await Assert.ThrowsAsync<UdsNegativeResponseException>(read.ExecuteAsync);
            Assert.Equal(0x01, Acu.Session);

            // At exactly 10 s the cool-down is over, so recovery runs again and the session
            // becomes 0x03.
            now = now.AddSeconds(1);
            await Assert.ThrowsAsync<UdsNegativeResponseException>(read.ExecuteAsync);
            Assert.Equal(0x03, Acu.Session);
        }

        [Fact]
        public void TimeoutsAfterANegativeAnswerAreCountedUpToTheThreshold()
        {
            // Two timeouts in a row make a fault.
            var tracker = new ConnectionHealthTracker(() => true, consecutiveTimeoutThreshold: 2);
            var faults = new List<ConnectionFaultKind>();
            tracker.FaultDetected += fault => faults.Add(fault.Kind);

            // A negative response raises its own fault right away.
            tracker.RecordNegativeResponse(0x22, NegativeResponseCode.RequestOutOfRange);
            // One timeout after the negative response stays below the threshold of 2; the second
            // reaches it and raises EcuNotResponding.
            tracker.RecordTimeout();
            Assert.Equal([ConnectionFaultKind.NegativeResponse], faults);
            tracker.RecordTimeout();
            Assert.Equal([ConnectionFaultKind.NegativeResponse, ConnectionFaultKind.EcuNotResponding], faults);
        }
    }
}
