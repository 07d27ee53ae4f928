/*
 * Pairs a decoded fault code with its snapshot record and renders both as text, counters first,
 * then the first- and last-occurrence data as hex.
 */
using Diagnosekommunikation.DTC;

namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryReadSnapshotResponse : IdentificationResponse
    {
        public DtcSnapshot Snapshot { get; private set; }
        public DiagnosticTroubleCode Dtc { get; private set; }

        public FaultMemoryReadSnapshotResponse(DtcSnapshot snapshot, DiagnosticTroubleCode dtc)
        {
            Snapshot = snapshot;
            Dtc = dtc;
        }

        /// <summary>
        /// Snapshot data is not copied into the Acu model.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {

        }

        public override string ToString()
        {
            string firstOccurenceDataString = "";
            string lastOccurenceDataString = "";
            // Each byte becomes two uppercase hex digits plus a space, so {0x0A, 0xFF} prints as
            // "0A FF "; the service's fallback prints "FF ".
            foreach (byte dataByte in Snapshot.FirstOccurrenceData)
                firstOccurenceDataString += $"{dataByte:X2} ";
            foreach (byte dataByte in Snapshot.LastOccurrenceData)
                lastOccurenceDataString += $"{dataByte:X2} ";

            return $"FaultMemoryReadSnapshot positive response:\n" +
                $"DTC: {Dtc.Dtc} \n" +
                $"Occurrence counter: {Snapshot.OccurrenceCounter}\nHealing counter: {Snapshot.HealingCounter}\n" +
                $"Environmental data first occurrence: {firstOccurenceDataString}\n" +
                $"Environmental data last occurrence: {lastOccurenceDataString}\n";
        }
    }
}
