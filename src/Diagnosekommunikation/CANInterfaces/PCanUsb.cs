using Diagnosekommunikation.CAN;
using Peak.Can.Basic;
using System;
using System.IO;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using PCanBasic = Peak.Can.Basic.Api;

namespace Diagnosekommunikation.CANInterfaces
{
    /// <summary>
    /// PCAN-Basic implementation. The driver signals _newCanDataEvent, and a dedicated thread
    /// drains the receive queue and awaits handlers in order.
    /// </summary>
    public class PCanUsb : ICanInterface
    {
        private Bitrate baudrate = Bitrate.Pcan250;
        private PcanChannel _channelHandle;
        /// <summary>
        /// FilterMessages gets this value as both lower and upper bound, so only this one standard
        /// identifier passes.
        /// </summary>
        private int _filter = 0x7FF;
        private AutoResetEvent _newCanDataEvent;
        private CancellationTokenSource? _cts;
        private Thread? _receiveThread;

        public event AsyncEventHandler<Message>? CanMessageReceived;

        // Test seam — see Kvaser.CanWriteOverride for the motivation. When non-null, Transmit calls
        // this instead of Api.Write directly so consumer tests can stub PCAN's per-frame outcome
        // without binding to real hardware.
        internal Func<PcanMessage, PcanStatus>? WriteNativeOverride { private get; set; }


        public PCanUsb()
        {
            // AutoResetEvent: one Set releases one WaitOne and resets. The loop then drains all
            // queued frames per wakeup.
            _newCanDataEvent = new AutoResetEvent(false);

        }

        public bool SetChannel(int channel)
        {
            // PcanChannel is 16-bit, so higher bits are dropped. For example, 0x10051 becomes
            // 0x0051.
            _channelHandle = (PcanChannel)(ushort)channel;
            return true;
        }

        #region PCAN Device Availability
        /// <summary>
        /// PCAN-USB appears in the device manager as
        /// <c>USB\VID_0C72&amp;PID_000C\&lt;serial&gt;</c>
        /// (PEAK-System vendor, PCAN-USB product id 0x000C).
        /// </summary>
        private const string PeakVendorId  = "VID_0C72";
        private const string PcanUsbProductId  = "PID_000C";

        public virtual bool IsStillConnected()
        {
            // IsAvailable(int) matches any enumerated PCAN-USB device, not this particular
            // channel.
            return IsAvailable((int)_channelHandle);
        }

        public bool TryReconnect()
        {
            // Only checks presence. The channel is not initialized again here.
            return IsStillConnected();
        }

