/*
 * Runs UDS request/response exchanges with one ECU over ISO-TP on CAN, and keeps the link alive
 * with a periodic tester-present frame. A request goes through GetRxTransmissionFromRequest, which
 * holds the single-slot semaphore, sends the first frame via SendAndReceive and then awaits a
 * TaskCompletionSource. The CAN receive handler, the flow-control sender and the timeout timer all
 * work on the shared current transmissions and settle that source. Incoming first frames get a
 * flow-control reply, ECU flow control releases the remaining request frames, and a completed
 * response is checked for negative and response-pending replies. Outcomes feed the health tracker,
 * and a negative response may lead to one session reopen and a retry.
 */
using Diagnosekommunikation.CAN;
using Diagnosekommunikation.CANInterfaces;
using Diagnosekommunikation.UDS.Responses;
using Diagnosekommunikation.UDS.Session;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using static Diagnosekommunikation.UDS.FrameTypes;
using Timer = System.Timers.Timer;

namespace Diagnosekommunikation.UDS;

public class AcuUdsTester : IDisposable
{
    private ICanInterface usbToCanInterface;
    private readonly int TESTER_ADDRESS;
    private readonly int SERVER_ADDRESS;
    private const int NORMAL_TIMEOUT_MS = 2000;
    private const int RESPONSE_PENDING_TIMEOUT_MS = 10000;

    /// <summary>
    /// A single frame of length 2 carrying TesterPresent (0x3E) with the suppress-positive-response
    /// bit (0x80), so the ECU sends no reply that could be mistaken for a request's answer.
    /// </summary>
    private Message testerPresentMessage;
    private UdsTransmission CurrentRxTransmission = new UdsTransmission();
    private UdsTransmission CurrentTxTransmission = new UdsTransmission();
    /// <summary>
    /// Replaced at the start of each exchange. The receive handler, HandleFlowControl and the timer
    /// settle it only through TrySet*, so whichever settles it first wins and later attempts are
    /// ignored.
    /// </summary>
    private TaskCompletionSource<UdsTransmission> _txCompleteSource = null!;
    /// <summary>
    /// Shared by the tester-present loop and by requests, so a tester-present frame never lands in
    /// the middle of an exchange's frames.
    /// </summary>
    private SemaphoreSlim TxSemaphore = new SemaphoreSlim(1, 1);
    private Timer TransmissionTimeoutTimer = new Timer();
    private UdsEncoder Encoder = new UdsEncoder();
    /// <summary>
    /// Index into CurrentTxTransmission's frames. It starts at 1 because SendAndReceive sends frame
    /// 0 itself, and it persists across flow-control frames so each block continues where the
    /// previous one stopped.
    /// </summary>
    private int nextFrameToSend;

    /// <summary>Lower bound for the separation time between consecutive frames sent by the tester.</summary>
    public TimeSpan MinimumConsecutiveFrameSeparation { get; set; }
        = DefaultMinimumConsecutiveFrameSeparation;

    /// <summary>
    /// State machine that tracks whether the last request succeeded / timed out / hit a negative response — see <see cref="ConnectionHealthTracker"/>.
    /// </summary>
    public ConnectionHealthTracker Health { get; }

    /// <summary>Default minimum separation time between consecutive frames (1 ms).</summary>
    public static readonly TimeSpan DefaultMinimumConsecutiveFrameSeparation = TimeSpan.FromMilliseconds(1);

    /// <summary>ISO-TP flow status: Continue To Send.</summary>
    private const int FLOW_STATUS_CONTINUE_TO_SEND = 0;

    /// <summary>ISO-TP flow status: Wait.</summary>
    private const int FLOW_STATUS_WAIT = 1;

    /// <summary>ISO-TP flow status: Overflow / buffer overflow.</summary>
    private const int FLOW_STATUS_OVERFLOW = 2;

    private readonly SessionRecoveryCooldown _sessionRecovery;

    public AcuUdsTester(
        ICanInterface canInterface,
        int testerAddress = 2022,
        int serverAddress = 2030,
        SessionRecoveryCooldown? sessionRecovery = null)
    {
        TESTER_ADDRESS = testerAddress;
        SERVER_ADDRESS = serverAddress;
        testerPresentMessage = new Message(TESTER_ADDRESS, new byte[]
        {
            0x02, 0x3E, 0x80
        });
        // The lambda reads the field when it is called, so it checks whichever interface
        // AssignCanInterface installed most recently.
        Health = new ConnectionHealthTracker(isHardwareStillConnected: () => usbToCanInterface.IsStillConnected());
        _sessionRecovery = sessionRecovery ?? new SessionRecoveryCooldown();

        TransmissionTimeoutTimer.Interval = NORMAL_TIMEOUT_MS;
        TransmissionTimeoutTimer.Elapsed += TransmissionTimeout;

        AssignCanInterface(canInterface);

        TesterPresentWorker.WorkerSupportsCancellation = true;
        TesterPresentWorker.DoWork += SendTesterPresentSignal;
        TesterPresentWorker.RunWorkerAsync();
    }

