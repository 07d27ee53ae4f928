using System;

namespace Diagnosekommunikation.UDS
{
    /// <summary>
    /// Tracks a retry cooldown after a failed session recovery attempt.
    /// The clock is injectable so the timing is testable.
    /// </summary>
    public class SessionRecoveryCooldown
    {
        private readonly TimeSpan _cooldown;
        private readonly Func<DateTime> _now;
        private DateTime? _lastFailedAttempt;

        public SessionRecoveryCooldown(TimeSpan? cooldown = null, Func<DateTime> now = null)
        {
            _cooldown = cooldown ?? TimeSpan.FromSeconds(10);
            _now = now ?? (() => DateTime.UtcNow);
        }

        /// <summary>True if no recovery has failed recently, so one may be attempted now.</summary>
        public bool ShouldAttempt()
            => !_lastFailedAttempt.HasValue || (_now() - _lastFailedAttempt.Value) >= _cooldown;

        /// <summary>Records that a recovery session attempt did not produce a positive response.</summary>
        public void RecordAttemptFailed() => _lastFailedAttempt = _now();

        /// <summary>Clears the cooldown after a successful recovery.</summary>
        public void RecordSuccess() => _lastFailedAttempt = null;
    }
}
