/*
 * Exercises a single request and answer through AcuUdsTester against the base class's ACU,
 * together with the ISO-TP and response rules it rests on. These cover single and multi-frame
 * transfer, the 4095-byte limit, separation-time decoding, response pending, negative and missing
 * answers, and the periodic tester present. Most tests send a raw UdsRequest with
 * GetRxTransmissionFromRequest and compare the reassembled answer or the ACU's stored record.
 * Faults are observed through the tester's Health, whose FaultDetected and Restored events and
 * IsFaulted flag follow whether exchanges fail and later succeed. Some tests open their own
 * adapter and tester so frames from the shared tester cannot interfere.
 */
using System.Diagnostics;
using Xunit;

namespace Diagnosekommunikation.Tests
{
    using Diagnosekommunikation.CAN;
    using Diagnosekommunikation.CANInterfaces;
    using Diagnosekommunikation.UDS;
    using Diagnosekommunikation.UDS.DataTransfer;
    using Diagnosekommunikation.UDS.Responses;

    /// <summary>
    /// Job 4: one UDS exchange through <see cref="AcuUdsTester"/>, with the ISO-TP and answer rules it rests on.
    /// </summary>
    public class UdsExchangeTests : AcuTestBase
    {
        /// <summary>
        /// The identifier is placed big-endian in SubID, so 0xF190 becomes 0xF1, 0x90.
        /// </summary>
        private static UdsRequest ReadRequest(ushort did)
            => new UdsRequest { ServiceID = ServiceIdentifier.ReadDataByIdentifier, SubID = [(byte)(did >> 8), (byte)did] };

        [Fact]
        public async Task RequestIsAnsweredWithTheAcusRecord()
        {
            Acu.DataRecords[0xF190] = Bench.Record("WDB9634031L123456");

            // Three header bytes plus a 17-character VIN need more than one frame, so the answer
            // is only complete after the tester has reassembled all of them.
            UdsTransmission answer = await Tester.GetRxTransmissionFromRequest(ReadRequest(0xF190));

            Assert.True(answer.TransmissionIsCompleted());
            Assert.Equal(Bench.Record((byte)0x62, (byte)0xF1, (byte)0x90, "WDB9634031L123456"), answer.GetDataBytes());
        }

        [Fact]
        public async Task SegmentedRequestAndAnswerArriveWholeWithSequenceNumbersWrapping()
        {
            Acu.Session = 0x03;
            // The write's three header bytes plus 200 bytes give 203. That is a first frame with 6
            // and 29 consecutive frames of 7, so the sequence number passes 15 and wraps to 0.
            byte[] record = Enumerable.Range(0, 200).Select(i => (byte)i).ToArray();

            await Tester.GetRxTransmissionFromRequest(new UdsRequest
            {
                ServiceID = ServiceIdentifier.WriteDataByIdentifier, SubID = [0x12, 0x34], Parameters = record
            });
            Assert.Equal(record, Acu.DataRecords[0x1234]);

            UdsTransmission answer = await Tester.GetRxTransmissionFromRequest(ReadRequest(0x1234));
            // Skip(3) drops the 0x62 and identifier bytes. The 203-byte answer wraps the sequence
            // number on the receiving side as well.
            Assert.Equal(record, answer.GetDataBytes().Skip(3));
        }

        [Fact]
        public async Task TesterPresentWaitsUntilASegmentedRequestIsSent()
        {
            // A tester of its own, with the ACU at 500k, so that no other test's tester present reaches the ACU.
            Acu.Bitrate = 500000;
            Acu.Session = 0x03;
            using KvaserLeafLightV2 kvaser = Bench.KvaserV2Online(true);
            // Consecutive frames held at least 100 ms apart stretch the send well past four
            // seconds.
            using var tester = new AcuUdsTester(kvaser) { MinimumConsecutiveFrameSeparation = TimeSpan.FromMilliseconds(100) };
            byte[] record = Enumerable.Range(0, 340).Select(i => (byte)i).ToArray();

            // 49 consecutive frames 100 ms apart: still going out when the first tester present is due, after 4 s.
            await tester.GetRxTransmissionFromRequest(new UdsRequest
            {
                ServiceID = ServiceIdentifier.WriteDataByIdentifier, SubID = [0x12, 0x34], Parameters = record
            });
            // The record arrives intact only if the tester present waits until the segmented
            // request has been sent.
            Assert.Equal(record, Acu.DataRecords[0x1234]);
        }