    BackgroundWorker TesterPresentWorker = new BackgroundWorker();

    private async void SendTesterPresentSignal(object? sender, DoWorkEventArgs e)
    {
        while (!TesterPresentWorker.CancellationPending)
        {
            var TPStartTime = DateTime.UtcNow;
            // The delay comes before the send, so the first tester-present frame goes out about 4
            // s after construction.
            await Task.Delay(4000);
            // Blocks while a request holds the semaphore, which can delay this frame by as much as
            // a whole exchange, including response-pending waits.
            await TxSemaphore.WaitAsync();
            try
            {
                await usbToCanInterface.Transmit(testerPresentMessage);
            }
            catch (IOException)
            {
                // The adapter is gone or offline: the next request records the fault and reconnects.
            }
            TxSemaphore.Release();
            Console.WriteLine("Tester present signal: last transmission cycle took {0} ms",
                              (DateTime.UtcNow - TPStartTime).TotalMilliseconds);
        }
    }

    /// <summary>
    /// Swaps the underlying CAN interface and subscribes to its received messages.
    /// </summary>
    public void AssignCanInterface(ICanInterface canInterface)
    {
        // On the constructor's call the field is still null, so there is no previous handler to
        // remove.
        if (usbToCanInterface != null)
        {
            usbToCanInterface.CanMessageReceived -= CanMessageReceivedAsync;
        }
        usbToCanInterface = canInterface;
        usbToCanInterface.CanMessageReceived += CanMessageReceivedAsync;
    }

    /// <summary>
    /// Ensures that only one transmission takes place at a time,
    /// because UDS only supports synchronous transmissions.
    /// </summary>
    public async Task<UdsTransmission> GetRxTransmissionFromRequest(UdsRequest request)
    {
        await TxSemaphore.WaitAsync();

        try
        {
            // A reconnect is attempted only when an earlier outcome left the tracker faulted; the
            // request is then sent regardless of whether the reconnect worked.
            if (Health.IsFaulted)
            {
                // Try to reconnect before sending the request.
                usbToCanInterface.TryReconnect();
            }

            UdsTransmission resultTransmission;
            // IsoTpOverflowException derives from IOException, so its own catch has to come before
            // the IOException filter; otherwise an overflow would be recorded as a timeout.
            try
            {
                resultTransmission = await SendAndReceive(request);
            }
            catch (IsoTpOverflowException)
            {
                // Not treated as a timeout or hardware fault.
                throw;
            }
            catch (UdsNegativeResponseException nrc)
            {
                // Recovery is skipped for DiagnosticSessionControl requests, so the session
                // request that recovery itself sends cannot start another recovery, and it is also
                // skipped while the cooldown disallows it.
                if (ShouldAttemptSessionRecovery(request))
                {
                    var recoveredTransmission = await TryRecoverSessionAndRetry(request);
                    if (recoveredTransmission != null)
                    {
                        Health.RecordSuccess();
                        return recoveredTransmission;
                    }
                }
                // Reached when recovery was not attempted or returned null; the original negative
                // response is what gets recorded and rethrown.
                Health.RecordNegativeResponse(nrc.ServiceIdentifier, nrc.NegativeResponseCode);
                throw;
            }
            catch (Exception ex) when (ex is TimeoutException or IOException)
            {
                Health.RecordTimeout();
                throw;
            }

            Health.RecordSuccess();
            return resultTransmission;
        }
        finally
        {
            // AutoReset is left at its default of true, so without this stop the timer would keep
            // elapsing between requests.
            TransmissionTimeoutTimer.Stop();
            TxSemaphore.Release();
        }
    }

    /// <summary>
    /// The core ISO-TP send-and-wait exchange: sends one request and waits for its reply, with no health/recovery bookkeeping or semaphore handling around it
    /// (those stay with the caller, <see cref="GetRxTransmissionFromRequest"/>). Throws on timeout, negative response, overflow, or transport error.
    /// </summary>
    private async Task<UdsTransmission> SendAndReceive(UdsRequest request)
    {
        // A new source for each exchange, so a late result or timeout from the previous request
        // cannot complete this one.
        _txCompleteSource = new TaskCompletionSource<UdsTransmission>();
        CurrentTxTransmission = Encoder.Encode(request);
        CurrentRxTransmission = new UdsTransmission();

        nextFrameToSend = 1;
        // Frame 0 is either a single frame or the first frame; the consecutive frames follow only
        // after the ECU's flow control arrives.
        var firstFrame = new Message(TESTER_ADDRESS, CurrentTxTransmission.GetFrames()[0].Data);
        // Resets the interval, because an earlier response-pending reply may have left it at 10 s.
        TransmissionTimeoutTimer.Interval = NORMAL_TIMEOUT_MS;
        TransmissionTimeoutTimer.Start();
        await usbToCanInterface.Transmit(firstFrame);

        return new UdsTransmission(await _txCompleteSource.Task);
    }

