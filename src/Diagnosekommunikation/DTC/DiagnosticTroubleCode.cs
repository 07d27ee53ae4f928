namespace Diagnosekommunikation.DTC;

/// <summary>
/// Represents a single DTC from a response message.
/// Contains the fault code itself and status bits.
/// Initialized after parsing a message and saved into <see cref="Acu.DTCs"/>.
/// </summary>
public class DiagnosticTroubleCode
{
    /// <summary>
    /// The string representation of the DTC, e.g. "8B00 20"
    /// </summary>
    public string Dtc { get; private set; }

    /// <summary>
    /// Corresponds to UDS Status Bit 0 => Test Failed.
    /// </summary>
    public bool TestFailed { get; private set; }

    /// <summary>
    /// Corresponds to UDS Status Bit 1 => Test Failed This Monitoring Cycle.
    /// </summary>
    public bool TestFailedThisMonitoringCycle {  get; private set; }

    /// <summary>
    /// Corresponds to UDS Status Bit 2 => Test Pending.
    /// Always check for Bit 3 beforehand.
    /// </summary>
    public bool Pending {  get; private set; }

    /// <summary>
    /// Corresponds to UDS Status Bit 3 => Confirmed.
    /// if Bit 7 (warningIndicatorRequested) is set, this one is also set.
    /// </summary>
    public bool Confirmed {  get; private set; }

    /// <summary>
    /// All values are set once here; the setters are private, so an instance never changes
    /// afterwards. Dtc is stored as given, without a format check.
    /// </summary>
    public DiagnosticTroubleCode(string dtc, bool failed, bool failedThisCycle, bool isPending, bool isConfirmed)
    {
        Dtc = dtc;
        TestFailed = failed;
        TestFailedThisMonitoringCycle = failedThisCycle;
        Pending = isPending;
        Confirmed = isConfirmed;
    }
}
