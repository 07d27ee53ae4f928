/*
 * Reads all stored fault codes: the tester sends the request, and the reply is split into
 * four-byte records from byte 3, each becoming a DiagnosticTroubleCode with status flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Diagnosekommunikation.DTC;

namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryReadAllService
    {
        private AcuUdsTester _tester;

        public FaultMemoryReadAllService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<FaultMemoryReadAllResponse> ExecuteService()
        {
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new FaultMemoryReadAllRequest());
            return DecodeTransmission(rxTransmission);
        }

        private FaultMemoryReadAllResponse DecodeTransmission(UdsTransmission transmission)
        {
            List<DiagnosticTroubleCode> dtcList = new List<DiagnosticTroubleCode>();
            // Records follow a 3-byte header, so 15 bytes give (15-3)/4 = 3 codes; a trailing
            // partial record is dropped, and fewer than 7 bytes give zero.
            byte dtcCount = (byte)((transmission.GetDataBytes().Count - 3) / 4);
            for (int i = 0; i < dtcCount; i++)
            {
                // The code string joins the hex of the record's first two bytes, e.g. 0x12 and
                // 0xAB give "12AB"; the record's third byte is not read.
                string dtc = BitConverter.ToString(transmission.GetDataBytes().Skip(3 + i * 4).Take(1).ToArray());
                dtc += BitConverter.ToString(transmission.GetDataBytes().Skip(4 + i * 4).Take(1).ToArray());

                byte fm = transmission.GetDataBytes().ElementAt(6 + i * 4); //Fault memory
                bool testFailed = (fm & 0x01) > 0;
                bool testFailedThisMonitoringCycle = (fm & 0x02) > 0;
                bool pendingDtc = (fm & 0x04) > 0;
                bool confirmedDtc = (fm & 0x08) > 0;

                dtcList.Add(new DiagnosticTroubleCode(dtc, testFailed, testFailedThisMonitoringCycle, pendingDtc, confirmedDtc));
            }
            return new FaultMemoryReadAllResponse(dtcList);
        }
    }
}
