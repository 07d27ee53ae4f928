/*
 * Drives the UDS service classes through a tester against the base class's ACU, and checks both
 * the ACU's resulting state and the values each response decodes. Most tests first seed the ACU's
 * data records, DTCs, snapshots or session. They then call ExecuteService on a service built over
 * the shared Tester. Finally they compare either the ACU's fields or the values a response copied
 * into a fresh Acu model through CopyValuesToAcuModel. A few tests check request constructors and
 * description tables directly, without any exchange.
 */
using System.Text;
using Xunit;

namespace Diagnosekommunikation.Tests
{
    using Diagnosekommunikation.UDS;
    using Diagnosekommunikation.UDS.CommunicationControl;
    using Diagnosekommunikation.UDS.ControlDtcSetting;
    using Diagnosekommunikation.UDS.DataTransfer;
    using Diagnosekommunikation.UDS.EcuReset;
    using Diagnosekommunikation.UDS.FaultMemory;
    using Diagnosekommunikation.UDS.Identification;
    using Diagnosekommunikation.UDS.SecurityAccess;
    using Diagnosekommunikation.UDS.Session;
    using Diagnosekommunikation.UDS.StoredData;
    using Diagnosekommunikation.UDS.VariantCoding;

    /// <summary>
    /// Jobs 6 to 9 and 11 to 17: the service classes against the ACU stand-in, and their own rules.
    /// </summary>
    public class ServiceTests : AcuTestBase
    {
        [Fact]
        public async Task SessionsAreOpenedThroughAPeakAdapter()
        {
            // P2 and P2* are set to 25 and 300 before any session call, so the extended session's
            // response, which reports the ACU's timing values, can be checked for exactly these
            // numbers at the end.
            Acu.P2 = 25;
            Acu.P2Star = 300;
            // This is a separate tester on the PEAK adapter rather than the base class's Tester,
            // and it is disposed when the test ends.
            using var tester = new AcuUdsTester(Bench.Peak);

            // Programming is entered straight from the default session, then the test returns to
            // default and goes on to extended. After each call the ACU's session byte must equal
            // the UDS session ID the service asked for: 0x02, 0x01, 0x03.
            await new ProgrammingSessionService(tester).ExecuteService();
            Assert.Equal(0x02, Acu.Session);
            await new DefaultSessionService(tester).ExecuteService();
            Assert.Equal(0x01, Acu.Session);
            ExtendedSessionResponse extended = await new ExtendedSessionService(tester).ExecuteService();
            Assert.Equal(0x03, Acu.Session);
            // The response text puts P2 and P2* on separate lines joined by a newline and a comma,
            // so this match depends on that exact format.
            Assert.Contains("P2 = 25\n,P2* = 300", extended.ToString());
        }

