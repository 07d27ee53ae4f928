using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Diagnosekommunikation.CAN;
using Kvaser.CanLib;
using Serilog;
using Timer = System.Timers.Timer;

namespace Diagnosekommunikation.CANInterfaces
{
    /// <summary>
    /// Abstract base over Kvaser CANlib. The driver's receive callback only queues frames, and a
    /// dedicated consumer thread raises CanMessageReceived one frame at a time.
    /// </summary>
    public abstract class Kvaser : ICanInterface
    {
        private int _channelNumber = 0;
        /// <summary>
        /// -1 means no open handle. GoOffline resets it to this value.
        /// </summary>
        private int _channelHandle = -1;
        private Canlib.canStatus _CanStat;
        private int _Baudrate = Canlib.canBITRATE_250K;
        /// <summary>
        /// Applied with the full 29-bit mask, so only an extended identifier exactly equal to this
        /// value passes the acceptance filter.
        /// </summary>
        private int _filter = 0x1FFFFFFF;
        private readonly object msgCollectionLock = new object();
        private readonly Timer PollingTimer = new Timer();
        private readonly string _DeviceName;
        private BlockingCollection<Message>? _receivedMessages;
        private Thread? _receiveConsumerThread;
        public bool DeviceInitialized { get; private set; }
        public event AsyncEventHandler<Message> CanMessageReceived;

        // Indirection over Canlib.canWrite (P/Invoke) so consumer tests can stub the driver outcome
        // without going offline or touching real hardware. Defaults to null, which means the code
        // calls the real method.
        internal Func<Canlib.canStatus>? CanWriteOverride { private get; set; }

        // Same idea for canWriteSync, which blocks waiting on the Kvaser driver and therefore runs on
        // a background thread. Stubbed in consumer tests.
        internal Func<Canlib.canStatus>? CanWriteSyncOverride { private get; set; }

        /// <summary>
        /// Test seam (internal): starts the RX consumer thread for the currently open handle without
        /// calling canOpenChannel, so consumer tests can drive messages in deterministically.
        /// Requires CanMessageReceived to be subscribed before calling (the consumer uses it).
        /// Pair with <see cref="StopReceiveConsumerForTests"/> for teardown.
        /// </summary>
        internal void StartReceiveConsumerForTests() => StartReceiveConsumer();

        /// <summary>
        /// Test seam (internal): pushes a message straight into the receive queue, bypassing the
        /// Kvaser driver callback, to exercise the consumption path in isolation.
        /// No-op when the consumer is not running (queue is null).
        /// </summary>
        internal void EnqueueReceivedMessageForTests(Message message) => _receivedMessages?.Add(message);

        /// <summary>
        /// Test seam (internal): tears down the consumer thread started for a test and disposes
        /// the receive queue, returning the instance to its pre-consumer state.
        /// </summary>
        internal void StopReceiveConsumerForTests() => StopReceiveConsumer();

        protected Kvaser(string device)
        {
            // Static helpers call canInitializeLibrary themselves because they can run before any
            // instance exists.
            Canlib.canInitializeLibrary();
            _DeviceName = device;
            // With AutoReset off, the timer fires once per Start. PollForNewMessage restarts it
            // after draining, so polls never overlap.
            PollingTimer.Interval = 10;
            PollingTimer.AutoReset = false;
            PollingTimer.Elapsed += PollForNewMessage;
        }

        public bool SetChannel(int channel)
        {
            _channelNumber = channel;
            return true;
        }

        public bool IsStillConnected()
        {
            return IsChannelPhysicallyPresent(_channelNumber);
        }

        /// <summary>
        /// Looks up the channel of this device again, closes the old handle and goes online on the found channel.
        /// </summary>
        public bool TryReconnect()
        {
            // The lookup happens before the old handle is touched. If the device is not found, the
            // old handle stays as it was.
            if (!TryFindChannel(_DeviceName, out int channel))
                return false;

            // Bus-off and close each get their own try, so a failure in the first does not skip
            // the second.
            try
            {
                Canlib.canBusOff(_channelHandle);
            }
            catch
            {
                // The old handle may already be dead.
            }
            try
            {
                Canlib.canClose(_channelHandle);
            }
            catch
            {
                // The old handle may already be dead.
            }
            // The channel number changes only after the old handle is closed, so GoOnline opens
            // the newly found channel.
            _channelNumber = channel;
            return GoOnline();
        }

        /// <summary>
        /// Returns true if a Kvaser CAN interface channel matching <paramref name="deviceDescription"/> is physically
        /// connected right now. Used by pre-flight checks to surface a hardware problem as its own failed test card
        /// instead of letting bus traffic time out.
        /// </summary>
        public static bool IsAvailable(string deviceDescription)
        {
            return TryFindChannel(deviceDescription, out _);
        }