        [Fact]
        public async Task RequestLargerThanTheAcusBufferEndsInOverflowAndNoFault()
        {
            // The ACU accepts at most 20 bytes, and the 30 data bytes plus two header bytes exceed
            // that, so the tester ends with an overflow.
            Acu.ReceiveBufferSize = 20;
            var transfer = new TransferDataService(Tester);

            await Assert.ThrowsAsync<IsoTpOverflowException>(() => transfer.ExecuteService(0x01, new byte[30]));
            // The overflow throws but does not mark the connection faulted.
            Assert.False(Tester.Health.IsFaulted);

            // With the limit back at the ISO-TP maximum, the same service instance sends the 30
            // bytes.
            Acu.ReceiveBufferSize = 4095;
            await transfer.ExecuteService(0x01, new byte[30]);
            Assert.Equal(30, Acu.Downloaded.Count);
        }

        [Fact]
        public void EncoderRefusesMoreThan4095BytesAndSegmentsUpToThem()
        {
            var encoder = new UdsEncoder();
            // The total length, counting service byte, subfunction and parameters, equals length.
            UdsRequest Request(int length) => new UdsRequest
            {
                ServiceID = ServiceIdentifier.TransferData, SubID = [0x01], Parameters = new byte[length - 2]
            };

            UdsTransmission largest = encoder.Encode(Request(4095));
            // (4095 - 6 + 6) / 7 is the ceiling of 4089 / 7, which is 585 consecutive frames; with
            // the first frame that makes 586.
            Assert.Equal(1 + (4095 - 6 + 6) / 7, largest.GetFrames().Count);
            // First-frame type 0x1 followed by the 12-bit length 0xFFF gives the bytes 0x1F 0xFF.
            Assert.Equal(new byte[] { 0x1F, 0xFF }, largest.GetFrames()[0].Data.Take(2));
            // Frame 15 carries sequence number 15 (0x2F), and frame 16 wraps to 0 (0x20).
            Assert.Equal(0x2F, largest.GetFrames()[15].Data[0]);
            Assert.Equal(0x20, largest.GetFrames()[16].Data[0]);
            // 4096 does not fit the 12-bit length and is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => encoder.Encode(Request(4096)));
        }

        [Fact]
        public void SeparationTimeIsDecodedInMillisecondsMicrosecondsOrAsMaximum()
        {
            // 0x00 to 0x7F are milliseconds (0x14 = 20 ms), 0xF1 to 0xF9 are 100 µs steps (0xF3 =
            // 0.3 ms), and the reserved 0x80 is taken as 127 ms.
            Assert.Equal(TimeSpan.FromMilliseconds(20), AcuUdsTester.DecodeSeparationTime(0x14));
            Assert.Equal(TimeSpan.FromMilliseconds(0.3), AcuUdsTester.DecodeSeparationTime(0xF3));
            Assert.Equal(TimeSpan.FromMilliseconds(127), AcuUdsTester.DecodeSeparationTime(0x80));
        }

        [Fact]
        public async Task ResponsePendingThenTheAnswerIsOneSuccess()
        {
            // With two floats, the answer spans more than one frame after the pending reply.
            Acu.DataRecords[0x0211] = Bench.Record(1200f, 1190f);
            // The ACU first answers with response pending. The tester must keep waiting, return
            // the real answer and report no fault.
            Acu.AnswerNextWithResponsePending = true;
            var faults = new List<ConnectionFault>();
            Tester.Health.FaultDetected += faults.Add;

            UdsTransmission answer = await Tester.GetRxTransmissionFromRequest(ReadRequest(0x0211));

            Assert.Equal(Bench.Record((byte)0x62, (byte)0x02, (byte)0x11, 1200f, 1190f), answer.GetDataBytes());
            Assert.Empty(faults);
        }

