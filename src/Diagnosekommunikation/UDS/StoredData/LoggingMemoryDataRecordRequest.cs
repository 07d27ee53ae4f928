/*
 * Builds a ReadDataByIdentifier request for one logging-memory block, capping the block number at
 * 24, so a block of 30 sends 24.
 */
using System;
using System.Linq;

namespace Diagnosekommunikation.UDS.StoredData
{
    public class LoggingMemoryDataRecordRequest :UdsRequest
    {
        public LoggingMemoryDataRecordRequest(int blockId) 
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = [0x03, (byte)Math.Min(24, blockId)];
        }
       
    }
}