    private bool ShouldAttemptSessionRecovery(UdsRequest request)
    {
        return request.ServiceID != ServiceIdentifier.DiagnosticSessionControl
            && _sessionRecovery.ShouldAttempt();
    }

    /// <summary>
    /// Re-opens the extended diagnostic session and retries the request once. Returns null if recovery itself fails (the original error stands).
    /// Each failure is recorded with <see cref="SessionRecoveryCooldown"/>, and the retry uses the ordinary, non-recovering send.
    /// </summary>
    private async Task<UdsTransmission?> TryRecoverSessionAndRetry(UdsRequest originalRequest)
    {
        try
        {
            // Calls SendAndReceive directly because the caller already holds the semaphore; going
            // through GetRxTransmissionFromRequest would wait forever on the one-slot semaphore.
            await SendAndReceive(new ExtendedSessionRequest());
            var retryTransmission = await SendAndReceive(originalRequest);
            _sessionRecovery.RecordSuccess();
            return retryTransmission;
        }
        catch
        {
            // Any exception counts as a failed attempt, whether it came from the session request
            // or from the retry.
            _sessionRecovery.RecordAttemptFailed();
            return null;
        }
    }

    private async Task CanMessageReceivedAsync(object? sender, Message message)
    {
        // Frames carrying any other identifier, including the tester's own, are ignored.
        if (message.Id != SERVER_ADDRESS)
        {
            return;
        }

        // The timer stops on every accepted frame and is restarted only on the paths that still
        // expect more frames.
        TransmissionTimeoutTimer.Stop();

        var frame = new Frame(message.Data);
        try
        {
            if (frame.IsFrameOfType(FrameTypes.FirstFrame))
            {
                CurrentRxTransmission.AddFrame(frame);
                // Flow control 0x30 means continue to send, with block size 0 (no further flow
                // control) and STmin 0, so the ECU may send all consecutive frames back to back.
                await usbToCanInterface.Transmit(
                    new Message(
                        TESTER_ADDRESS,
                        [
                            0x30, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                        ]));
                TransmissionTimeoutTimer.Start();
                return;
            }
            else if (frame.IsFrameOfType(FrameTypes.FlowControl))
            {
                // Flow control from the ECU for a multi-frame request that this tester is sending.
                await HandleFlowControl(message.Data);
                return;
            }

            // A single frame or a consecutive frame of the response.
            CurrentRxTransmission.AddFrame(frame);
            TransmissionTimeoutTimer.Stop();
            TransmissionTimeoutTimer.Start();
            if (CurrentRxTransmission.TransmissionIsCompleted())
            {
                HandleCompletedTransmission();
            }
        }
        catch (Exception ex)
        {
            // Any failure while handling a frame is counted as a timeout and fails the request
            // that is waiting.
            Health.RecordTimeout();
            _txCompleteSource.TrySetException(ex);
        }
    }

    private async Task HandleFlowControl(byte[] flowControl)
    {
        // The high nibble 0x3 marks the frame type; the low nibble carries the flow status.
        int flowStatus = flowControl[0] & 0x0F;

        switch (flowStatus)
        {
            // Nothing is sent here; the exchange waits, with a fresh timeout, for the next
            // flow-control frame.
            case FLOW_STATUS_WAIT:
                TransmissionTimeoutTimer.Stop();
                TransmissionTimeoutTimer.Start();
                break;

            case FLOW_STATUS_OVERFLOW:
                TransmissionTimeoutTimer.Stop();
                _txCompleteSource.TrySetException(
                    new IsoTpOverflowException(CurrentTxTransmission.GetFrames().Count));
                break;

            case FLOW_STATUS_CONTINUE_TO_SEND:
            {
                var frames = CurrentTxTransmission.GetFrames();

                // Block size 0 means that all remaining frames go out without another flow
                // control. For example, with 4 consecutive frames and a block size of 2, the first
                // flow control sends frames 1 and 2 and the next one sends frames 3 and 4.
                int blockSize = flowControl[1];
                var separation = DecodeSeparationTime(flowControl[2]);
                // The ECU's STmin can only lengthen the gap between frames, never make it shorter
                // than the configured minimum (1 ms by default).
                if (separation < MinimumConsecutiveFrameSeparation)
                {
                    separation = MinimumConsecutiveFrameSeparation;
                }

                int sentInThisBlock = 0;
                long lastSentTimestamp = 0;

                while (nextFrameToSend < frames.Count
                       && (blockSize == 0 || sentInThisBlock < blockSize))
                {
                    // The first frame of each block goes out without waiting.
                    if (sentInThisBlock > 0)
                    {
                        // Converts the separation into Stopwatch ticks and blocks the current
                        // thread until that point is reached.
                        WaitUntil(lastSentTimestamp + (long)(separation.TotalSeconds * Stopwatch.Frequency));
                    }
                    await usbToCanInterface.Transmit(
                        new Message(TESTER_ADDRESS, frames[nextFrameToSend++].Data));
                    lastSentTimestamp = Stopwatch.GetTimestamp();
                    sentInThisBlock++;

                    // Restarted after each frame so that a long block does not time out while it
                    // is still being sent.
                    TransmissionTimeoutTimer.Stop();
                    TransmissionTimeoutTimer.Start();
                }
                break;
            }
        }
    }

