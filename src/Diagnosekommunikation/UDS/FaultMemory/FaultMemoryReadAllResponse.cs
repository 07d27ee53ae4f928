/*
 * Holds the fault codes decoded from a read-all reply and formats them as text, one code per block
 * with its four status flags indented beneath.
 */
using System.Collections.Generic;
using Diagnosekommunikation.DTC;

namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryReadAllResponse : IdentificationResponse
    {
        public List<DiagnosticTroubleCode> DtcList { get; private set; }

        public FaultMemoryReadAllResponse(List<DiagnosticTroubleCode> dtcList)
        {
            DtcList = dtcList;
        }

        /// <summary>
        /// Fault codes are not copied into the Acu model; this override leaves it unchanged.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {

        }

        public override string ToString()
        {
            string outputString = $"FaultMemoryReadAllIdentified positive response:\n";
            // An empty list produces only the header line.
            foreach (DiagnosticTroubleCode dtc in DtcList)
            {
                outputString += $"{dtc.Dtc}\n" +
                                $"      Test failed: {dtc.TestFailed}\n" +
                                $"      Test failed this monitoring cycle: {dtc.TestFailedThisMonitoringCycle}\n" +
                                $"      Pending: {dtc.Pending}\n" +
                                $"      Confirmed: {dtc.Confirmed}\n";
            }
            return outputString;
        }
    }
}
