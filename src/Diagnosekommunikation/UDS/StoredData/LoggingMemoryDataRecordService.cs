/*
 * Reads one logging-memory data record block and splits it into entries. ExecuteService sends a
 * LoggingMemoryDataRecordRequest for the given block through the tester. DecodeTransmission then
 * reads the set number and exactly twenty fixed-size entries from the data bytes. The reply must
 * hold at least 503 bytes, which is 3 plus 20 entries of 25 bytes.
 */
using Diagnosekommunikation.DTC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.StoredData
{
    public class LoggingMemoryDataRecordService
    {
        private AcuUdsTester _tester;

        public LoggingMemoryDataRecordService(AcuUdsTester tester)
        {
            _tester = tester;
        }
        public async Task<LoggingMemoryDataRecordResponse> ExecuteService(int blockId)
        {
            UdsRequest readRequest = new LoggingMemoryDataRecordRequest(blockId);
            UdsTransmission rxTransmission = await _tester.GetRxTransmissionFromRequest(readRequest);
            return DecodeTransmission(rxTransmission);
        }
        private LoggingMemoryDataRecordResponse DecodeTransmission(UdsTransmission transmission)
        {
            List<IlogEntry> entryList = new List<IlogEntry>();
            // Data byte 2 is the set number; entries start at byte 3.
            int setId = transmission.GetDataBytes()[2];

            const int entriesPerSet = 20;
            // Entry i starts at 3 + 25*i, so entry 1 starts at 28 and entry 19 ends at byte 502.
            const int bytesPerEntry = 25;
            for (int i = 0; i < entriesPerSet; i++)
            {
                // Multi-byte fields are big-endian and are reversed before conversion, as with the
                // 4-byte time value here.
                float time = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3 + (i * bytesPerEntry)).Take(4).Reverse().ToArray());
                // ToString(array, start) renders the bytes from start as hex such as "12-AB-...";
                // Substring(0, 2) keeps the first byte's two digits, so bytes 0x12 and 0xAB at
                // offsets 7 and 8 give "12AB".
                string code = $"{BitConverter.ToString(transmission.GetDataBytes().ToArray(), 7+(i*bytesPerEntry)).Substring(0, 2)}{BitConverter.ToString(transmission.GetDataBytes().ToArray(), 8 + (i * bytesPerEntry)).Substring(0, 2)}";
                // Only a byte value of exactly 0x01 marks the entry permanent; any other value
                // reads as false.
                bool permanent = transmission.GetDataBytes()[9+(i*bytesPerEntry)] == 0x01;
                int occurrence = BitConverter.ToUInt16( transmission.GetDataBytes().Skip(10 + (i * bytesPerEntry)).Take(2).Reverse().ToArray());
                // The 4-byte fields are kept as raw arrays, already reversed from wire order.
                byte[] exhGov1 = transmission.GetDataBytes().Skip(12 + (i * bytesPerEntry)).Take(4).Reverse().ToArray();
                int exhGov1Coolant = BitConverter.ToUInt16(transmission.GetDataBytes().Skip(16 + (i * bytesPerEntry)).Take(2).Reverse().ToArray());
                byte[] exhGov1Flags = transmission.GetDataBytes().Skip(18 + (i * bytesPerEntry)).Take(4).Reverse().ToArray();
                int exhGov2Coolant = BitConverter.ToUInt16(transmission.GetDataBytes().Skip(22 + (i * bytesPerEntry)).Take(2).Reverse().ToArray());
                byte[] exhGov2Flags = transmission.GetDataBytes().Skip(24 + (i * bytesPerEntry)).Take(4).Reverse().ToArray();
                IlogEntry entry = new IlogEntry(time,  code, permanent, occurrence, exhGov1, exhGov1Coolant, exhGov1Flags, exhGov2Coolant, exhGov2Flags);
                entryList.Add(entry);
            }
            return new LoggingMemoryDataRecordResponse(setId, entryList);
        }
    }
}