    internal static TimeSpan DecodeSeparationTime(byte stMin)
    {
        // STmin 0x00 to 0x7F is in milliseconds, and 0xF1 to 0xF9 is 100 to 900 µs. For example,
        // 0xF3 gives 3 × 1000 ticks of 100 ns, which is 300 µs. All other values are reserved and
        // map to 127 ms.
        if (stMin <= 0x7F) return TimeSpan.FromMilliseconds(stMin);
        if (stMin >= 0xF1 && stMin <= 0xF9) return TimeSpan.FromTicks((stMin - 0xF0) * 1000L);
        return TimeSpan.FromMilliseconds(0x7F);  // reserved -> treat as maximum
    }

    /// <summary>
    /// Waits until the stopwatch reaches the given timestamp.
    /// Sleeps when far away for efficiency, yields when close
    /// for sub-ms accuracy — Thread.Sleep alone has ~15ms Windows jitter.
    /// </summary>
    private static void WaitUntil(long targetTimestamp)
    {
        // Both values are expressed in Stopwatch ticks, so they do not depend on the timer
        // resolution.
        long nearThreshold = Stopwatch.Frequency / 50;     // 20 ms
        long sleepMargin = Stopwatch.Frequency / 60;     // ~16.6 ms

        while (true)
        {
            long remaining = targetTimestamp - Stopwatch.GetTimestamp();
            if (remaining <= 0) return;

            // For example, with 50 ms remaining the loop sleeps about 33 ms and then yields until
            // the target. With the default 1 ms separation it never sleeps and only yields.
            if (remaining > nearThreshold)
                Thread.Sleep((int)((remaining - sleepMargin) * 1000 / Stopwatch.Frequency));
            else
                Thread.Yield();
        }
    }

    private void HandleCompletedTransmission()
    {
        var rxBytes = CurrentRxTransmission.GetDataBytes();
        // 0x7F is the negative-response service ID. Byte 1 echoes the rejected service, and byte 2
        // is the code.
        if (rxBytes.Count >= 3 && rxBytes[0] == 0x7F)
        {
            byte serviceByte = rxBytes[1];
            NegativeResponseCode nrc = (NegativeResponseCode)rxBytes[2];

            // Response pending: the partial response is discarded and the request stays open for
            // up to 10 s for the real answer. Each further pending reply restarts that wait.
            if (nrc == NegativeResponseCode.RequestCorrectlyReceivedResponsePending)
            {
                CurrentRxTransmission = new UdsTransmission();
                TransmissionTimeoutTimer.Stop();
                TransmissionTimeoutTimer.Interval = RESPONSE_PENDING_TIMEOUT_MS;
                TransmissionTimeoutTimer.Start();
                return;
            }

            _txCompleteSource.TrySetException(new UdsNegativeResponseException(serviceByte, nrc));
            return;
        }

        _txCompleteSource.TrySetResult(CurrentRxTransmission);
    }

    /// <summary>
    /// Runs on a timer thread; it has no effect if the exchange was already settled.
    /// </summary>
    private void TransmissionTimeout(object? sender, ElapsedEventArgs e)
    {
        _txCompleteSource.TrySetException(new TimeoutException("Service timed out."));
    }

    /// <summary>
    /// Stops the tester-present worker and stops handling the underlying ICanInterface's frames.
    /// Does not dispose the underlying ICanInterface — that one outlives this instance.
    /// </summary>
    public void Dispose()
    {
        // The loop checks the flag only at its top, so a cycle that is already in its delay still
        // sends one more frame.
        TesterPresentWorker.CancelAsync();
        TesterPresentWorker.Dispose();
        usbToCanInterface.CanMessageReceived -= CanMessageReceivedAsync;
        TransmissionTimeoutTimer.Dispose();
    }
}
