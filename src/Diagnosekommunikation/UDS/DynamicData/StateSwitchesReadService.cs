/*
 * Reads the state-switch data from the control unit and turns bits of up to three payload bytes
 * into flags. ExecuteService sends a StateSwitchesReadRequest through the shared tester, and
 * DecodeTransmission then builds the response. Byte 3 is read unconditionally. Bytes 4 and 5 are
 * read only when the payload reaches them, and their flags stay false otherwise. Payloads of
 * different lengths therefore all produce a full set of eight flags.
 */
using System.Linq;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class StateSwitchesReadService : IReadService<StateSwitchesReadResponse>
    {
        private AcuUdsTester _tester;

        public StateSwitchesReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<StateSwitchesReadResponse> ExecuteService()
        {
            var udsTransmission = await _tester.GetRxTransmissionFromRequest(new StateSwitchesReadRequest());

            return DecodeTransmission(udsTransmission);
        }

        private StateSwitchesReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Byte 3 must exist, because First() on a shorter payload throws
            // InvalidOperationException. Bit 0 gives hwFail and bit 1 gives hwReady, so 0x03 sets
            // both and 0x02 sets only hwReady.
            bool hwFail = (transmission.GetDataBytes().Skip(3).First() & 0x01) == 0x01;
            bool hwReady = (transmission.GetDataBytes().Skip(3).First() & 0x02) == 0x02;
            bool psuBackupBattery = false;
            // Count > 4 means index 4 exists. Only bit 0 of that byte is used.
            if (transmission.GetDataBytes().Count > 4)
            {
                psuBackupBattery = (transmission.GetDataBytes().Skip(4).First() & 0x01) == 0x01;

            }

            bool ignitionOn;
            bool ignitionStatus0;
            bool ignitionStatus1;
            bool ignitionStatus2;
            bool ignitionStatus3;
            // Bits 0 to 4 of byte 5 map to ignitionOn and ignition status bits 0 to 3. For
            // example, 0x05 sets ignitionOn and ignitionStatus1. A payload of five bytes or fewer
            // leaves all five flags false.
            if (transmission.GetDataBytes().Count > 5)
            {
                ignitionOn = (transmission.GetDataBytes().Skip(5).First() & 0x01) == 0x01;
                ignitionStatus0 = (transmission.GetDataBytes().Skip(5).First() & 0x02) == 0x02;
                ignitionStatus1 = (transmission.GetDataBytes().Skip(5).First() & 0x04) == 0x04;
                ignitionStatus2 = (transmission.GetDataBytes().Skip(5).First() & 0x08) == 0x08;
                ignitionStatus3 = (transmission.GetDataBytes().Skip(5).First() & 0x10) == 0x10;
            }
            else
            {
                ignitionOn = false;
                ignitionStatus0 = false;
                ignitionStatus1 = false;
                ignitionStatus2 = false;
                ignitionStatus3 = false;
            }

            return new StateSwitchesReadResponse(hwFail, hwReady, psuBackupBattery, ignitionOn, ignitionStatus0, ignitionStatus1, ignitionStatus2, ignitionStatus3);
        }
    }
}