        [Fact]
        public async Task IdentificationIsReadIntoTheAcu()
        {
            // Each identifier gets the record the ACU returns when it is read. Texts are used for
            // article, software, calibration ID, serial, hardware and VIN. Each date is two bytes,
            // the 0xF188 record is two unsigned numbers, and the 0xF181 record is a byte followed
            // by text.
            Acu.DataRecords[0xF187] = Bench.Record("A2C-1234567");
            Acu.DataRecords[0xF189] = Bench.Record("SW 04.12");
            // The bytes 0x24 0x15 come back as "2024 KW 15": each byte's hex digits give the
            // two-digit year and the week. In the same way, 0x25 0x07 below becomes "2025 KW 07".
            Acu.DataRecords[0xF19B] = Bench.Record((byte)0x24, (byte)0x15);
            Acu.DataRecords[0xF804] = Bench.Record("CAL-77");
            // The serial number carries trailing spaces that the expected "SN0042" shows are
            // trimmed.
            Acu.DataRecords[0xF18C] = Bench.Record("SN0042   ");
            // A hardware number ending in -4 is expected to map to the hardware version "SCR DPF".
            Acu.DataRecords[0xF192] = Bench.Record("HW-0815-4");
            Acu.DataRecords[0xF199] = Bench.Record((byte)0x25, (byte)0x07);
            // Going by the expected values, 4711 and 12 end up as project identification and
            // project variant. The 0xF181 record yields "B123" as the software build, without its
            // leading byte.
            Acu.DataRecords[0xF188] = Bench.Record(4711u, 12u);
            Acu.DataRecords[0xF181] = Bench.Record((byte)0x01, "B123");
            Acu.DataRecords[0xF190] = Bench.Record("WDB9634031L123456");
            // This is a fresh Acu model that every read response fills. The asserts read this
            // model, not the ACU that answered.
            var acu = new Acu();

            (await new AcuArticleNumberReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            (await new ApplicationSoftwareVersionReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            (await new CalibrationDateReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            (await new CalibrationIdentificationReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            (await new EcuSerialNumberReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            (await new HardwareNumberReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            (await new ProgrammingDateReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            (await new ProjectIdentificationReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            (await new SoftwareBuildReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            // The VIN response is kept and checked directly instead of being copied into the
            // model.
            VinReadResponse vin = await new VinReadService(Tester).ExecuteService();

            // The ten expected strings line up position for position with the ten model fields
            // below.
            Assert.Equal(
                new[] { "A2C-1234567", "SW 04.12", "2024 KW 15", "CAL-77", "SN0042", "SCR DPF", "2025 KW 07", "4711", "12", "B123" },
                new[] { acu.ArticleNumber, acu.ApplicationSoftwareVersion, acu.CalibrationDate, acu.CalibrationIdentification,
                        acu.SerialNumber, acu.HardwareVersion, acu.ProgrammingDate, acu.ProjectIdentification, acu.ProjectVariant,
                        acu.SoftwareBuild });
            Assert.Equal("WDB9634031L123456", vin.Vin);
        }

        [Theory]
        [InlineData("HW-0815-11-2", "MAX PRD")]
        [InlineData("HW-0815-16-2", "MAX DEV")]
        [InlineData("HW-0815-3", "MAX + SENT")]
        [InlineData("HW-0815-9", "N/A")]
        public async Task HardwareNumberIsMappedFromItsLastDigit(string hardwareNumber, string hardwareVersion)
        {
            // The first two cases share their final character yet map to different versions, so
            // the mapping reads more of the number than its last character. A number it does not
            // know gives "N/A".
            Acu.DataRecords[0xF192] = Bench.Record(hardwareNumber);
            var acu = new Acu();
            (await new HardwareNumberReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            Assert.Equal(hardwareVersion, acu.HardwareVersion);
        }

        /// <summary>
        /// The lowercase letters are uppercased and i, o and q are dropped. That leaves 14
        /// characters, which are padded with zeros to 17, giving "...123000".
        /// </summary>
        [Fact]
        public async Task VinAndFingerprintAreWrittenThroughSessionRecovery()
        {
            // The ACU starts in the default session, where it refuses writes: the tester recovers into the extended one.
            await new VinWriteService(Tester).ExecuteService("wdb9634031l1i2o3q");
            Assert.Equal("WDB9634031L123000", Encoding.ASCII.GetString(Acu.DataRecords[0xF190]));
            // The write leaves the ACU in the extended session the tester moved it to.
            Assert.Equal(0x03, Acu.Session);
            // The refused first write must not leave the tester's health faulted once the retry
            // succeeds.
            Assert.False(Tester.Health.IsFaulted);

            // The first three arguments are stored in reverse as 26, 12, 10, followed by the four
            // remaining bytes. The whole seven-byte block is written three times in a row.
            await new WriteSoftwareFingerprintService(Tester).ExecuteService(10, 12, 26, 1, 2, 3, 4);
            byte[] fingerprint = [26, 12, 10, 1, 2, 3, 4];
            Assert.Equal(fingerprint.Concat(fingerprint).Concat(fingerprint), Acu.DataRecords[0xF15A]);
        }

        [Fact]
        public void VinIsCleanedToSeventeenAllowedCharacters()
        {
            // The space, hyphen and bar are dropped, leaving 20 characters. These are uppercased
            // and cut to 17, so the trailing "789" is lost.
            Assert.Equal("WDB9634031L123456", Encoding.ASCII.GetString(new VinWriteRequest("wdb 9634031-L|123456789").Parameters!));
            // I, O and Q are dropped here too, leaving "AB", which is padded with fifteen zeros.
            Assert.Equal("AB000000000000000", Encoding.ASCII.GetString(new VinWriteRequest("aIOQb").Parameters!));
        }

        [Fact]
        public async Task VariantCodingIsReadAndWritten()
        {
            // The variant record is four bytes with the ID in the last one. 0x08 reads back as ID
            // 8, which is described as "SCRT-ACU".
            Acu.DataRecords[0xFE00] = [0x00, 0x00, 0x00, 0x08];
            // The ACU starts in the extended session, where it accepts the write directly.
            Acu.Session = 0x03;
            var acu = new Acu();

            (await new VariantCodingReadService(Tester).ExecuteService()).CopyValuesToAcuModel(acu);
            // The write stores ID 0x06 as the four-byte record checked below.
            await new VariantCodingWriteService(Tester).ExecuteService(0x06);

            Assert.Equal(0x08, acu.VariantId);
            Assert.Equal("SCRT-ACU", acu.VariantString);
            Assert.Equal(new byte[] { 0x00, 0x00, 0x00, 0x06 }, Acu.DataRecords[0xFE00]);
        }

        [Fact]
        public void VariantIdsBeyondTheKnownOnesAreNotWrittenOrDescribed()
        {
            // 0x09 is still accepted and lands at index 5 of SubID. 0x0A is refused by the
            // constructor with ArgumentOutOfRangeException.
            Assert.Equal(0x09, new VariantCodingWriteRequest(0x09).SubID[5]);
            Assert.Throws<ArgumentOutOfRangeException>(() => new VariantCodingWriteRequest(0x0A));
            // Describe does not throw for an unknown ID; it returns "N/A".
            Assert.Equal("SCR-TM", VariantCodingDescriptions.Describe(0x09));
            Assert.Equal("N/A", VariantCodingDescriptions.Describe(0x0A));
        }

        [Fact]
        public async Task AnyDataIdentifierIsDecodedByTheCallersDecoder()
        {
            // The record holds a ushort 513, a float 2.5 and three bytes. The positive response
            // puts the service byte and the two identifier bytes in front, and the decoder reads
            // those first.
            Acu.DataRecords[0x4321] = Bench.Record((ushort)513, 2.5f, (byte)0xAA, (byte)0xBB, (byte)0xCC);
            // The decoder lambda receives the whole response and chooses the result type itself,
            // here a six-element tuple.
            var read = new ReadDataByIdentifierService<(byte, ushort, ushort, float, byte[], bool)>(Tester, 0x4321, bytes =>
            {
                var reader = new PayloadReader(bytes);
                // This reads the service byte, the identifier, the count, the float and one byte
                // (0xAA). The last element is a placeholder until the remaining bytes are
                // consumed.
                var decoded = (reader.ReadByte(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadSingle(), reader.ReadBytes(1), false);
                // Skip(1) passes over 0xBB and ReadByte takes 0xCC, so IsFinished is true only
                // because every byte has been consumed.
                reader.Skip(1);
                reader.ReadByte();
                return decoded with { Item6 = reader.IsFinished };
            });

            var (service, did, count, value, bytes, finished) = await read.ExecuteAsync();

            // 0x62 is the positive response to ReadDataByIdentifier, which is 0x22 plus 0x40.
            Assert.Equal(((byte)0x62, (ushort)0x4321, (ushort)513, 2.5f), (service, did, count, value));
            Assert.Equal(new byte[] { 0xAA }, bytes);
            Assert.True(finished);
        }

        [Fact]
        public async Task FaultMemoryIsReadWithSnapshotAndErased()
        {
            // Status bits follow the usual UDS meaning. 0x09 sets bits 0 and 3 (test failed,
            // confirmed), 0x04 sets bit 2 (pending), and 0x00 sets none, so 0x555500 does not
            // appear in the read-all list.
            Acu.Dtcs[0x8B0020] = 0x09;
            Acu.Dtcs[0x123400] = 0x04;
            Acu.Dtcs[0x555500] = 0x00;
            // The snapshot answer carries its own status, counters and data rather than the 0x04
            // stored above. The asserts expect bits 1 and 3 set, occurrence 5, healing 2, and the
            // last four bytes as first and last occurrence data.
            Acu.Snapshots[0x123400] = [0x12, 0x34, 0x00, 0x2F, 0x0A, 0x01, 0x02, 0x05, 0xB1, 0x1C, 0xB1, 0x34];

            FaultMemoryReadAllResponse all = await new FaultMemoryReadAllService(Tester).ExecuteService();
            // The snapshot is requested by the DTC's first two bytes only, which is also how the
            // list shows each DTC ("8B00" for 0x8B0020).
            FaultMemoryReadSnapshotResponse snapshot = await new FaultMemoryReadSnapshotService(Tester).ExecuteService([0x12, 0x34]);
            // Erasing empties both the DTC store and the snapshot store, so the read-all at the
            // end returns an empty list.
            await new FaultMemoryEraseAllService(Tester).ExecuteService();

            Assert.Equal(new[] { "8B00", "1234" }, all.DtcList.Select(dtc => dtc.Dtc));
            Assert.Equal(new[] { true, false, false, true }, new[] { all.DtcList[0].TestFailed,
                all.DtcList[0].TestFailedThisMonitoringCycle, all.DtcList[0].Pending, all.DtcList[0].Confirmed });
            Assert.True(all.DtcList[1].Pending);
            Assert.Equal("1234", snapshot.Dtc.Dtc);
            Assert.True(snapshot.Dtc.TestFailedThisMonitoringCycle && snapshot.Dtc.Confirmed);
            Assert.Equal((5, 2), (snapshot.Snapshot.OccurrenceCounter, snapshot.Snapshot.HealingCounter));
            Assert.Equal(new byte[] { 0xB1, 0x1C }, snapshot.Snapshot.FirstOccurrenceData);
            Assert.Equal(new byte[] { 0xB1, 0x34 }, snapshot.Snapshot.LastOccurrenceData);
            Assert.Empty(Acu.Dtcs);
            Assert.Empty(Acu.Snapshots);
            Assert.Empty((await new FaultMemoryReadAllService(Tester).ExecuteService()).DtcList);
        }

        [Fact]
        public async Task LoggingMemoryBlockIsReadWhole()
        {
            // Each of the twenty entries holds a float runtime, the DTC bytes 0x8B and the index,
            // and a flag set on odd indexes. These are followed by three pairs of a ushort
            // variable ID and a four-byte value.
            Acu.DataRecords[0x0305] = Enumerable.Range(0, 20).SelectMany(i => Bench.Record(
                i * 1.5f, (byte)0x8B, (byte)i, i % 2 == 1, (ushort)(100 + i), new byte[] { 1, 2, 3, (byte)i },
                (ushort)(200 + i), new byte[] { 4, 5, 6, 7 }, (ushort)(300 + i), new byte[] { 8, 9, 10, (byte)i })).ToArray();

            // The set ID 5 that is passed in comes back in the response.
            LoggingMemoryDataRecordResponse block = await new LoggingMemoryDataRecordService(Tester).ExecuteService(5);

            Assert.Equal(5, block.SetId);
            Assert.Equal(20, block.EntryList.Count);
            var last = block.EntryList[19];
            // Entry 19 has runtime 19 × 1.5 = 28.5 and DTC "8B13" from 0x8B and 19 (0x13). It is
            // set because 19 is odd, and its IDs are 100, 200 and 300 plus 19.
            Assert.Equal((28.5f, "8B13", true, 119, 219, 319), (last.Runtime, last.Dtc, last.IsSet, last.EnvVar01Id, last.EnvVar02Id, last.EnvVar03Id));
            // Each four-byte value comes back reversed, so {1, 2, 3, 19} reads as {19, 3, 2, 1}.
            Assert.Equal(new byte[] { 19, 3, 2, 1 }, last.EnvVar01Value);
            Assert.Equal(new byte[] { 7, 6, 5, 4 }, last.EnvVar02Value);
            Assert.Equal(new byte[] { 19, 10, 9, 8 }, last.EnvVar03Value);
            Assert.False(block.EntryList[0].IsSet);

            // A block one byte short keeps the last value's three bytes, padded with a zero.
            Acu.DataRecords[0x0305] = Acu.DataRecords[0x0305][..^1];
            block = await new LoggingMemoryDataRecordService(Tester).ExecuteService(5);
            // The dropped byte is the stored 19, which would have led the reversed value. The
            // remaining three shift forward one place.
            Assert.Equal(new byte[] { 10, 9, 8, 0 }, block.EntryList[19].EnvVar03Value);
        }

        [Fact]
        public async Task HardwareResetReturnsTheAcuToTheDefaultSession()
        {
            // The ACU starts in extended (0x03), so the return to 0x01 shows the reset took
            // effect.
            Acu.Session = 0x03;
            await new HardwareResetService(Tester).ExecuteService();
            Assert.Equal(0x01, Acu.Session);
        }

        [Fact]
        public async Task SeedIsTheOneTheAcuGave()
        {
            // The two seed bytes must match the ACU's seed in high-then-low order.
            RequestSeedResponse seed = await new RequestSeedService(Tester).ExecuteService();
            Assert.Equal(Acu.Seed, new[] { seed.SeedHighByte, seed.SeedLowByte });
        }

        [Fact]
        public async Task CommunicationAndDtcSettingAreSilenced()
        {
            // The true argument is passed to the communication control request. The asserts only
            // check that the ACU's transmit flag ends up off and that no fault was raised.
            await new EnableRxAndDisableTxService(Tester).ExecuteService(true);
            await new DisableDtcMonitoringService(Tester).ExecuteService();
            Assert.False(Tester.Health.IsFaulted);
            Assert.False(Acu.DtcSettingOn);
            Assert.False(Acu.TransmitOn);
        }

        [Fact]
        public async Task DataIsDownloadedInSegmentedRequests()
        {
            // The 120 bytes are far more than one frame carries; the byte cast takes i * 7 modulo
            // 256.
            byte[] data = Enumerable.Range(0, 120).Select(i => (byte)(i * 7)).ToArray();

            // Address and size must reach the ACU unchanged.
            await new RequestDownloadService(Tester).ExecuteService(0x00080000, 120);
            // All 120 bytes go in one TransferData request with block counter 0x01, which the
            // tester splits into ISO-TP frames.
            await new TransferDataService(Tester).ExecuteService(0x01, data);
            await new RequestTransferExitService(Tester).ExecuteService();

            Assert.Equal((0x00080000u, 120u), (Acu.DownloadAddress, Acu.DownloadSize));
            // The ACU's received bytes must equal the input in the same order.
            Assert.Equal(data, Acu.Downloaded);
        }
    }
}