        /// <summary>
        /// Finds the hardware channel whose device description matches the given one.
        /// Returns false if no channel matches.
        /// </summary>
        public static bool TryFindChannel(string deviceDescription, out int channel)
        {
            // channel is set to -1 first so it is defined on every false return.
            Canlib.canInitializeLibrary();
            channel = -1;

            if (Canlib.canEnumHardwareEx(out int numChannels) != Canlib.canStatus.canOK)
                return false;

            // The first match wins, compared ordinally and ignoring case. Channels that are not
            // physically present are skipped, so a virtual channel with the same description never
            // matches.
            for (int i = 0; i < numChannels; i++)
            {
                if (!IsChannelPhysicallyPresent(i))
                    continue;

                if (Canlib.canGetChannelData(i, Canlib.canCHANNELDATA_DEVDESCR_ASCII, out object data) != Canlib.canStatus.canOK)
                    continue;

                if (data is string desc && string.Equals(desc, deviceDescription, StringComparison.OrdinalIgnoreCase))
                {
                    channel = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A channel counts as physically present when its card type is neither "none" nor "virtual".
        /// </summary>
        private static bool IsChannelPhysicallyPresent(int channel)
        {
            Canlib.canInitializeLibrary();
            // Hardware is enumerated again on every call, so an index from an earlier enumeration
            // is checked against the current channel count.
            if (Canlib.canEnumHardwareEx(out int numChannels) != Canlib.canStatus.canOK)
                return false;
            if (channel < 0 || channel >= numChannels)
                return false;
            if (Canlib.canGetChannelData(channel, Canlib.canCHANNELDATA_CARD_TYPE, out object data) != Canlib.canStatus.canOK)
                return false;
            // canGetChannelData returns an object, so the card type is converted before comparing.
            int cardType = System.Convert.ToInt32(data);
            return cardType != Canlib.canHWTYPE_NONE && cardType != Canlib.canHWTYPE_VIRTUAL;
        }

        public bool GoOnline()
        {
            // canOPEN_EXCLUSIVE keeps other applications off this channel while it is open. A
            // negative result is a canStatus error code, not a handle.
            _channelHandle = Canlib.canOpenChannel(_channelNumber, Canlib.canOPEN_EXCLUSIVE);

            if(_channelHandle < 0)
            {
                Canlib.canGetErrorText((Canlib.canStatus)_channelHandle, out string errorMsg);
                System.Console.WriteLine(_DeviceName + " channel open failed: " + errorMsg);
                return false;
            }
            // Bus parameters and the acceptance filter are set before canBusOn, so the channel
            // goes on bus already configured.
            _CanStat = Canlib.canSetBusParams(_channelHandle, _Baudrate, 0, 0, 0, 0);
            SetFilterForExtendedIdentifiers(_filter); 
            _CanStat = Canlib.canBusOn(_channelHandle);
            if(_CanStat != Canlib.canStatus.canOK)
            {
                // GoOffline closes the handle and sets it back to -1.
                GoOffline();
                return false;
            }
            // The consumer starts before the notify callback is registered. The first callback
            // then finds a queue, because HandleReceivedData drops frames while _receivedMessages
            // is null.
            StartReceiveConsumer();
            _CanStat = Canlib.kvSetNotifyCallback(_channelHandle, HandleReceivedData, IntPtr.Zero, Canlib.canNOTIFY_RX);

            // Only the callback registration status decides the result here.
            return _CanStat == Canlib.canStatus.canOK;
        }

        /// <summary>
        /// Spins up the dedicated receive consumer thread for this handle. Called from GoOnline.
        /// The queue is intentionally unbounded — the Kvaser driver can't be back-pressured, and
        /// dropping messages would silently undermine DTC monitoring correctness.
        /// </summary>
        private void StartReceiveConsumer()
        {
            StopReceiveConsumer(); // defensive: make sure no stale consumer from a prior handle
            // The thread captures this local rather than the field. A later Start or Stop can
            // replace or null the field while this consumer keeps draining its own queue.
            var receivedMessages = _receivedMessages = new BlockingCollection<Message>();
            _receiveConsumerThread = new Thread(() => ConsumeReceivedMessages(receivedMessages))
            {
                IsBackground = true,
                Name = "Kvaser RX consumer (" + _DeviceName + ")",
            };
            _receiveConsumerThread.Start();
        }

        /// <summary>
        /// Signals the consumer to stop and joins its thread briefly. After CompleteAdding, GetConsumingEnumerable
        /// returns once the queue drains, ending the consumer's foreach loop.
        /// </summary>
        private void StopReceiveConsumer()
        {
            // The fields are cleared before CompleteAdding, so a callback arriving afterwards sees
            // null and skips Add. A callback that already read the field gets
            // InvalidOperationException, which HandleReceivedData catches.
            BlockingCollection<Message>? q = _receivedMessages;
            Thread? t = _receiveConsumerThread;
            _receivedMessages = null;
            _receiveConsumerThread = null;
            if (q is null) return;
            q.CompleteAdding();
            // The join waits at most 500 ms. If a handler is still running, the queue is disposed
            // under it, and the consumer catches the resulting ObjectDisposedException.
            t?.Join(500);
            q.Dispose();
        }

        public bool GoOffline()
        {
            _CanStat = Canlib.canBusOff(_channelHandle);
            Canlib.canClose(_channelHandle);
            _channelHandle = -1;
            PollingTimer.Stop();
            // Tear down the consumer BEFORE returning so no further callback work touches a closed handle.
            StopReceiveConsumer();
            return (_CanStat == Canlib.canStatus.canOK);
        }

        /// <summary>
        /// Sets <see cref="_filter"/>, the identifier used as acceptance code for extended identifiers.
        /// <see cref="SetFilterForExtendedIdentifiers(int)"/> applies it in GoOnline.
        /// </summary>
        public void SetFilter(int id)
        {
            _filter = id;
        }

        private bool SetFilterForExtendedIdentifiers(int id)
        {
            // All 29 bits are set in the mask, so the code must match exactly. The final argument
            // 1 selects extended identifiers.
            int MASK_EXT = 0x1FFFFFFF;
            _CanStat = Canlib.canSetAcceptanceFilter(_channelHandle, id, MASK_EXT, 1);
            // CANlib error statuses are negative. Zero and positive values count as success.
            if((int)_CanStat < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Queues <paramref name="message"/> on the Kvaser TX queue.
        /// If the driver rejects the frame up front, the returned task carries an <see cref="IOException"/>.
        ///
        /// The blocking <c>canWriteSync</c> that waits for the frame to be sent runs on a
        /// dedicated background thread; the returned task completes with its outcome.
        /// </summary>
        public Task Transmit(Message message)
        {
            // The override replaces only the driver call; its status goes through the same error
            // check. Frames are written with canMSG_STD, that is 11-bit identifiers.
            _CanStat = CanWriteOverride?.Invoke()
                       ?? Canlib.canWrite(_channelHandle, message.Id, message.Data, message.Dlc, Canlib.canMSG_STD);
            // A queueing failure is returned as a faulted task rather than thrown, so callers see
            // it when they await.
            if((int)_CanStat < 0)
            {
                Canlib.canGetErrorText(_CanStat, out string errorMsg);
                return Task.FromException(new IOException(string.Format("{0} caused an exception on transmission queueing: {1}", _DeviceName, errorMsg)));
            }

            // canWriteSync blocks until the transmission completes or times out, so it runs on a
            // background thread instead of the caller's thread.
            var writeSyncCompletion = new TaskCompletionSource<bool>();
            // A new thread is created per transmitted frame. It waits up to 2000 ms for the driver
            // to report the frame sent.
            var writeSyncThread = new Thread(() =>
            {
                try
                {
                    var writeSyncStatus = CanWriteSyncOverride?.Invoke()
                                         ?? Canlib.canWriteSync(_channelHandle, 2000);
                    // _CanStat is also written from this background thread.
                    _CanStat = writeSyncStatus;
                    if ((int)writeSyncStatus < 0)
                    {
                        Canlib.canGetErrorText(writeSyncStatus, out string errorMsg);
                        writeSyncCompletion.TrySetException(new IOException(
                            string.Format("{0} caused an exception on transmission queueing: {1}", _DeviceName, errorMsg)));
                    }
                    else
                    {
                        writeSyncCompletion.TrySetResult(true);
                    }
                }
                catch (Exception writeSyncEx)
                {
                    // Any exception from the override or the driver faults the task. An exception
                    // escaping a thread would terminate the process.
                    writeSyncCompletion.TrySetException(writeSyncEx);
                }
            })
            {
                // Background, so a pending canWriteSync does not keep the process alive at
                // shutdown.
                IsBackground = true,
                Name = "Kvaser canWriteSync"
            };
            writeSyncThread.Start();
            return writeSyncCompletion.Task;
        }

        public bool SetBaudrateTo250K()
        {
            _Baudrate = Canlib.canBITRATE_250K;
            // The bitrate is stored for the next GoOnline and also applied to the current handle
            // at once. The method returns true whatever canSetBusParams reports.
            _CanStat = Canlib.canSetBusParams(_channelHandle, _Baudrate, 0, 0, 0, 0);
            return true;
        }

        public bool SetBaudrateTo500K()
        {
            _Baudrate = Canlib.canBITRATE_500K;
            _CanStat = Canlib.canSetBusParams(_channelHandle, _Baudrate, 0, 0, 0, 0);
            return true;
        }
        private void HandleReceivedData(int handle, IntPtr context, int notifyEvent)
        {
            // Driver-thread callback: drain the Kvaser RX queue into the receive queue and return
            // immediately so the driver thread is freed for the next receive-notification.
            // All CanMessageReceived handler work happens on the dedicated consumer thread; see
            // StartReceiveConsumer / ConsumeReceivedMessages.
            // Outer try/catch prevents a native canRead failure (or anything else that escapes the loop)
            // from propagating out of the native callback and taking down the whole process.
            try
            {
                // One 8-byte buffer is reused for every frame in this callback. The loop drains
                // until canRead stops returning canOK.
                byte[] rxMsgData = new byte[8];
                while(Canlib.canRead(handle, out int id, rxMsgData, out int dlc, out int msgFlags, out long timestamp)
                      == Canlib.canStatus.canOK)
                {
                    // Only 0x7ED, 0x7EE and 0x7EF are queued. Other frames are still read, so the
                    // driver queue drains.
                    if (id != 0x7ED && id != 0x7EE && id != 0x7EF)
                        continue;

                    // The message lives on past return (queued and later handled by the consumer thread).
                    // Copy the buffer here so the consumer can't observe our next iteration scribbling over rxMsgData.
                    _receivedMessages?.Add(new Message(id, (byte[])rxMsgData.Clone()));
                }
            }
            catch (InvalidOperationException)
            {
                // Queue was marked CompleteAdding between our null check and Add — happens during GoOffline.
                // Silently drop; the channel is closing.
            }
            catch (Exception ex)
            {
                Serilog.Log.Logger?.Error(ex, "Kvaser receive callback failed");
            }
        }

        /// <summary>
        /// Consumer-thread entry point. Drains the receive queue it was started with sequentially, awaiting
        /// CanMessageReceived for each message before pulling the next. Exits when the queue is completed.
        ///
        /// Exceptions thrown by handlers are caught and logged per message, so a misbehaving handler
        /// can't stop the consumer.
        /// </summary>
        private void ConsumeReceivedMessages(BlockingCollection<Message> receivedMessages)
        {
            try
            {
                // Frames are handled strictly in order. The next frame is taken only after the
                // previous handler task completes, and the unbounded queue buffers frames
                // meanwhile.
                foreach (Message message in receivedMessages.GetConsumingEnumerable())
                {
                    try
                    {
                        // The delegate is read once into a local, so an unsubscribe between the
                        // check and the call cannot cause a NullReferenceException. Frames
                        // arriving with no subscriber are dropped.
                        AsyncEventHandler<Message>? handler = CanMessageReceived;
                        if (handler is null) continue;
                        // GetAwaiter().GetResult() — not (.Wait()) — so the original exception type surfaces
                        // instead of being wrapped in AggregateException. Per-message handling.
                        handler.Invoke(this, message).GetAwaiter().GetResult();
                    }
                    catch (Exception handlerEx)
                    {
                        // A single handler failure must not kill the consumer; completing the queue
                        // is the only way to exit.
                        Serilog.Log.Logger?.Error(handlerEx, "Handling a received CAN frame failed");
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // Disposed under us by GoOffline's StopReceiveConsumer; queue teardown in progress, exit cleanly.
            }
            catch (InvalidOperationException)
            {
                // GetConsumingEnumerable raced with CompleteAdding logic; queue is done, exit cleanly.
            }
        }

        /// <summary>
        /// Stops the timer while draining and restarts it afterwards. It applies the same
        /// three-identifier filter as HandleReceivedData.
        /// </summary>
        private async void PollForNewMessage(object? source, ElapsedEventArgs e)
        {
            PollingTimer.Stop();
            byte[] rxMsgData = new byte[8];
            int id;
            int dlc;
            int msgFlags;
            long timestamp;
            while (Canlib.canRead(_channelHandle, out id, rxMsgData, out dlc, out msgFlags, out timestamp)
                  == Canlib.canStatus.canOK)
            {
                if (id == 0x7ED || id == 0x7EE || id == 0x7EF)
                {
                    Message msg = new Message(id, (byte[])rxMsgData.Clone());
                    if (CanMessageReceived is not null)
                    {
                        await CanMessageReceived.Invoke(this, msg);
                    }
                }
            }
            PollingTimer.Start();
        }

        public void Dispose()
        {
            GoOffline();
        }
    }
}