        /// <summary>
        /// Reports whether a PEAK device with the standard PCAN-USB
        /// product id (0x000C) is enumerated by Windows, independent of
        /// whether the PCAN-Basic API channel is currently initialized.
        /// Used by GUI presence monitors to detect physical connect /
        /// disconnect cycles for the safety dongle.
        /// </summary>
        public static bool IsAvailable(int channel)
        {
            try
            {
                // Both the vendor and the product substring must occur in a device ID, ignoring
                // case. Any WMI exception is reported as not available.
                using var searcher = new ManagementObjectSearcher(
                    "SELECT DeviceID FROM Win32_PnPEntity");
                using var devices = searcher.Get();
                foreach (ManagementBaseObject device in devices)
                {
                    string deviceId = device["DeviceID"] as string ?? "";
                    if (deviceId.Contains(PeakVendorId, StringComparison.OrdinalIgnoreCase) &&
                        deviceId.Contains(PcanUsbProductId, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// String overload, symmetric with <see cref="Kvaser.IsAvailable(string)"/>, so PEAK and Kvaser instances
        /// satisfy the same one-line availability check.
        /// </summary>
        public static bool IsAvailable(string deviceName)
        {
            return TryFindChannel(deviceName, out _);
        }

        /// <summary>
        /// Finds the attached PCAN channel whose device name matches the given one.
        /// Returns false if no channel matches.
        /// </summary>
        public static bool TryFindChannel(string deviceName, out int channel)
        {
            channel = -1;

            // The first device-name match wins, ignoring case. The channel returned is the
            // PcanChannel value, usable with SetChannel.
            if (PCanBasic.GetAttachedChannels(out PcanChannelInformation[] channels) != PcanStatus.OK)
                return false;

            foreach (PcanChannelInformation info in channels)
            {
                if (string.Equals(info.DeviceName, deviceName, StringComparison.OrdinalIgnoreCase))
                {
                    channel = (int)info.ChannelHandle;
                    return true;
                }
            }
            return false;
        }

        #endregion PCAN Device Availability

        public bool GoOnline()
        {
            PcanStatus initStatus;
            try
            {
                // Uses the stored bitrate, so SetBaudrateTo250K/500K take effect only at the next
                // GoOnline.
                initStatus = PCanBasic.Initialize(_channelHandle, baudrate);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
            if(initStatus != PcanStatus.OK)
            {
                PCanBasic.GetErrorText(initStatus, out string errorMsg);
                Console.WriteLine("PCAN initialization failed: " + errorMsg);
                return false;
            }
            SetFilterForStandardIdentifiers(_filter);

            PCanBasic.SetValue(_channelHandle, PcanParameter.ReceiveEvent, (uint)_newCanDataEvent.SafeWaitHandle.DangerousGetHandle().ToInt32()); // handle must be made to a 32 bit number

            // A new token source per GoOnline. GoOffline tears down only while it is non-null and
            // not cancelled, so a second GoOffline does nothing.
            _cts = new CancellationTokenSource();
            CancellationToken token = _cts.Token;
            _receiveThread = new Thread(() =>
            {
                // Blocks this thread until the loop ends. After a handler that completes
                // asynchronously, the loop may continue on a pool thread while this one waits.
                try { ReceiveLoopAsync(token).GetAwaiter().GetResult(); }
                catch (Exception ex)
                {
                    // The loop catches OperationCanceledException and handler failures itself; what is left is a read that throws.
                    Serilog.Log.Logger?.Error(ex, "PCAN receive loop failed");
                }
            })
            {
                IsBackground = true,
                Name = "PCanUsb receive loop",
            };
            _receiveThread.Start();
            return true;
        }

        public bool GoOffline()
        {
            if (_cts != null && !_cts.IsCancellationRequested)
            {
                // Order matters: cancel, wake the waiting loop, join, then uninitialize. This
                // keeps the loop from reading while the channel is released, unless the 500 ms
                // join runs out.
                _cts.Cancel();
                // Wake the receive loop so it sees the cancellation.
                _newCanDataEvent.Set();
                _receiveThread!.Join(500);
                _cts.Dispose();
                _cts = null;
                PCanBasic.Uninitialize(_channelHandle);
            }
            return true;
        }

        private async Task ReceiveLoopAsync(CancellationToken token)
        {
            PcanMessage m;

            // Clears the channel queues before the first wait, so frames from before going online
            // are not delivered.
            PCanBasic.Reset(_channelHandle);

            try
            {
                while (!token.IsCancellationRequested)
                {
                    // No timeout. Only a driver signal or GoOffline's Set wakes the loop.
                    _newCanDataEvent.WaitOne();
                    do
                    {
                        if (token.IsCancellationRequested) 
                            break;

                        // Drains until Read is not OK, whether the queue is empty or an error
                        // occurred, then waits again. A frame read while nobody is subscribed is
                        // discarded.
                        PcanStatus readStatus = PCanBasic.Read(_channelHandle, out m);
                        if (readStatus != PcanStatus.OK)
                        {
                            break;
                        }
                        else if (CanMessageReceived != null)
                        {
                            // Data is cloned so the Message does not share the PcanMessage's
                            // array.
                            Message incomingCanMessage = new Message((int)m.ID, (byte[])m.Data.Clone());
                            try
                            {
                                await CanMessageReceived.Invoke(this, incomingCanMessage);
                            }
                            catch (Exception handlerEx)
                            {
                                // A single handler failure must not end the receive loop.
                                Serilog.Log.Logger?.Error(handlerEx, "Handling a received CAN frame failed");
                            }
                        }
                    } while (true);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        public bool SetBaudrateTo250K()
        {
            // Stored only; applied at the next GoOnline.
            baudrate = Bitrate.Pcan250;
            return true;
        }

        public bool SetBaudrateTo500K()
        {
            baudrate = Bitrate.Pcan500;
            return true;
        }

        /// <summary>
        /// Sets the acceptance mask for custom message identifiers.
        /// Mask = Acceptance Code: only the given id will pass.
        /// </summary>
        /// <param name="id"></param>
        public void SetFilter(int id)
        {
            _filter = id;
        }

        private bool SetFilterForStandardIdentifiers(int id)
        {
            // Standard mode filters 11-bit identifiers. With id 0x7E8, only 0x7E8 passes.
            if(PCanBasic.FilterMessages(_channelHandle, (uint)id, (uint)id, FilterMode.Standard)!= PcanStatus.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Completes as soon as Write accepts the frame. Unlike Kvaser.Transmit, it does not wait
        /// for the bus to confirm transmission.
        /// </summary>
        public Task Transmit(Message messageToSend)
        {
            PcanMessage messageToTransmit = new PcanMessage(
                (uint)messageToSend.Id,
                MessageType.Standard,
                (byte)messageToSend.Dlc,
                messageToSend.Data,
                false);
            // Harness seam — see the WriteNativeOverride field doc.
            PcanStatus transmitStatus = WriteNativeOverride?.Invoke(messageToTransmit)
                                     ?? PCanBasic.Write(_channelHandle, messageToTransmit);
            if(transmitStatus != PcanStatus.OK)
            {
                PCanBasic.GetErrorText(transmitStatus, out string errorMsg);
                return Task.FromException(new IOException("PCAN transmission failed: " + errorMsg));
            }

            return Task.CompletedTask;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// No finalizer is declared, so this only runs with disposing true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                GoOffline();
                _newCanDataEvent?.Dispose();
            }
        }

    }
}
