/*
 * Turns the outcome of each request into a fault state and raises events when that state changes.
 * Timeouts are counted until the threshold is reached, then classified as hardware disconnected or
 * ECU not responding by calling the supplied check. A negative response faults at once and raises
 * an event every time it occurs. A repeated timeout fault of the same kind stays silent, and a
 * success clears the fault and raises Restored.
 */
using Diagnosekommunikation.UDS.Responses;
using System;

namespace Diagnosekommunikation.UDS;

/// <summary>
/// Tracks the health of the diagnostic connection from the outcome of each request and raises events when a fault appears or clears.
/// </summary>
public class ConnectionHealthTracker
{
    private readonly Func<bool> _isHardwareStillConnected;
    private readonly int _consecutiveTimeoutThreshold;
    private int _consecutiveTimeouts;
    private bool _isFaulted;
    private ConnectionFaultKind? _activeFaultKind;

    public bool IsFaulted => _isFaulted;

    public event Action<ConnectionFault>? FaultDetected;
    public event Action? Restored;

    public ConnectionHealthTracker(Func<bool> isHardwareStillConnected, int consecutiveTimeoutThreshold = 1)
    {
        _isHardwareStillConnected = isHardwareStillConnected;
        _consecutiveTimeoutThreshold = consecutiveTimeoutThreshold;
    }

    public void RecordTimeout()
    {
        _consecutiveTimeouts++;
        // The count is compared with the threshold only when there is no fault yet, or when the
        // active fault is a negative response. With the default threshold of 1 this never returns
        // early; with a threshold of 3, the first two timeouts return here.
        if ((!_isFaulted || _activeFaultKind == ConnectionFaultKind.NegativeResponse) && _consecutiveTimeouts < _consecutiveTimeoutThreshold)
        {
            return;
        }

        // The hardware check is called only once the threshold has been reached, or while a
        // timeout fault is already active.
        bool hardwareConnected = _isHardwareStillConnected();
        var faultKind = hardwareConnected
            ? ConnectionFaultKind.EcuNotResponding
            : ConnectionFaultKind.HardwareDisconnected;

        // Report each kind of fault only once while it persists.
        if (_isFaulted && _activeFaultKind == faultKind)
        {
            return;
        }

        _isFaulted = true;
        _activeFaultKind = faultKind;
        FaultDetected?.Invoke(hardwareConnected
            ? new ConnectionFault(ConnectionFaultKind.EcuNotResponding, "The ECU is not responding on the bus.")
            : new ConnectionFault(ConnectionFaultKind.HardwareDisconnected, "The CAN interface is no longer connected."));
    }

    public void RecordNegativeResponse(byte serviceId, NegativeResponseCode nrc)
    {
        // A negative response shows that the ECU answers, so the timeout streak ends.
        _consecutiveTimeouts = 0;
        _isFaulted = true;
        _activeFaultKind = ConnectionFaultKind.NegativeResponse;
        FaultDetected?.Invoke(new ConnectionFault(ConnectionFaultKind.NegativeResponse, nrc.ToFriendlyMessage()));
    }

    public void RecordSuccess()
    {
        _consecutiveTimeouts = 0;
        // Restored is raised only when a fault is being cleared, not on every success.
        if (_isFaulted)
        {
            _isFaulted = false;
            _activeFaultKind = null;
            Restored?.Invoke();
        }
    }
}