        [Fact]
        public async Task NegativeAnswerThrowsAndIsReportedUntilTheNextGoodAnswer()
        {
            Acu.DataRecords[0xF190] = Bench.Record("WDB9634031L123456");
            var faults = new List<ConnectionFault>();
            int restored = 0;
            Tester.Health.FaultDetected += faults.Add;
            Tester.Health.Restored += () => restored++;

            // The ACU holds no record for 0xF1A0, so it answers negatively.
            var refused = await Assert.ThrowsAsync<UdsNegativeResponseException>(
                () => Tester.GetRxTransmissionFromRequest(ReadRequest(0xF1A0)));

            // The exception carries the refused service 0x22 and the decoded negative response
            // code.
            Assert.Equal(0x22, refused.ServiceIdentifier);
            Assert.Equal(NegativeResponseCode.RequestOutOfRange, refused.NegativeResponseCode);
            ConnectionFault fault = Assert.Single(faults);
            Assert.Equal(ConnectionFaultKind.NegativeResponse, fault.Kind);
            Assert.Equal("Request out of range.", fault.Message);
            // The fault stays set until a later exchange succeeds.
            Assert.True(Tester.Health.IsFaulted);

            // A good answer clears the fault and raises Restored exactly once.
            await Tester.GetRxTransmissionFromRequest(ReadRequest(0xF190));
            Assert.Equal(1, restored);
            Assert.False(Tester.Health.IsFaulted);
        }

        [Fact]
        public async Task SilentAcuTimesOutAsNotRespondingUntilItAnswersAgain()
        {
            Acu.DataRecords[0xF190] = Bench.Record("WDB9634031L123456");
            Acu.Silent = true;
            var faults = new List<ConnectionFault>();
            int restored = 0;
            Tester.Health.FaultDetected += faults.Add;
            Tester.Health.Restored += () => restored++;

            // With no answer, the call ends in TimeoutException and a single EcuNotResponding
            // fault.
            await Assert.ThrowsAsync<TimeoutException>(() => Tester.GetRxTransmissionFromRequest(ReadRequest(0xF190)));
            Assert.Equal(ConnectionFaultKind.EcuNotResponding, Assert.Single(faults).Kind);

            Acu.Silent = false;
            await Tester.GetRxTransmissionFromRequest(ReadRequest(0xF190));
            Assert.Equal(1, restored);
        }

        [Fact]
        public async Task DisposedTesterNoLongerHandlesTheAdaptersFrames()
        {
            Acu.DataRecords[0x0100] = [0x01];
            // This tester is disposed before any request is sent on the shared Kvaser adapter.
            var disposed = new AcuUdsTester(Bench.Kvaser);
            disposed.Dispose();

            // The later tester's handler runs after the disposed one's, so its answer comes after that one is done.
            using var tester = new AcuUdsTester(Bench.Kvaser);
            await tester.GetRxTransmissionFromRequest(ReadRequest(0x0100));
            // The disposed tester's Health stays unfaulted even though the ACU's answer passed
            // over its adapter.
            Assert.False(disposed.Health.IsFaulted);
        }

        [Fact]
        public async Task TesterPresentIsSentEveryFourSecondsAndOnceMoreAfterDispose()
        {
            // A tester of its own, at 500k, so that only its frames reach the listening PCAN-USB.
            using KvaserLeafLightV2 kvaser = Bench.KvaserV2Online(true);
            using PCanUsb peak = Bench.PcanUsbOnline(true, 0x7E6);

            // The wait for the next frame on the PCAN-USB starts before the tester exists, so the
            // tester's first frame cannot be missed.
            Task<Message> testerPresent = Bench.NextMessage(peak);
            var started = Stopwatch.StartNew();
            var tester = new AcuUdsTester(kvaser);
            await Task.Delay(200);
            // The tester is disposed after 200 ms, long before the four-second interval ends.
            tester.Dispose();

            // The frame holds single-frame length 2, service 0x3E and subfunction 0x80, which
            // suppresses the positive response.
            Assert.Equal(new byte[] { 0x02, 0x3E, 0x80 }, (await testerPresent).Data);
            // The frame arrives about four seconds after the start, although the tester was
            // disposed at 200 ms.
            Assert.InRange(started.ElapsedMilliseconds, 3900, 5000);
        }
    }
}
