using System.Collections.Generic;

namespace Diagnosekommunikation.DTC;

/// <summary>
/// Represents a single DTC's snapshot values from a response message.
/// Can be attached to a <see cref="DiagnosticTroubleCode"/> inside Acu model.
/// This is for the NVM Memoroy feature. If the ACU doesn't support NVM memory, use the ILOG log instead.
/// </summary>
public class DtcSnapshot
{
    /// <summary>
    /// Indicates how often a fault code was already occuring in memory.
    /// </summary>
    public byte OccurrenceCounter {  get; private set; }

    /// <summary>
    /// if the ACU supports the healing counter this indicates the healing counter from before
    /// the last occurring started.
    /// </summary>
    public byte HealingCounter { get; private set; }

    /// <summary>
    /// A position in an ILOG file from when this DTC occured for the first time, p.e. 45596
    /// </summary>
    public List<byte> FirstOccurrenceData { get; private set; }

    /// <summary>
    /// A position in an ILOG file fro when this DTC occured for the last time, p.e. 45620
    /// </summary>
    public List<byte> LastOccurrenceData { get; private set; }

    /// <summary>
    /// Both lists are stored by reference, not copied, so later changes made by the caller show up
    /// here. Null lists are not rejected.
    /// </summary>
    public DtcSnapshot(byte occCounter, byte healCounter, List<byte> firstOccData, List<byte> lastOccData)
    {
        OccurrenceCounter = occCounter;
        HealingCounter = healCounter;
        FirstOccurrenceData = firstOccData;
        LastOccurrenceData = lastOccData;
    }
}
