/*
 * Requests the snapshot record for one fault code and decodes the reply into a
 * DiagnosticTroubleCode plus a DtcSnapshot. The code and its status flags come from fixed offsets
 * near the start; counters and environment data are read only when the reply is long enough,
 * otherwise they are filled with 255.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Diagnosekommunikation.DTC;

namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryReadSnapshotService
    {
        private AcuUdsTester _tester;

        public FaultMemoryReadSnapshotService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<FaultMemoryReadSnapshotResponse> ExecuteService(byte[] dtcAsByteCode)
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new FaultMemoryReadSnapshotRequest(dtcAsByteCode));
            return DecodeTransmission(rxTransmission);
        }

        private FaultMemoryReadSnapshotResponse DecodeTransmission(UdsTransmission transmission)
        {
            byte occurrenceCounter;
            byte healingCounter;
            List<byte> firstOccurenceData = new List<byte>();
            List<byte> lastOccurenceData = new List<byte>();

            DiagnosticTroubleCode dtc;
            // Bytes 2 and 3 give the code as four hex digits; the reply must have at least seven
            // bytes because byte 6 is read next as the status byte, with the same four flag bits
            // as the read-all decode.
            string dtcString = BitConverter.ToString(transmission.GetDataBytes().Skip(2).Take(1).ToArray()) +
                                BitConverter.ToString(transmission.GetDataBytes().Skip(3).Take(1).ToArray());
            byte inhibition = transmission.GetDataBytes()[6];
            {
                bool testFailed = (inhibition & 0x01) > 0;
                bool testFailedThisMonitoringCycle = (inhibition & 0x02) > 0;
                bool pendingDtc = (inhibition & 0x04) > 0;
                bool confirmedDtc = (inhibition & 0x08) > 0;
                dtc = new DiagnosticTroubleCode(dtcString, testFailed, testFailedThisMonitoringCycle, pendingDtc, confirmedDtc);
            }

            if (transmission.GetDataBytes().Count > 9)
            {
                occurrenceCounter = transmission.GetDataBytes()[9];
                healingCounter = transmission.GetDataBytes()[8];
                // Bytes after index 9 are split into two equal halves: with 20 bytes, (20-10)/2 =
                // 5, so first is bytes 10-14 and last 15-19; an odd leftover byte is dropped, and
                // exactly 10 bytes give two empty lists.
                int occurenceDataLength = (transmission.GetDataBytes().Count - 10) / 2;
                firstOccurenceData = transmission.GetDataBytes().Skip(10).Take(occurenceDataLength).ToList();
                lastOccurenceData = transmission.GetDataBytes().Skip(10 + occurenceDataLength).Take(occurenceDataLength).ToList();
            }
            else
            {
                // 255 marks a reply without snapshot data, in both counters and in the single byte
                // of each data list.
                occurrenceCounter = 255;
                healingCounter = 255;
                firstOccurenceData.Add(255);
                lastOccurenceData.Add(255);
            }

            return new FaultMemoryReadSnapshotResponse(new DtcSnapshot(occurrenceCounter, healingCounter, firstOccurenceData, lastOccurenceData), dtc);
        }
    }
}
