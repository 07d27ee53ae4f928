/*
 * Carries one decoded set of logging-memory entries: the set number taken from the reply and the
 * list of entries in that set. CopyValuesToAcuModel leaves the model untouched, and ToString
 * reports only the set number, not the entries.
 */
using Diagnosekommunikation.DTC;
using System.Collections.Generic;

namespace Diagnosekommunikation.UDS.StoredData
{
    public class LoggingMemoryDataRecordResponse : IdentificationResponse
    {
        public int SetId { get; private set; }
        public List<IlogEntry> EntryList { get; private set; }

        public LoggingMemoryDataRecordResponse(int setId, List<IlogEntry> entryList)
        {
            SetId = setId;
            EntryList = entryList;
        }
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // Log entries are not stored in the Acu model.
        }

        public override string ToString()
        {
            return $"LoggingMemoryDataRecordRead positive response:\n" +
                   $"Set = {SetId}";
        }
    }
}
