// Stand-in for the ACU (the exhaust after-treatment control unit), a device that is not here: a node on the
// virtual CAN bus that answers UDS requests over ISO-TP from the memory its public members hold.
namespace Diagnosekommunikation.Stubs
{
    /// <summary>
    /// The ACU on the <see cref="VirtualCanBus"/>: it takes requests on <see cref="RequestId"/> and answers on
    /// <see cref="ResponseId"/>, every frame padded to 8 bytes. Its answers are computed from the request and from
    /// its memory (data records, DTCs, snapshots, session, downloaded bytes).
    /// </summary>
    public class AcuStandIn : VirtualCanNode
    {
        private const byte NegativeResponse = 0x7F;
        private const byte ServiceNotSupported = 0x11;
        private const byte IncorrectMessageLength = 0x13;
        private const byte RequestOutOfRange = 0x31;
        private const byte ResponsePending = 0x78;
        private const byte ServiceNotSupportedInActiveSession = 0x7F;

        private List<byte>? _segmentedRequest;
        private int _segmentedRequestLength;
        private int _nextSequenceNumber;
        private Queue<byte[]>? _consecutiveFramesToSend;

        public int RequestId { get; set; } = 0x7E6;
        public int ResponseId { get; set; } = 0x7EE;

        /// <summary>The longest segmented request it takes; a first frame announcing more gets flow control Overflow.</summary>
        public int ReceiveBufferSize { get; set; } = 4095;

        /// <summary>The records that 0x22 reads and 0x2E writes, by data identifier.</summary>
        public Dictionary<ushort, byte[]> DataRecords { get; } = new();

        /// <summary>The fault memory: each DTC (its 3 bytes as one number) with its status byte.</summary>
        public Dictionary<int, byte> Dtcs { get; } = new();

        /// <summary>The snapshot record of a DTC, as 0x19 04 answers it after 59 04.</summary>
        public Dictionary<int, byte[]> Snapshots { get; } = new();

        /// <summary>The active diagnostic session: 1 default, 2 programming, 3 extended.</summary>
        public byte Session { get; set; } = 0x01;

        public ushort P2 { get; set; } = 50;
        public ushort P2Star { get; set; } = 500;

        public uint DownloadAddress { get; private set; }
        public uint DownloadSize { get; private set; }

        /// <summary>The bytes transferred since the last request download.</summary>
        public List<byte> Downloaded { get; } = new();

        /// <summary>The two random bytes of the last seed it gave (0x27 11).</summary>
        public byte[] Seed { get; } = new byte[2];

        /// <summary>The DTC setting that 0x85 switches: on with 01, off with 02.</summary>
        public bool DtcSettingOn { get; private set; } = true;

        /// <summary>The transmission of normal messages that 0x28 switches: on with 00 and 02, off with 01 and 03.</summary>
        public bool TransmitOn { get; private set; } = true;

        /// <summary>When set, it answers nothing at all.</summary>
        public bool Silent { get; set; }

        /// <summary>When set, it answers the next request first with response pending (7F SID 78), then with its answer.</summary>
        public bool AnswerNextWithResponsePending { get; set; }

        public void PlugIn() => VirtualCanBus.Attach(this);

        public void Unplug() => VirtualCanBus.Detach(this);

        protected internal override void Receive(VirtualCanFrame frame)
        {
            if (frame.Id != RequestId || frame.Extended || frame.Data.Length == 0) return;
            byte[] data = frame.Data;
            switch (data[0] >> 4)
            {
                case 0: // single frame, which ends a segmented request still coming in
                    _segmentedRequest = null;
                    int length = data[0] & 0x0F;
                    if (length > 0 && length < data.Length)
                        Answer(data.Skip(1).Take(length).ToArray());
                    break;

                case 1: // first frame
                    if (data.Length < 8) return;
                    _segmentedRequestLength = ((data[0] & 0x0F) << 8) | data[1];
                    if (_segmentedRequestLength > ReceiveBufferSize)
                    {
                        _segmentedRequest = null;
                        SendFrame([0x32, 0x00, 0x00]);
                        return;
                    }
                    _segmentedRequest = data.Skip(2).ToList();
                    _nextSequenceNumber = 1;
                    SendFrame([0x30, 0x00, 0x00]);
                    break;

                case 2: // consecutive frame
                    if (_segmentedRequest == null) return;
                    if ((data[0] & 0x0F) != _nextSequenceNumber)
                    {
                        _segmentedRequest = null;
                        return;
                    }
                    _nextSequenceNumber = (_nextSequenceNumber + 1) & 0x0F;
                    _segmentedRequest.AddRange(data.Skip(1).Take(_segmentedRequestLength - _segmentedRequest.Count));
                    if (_segmentedRequest.Count == _segmentedRequestLength)
                    {
                        byte[] request = _segmentedRequest.ToArray();
                        _segmentedRequest = null;
                        Answer(request);
                    }
                    break;

                case 3: // flow control from the tester for an answer that waits after its first frame
                    if ((data[0] & 0x0F) != 0 || _consecutiveFramesToSend == null) return;
                    while (_consecutiveFramesToSend.Count > 0)
                        SendFrame(_consecutiveFramesToSend.Dequeue());
                    _consecutiveFramesToSend = null;
                    break;
            }
        }

        private void Answer(byte[] request)
        {
            if (Silent) return;
            byte[]? response = Handle(request);
            if (response == null) return;
            if (AnswerNextWithResponsePending)
            {
                AnswerNextWithResponsePending = false;
                SendMessage([NegativeResponse, request[0], ResponsePending]);
            }
            SendMessage(response);
        }

        /// <summary>The answer to one request, or null where none is due.</summary>
        private byte[]? Handle(byte[] request)
        {
            byte service = request[0];
            if (request.Length < 2 && service != 0x14 && service != 0x37)
                return Negative(service, IncorrectMessageLength);
            switch (service)
            {
                case 0x10 when request[1] is 0x01 or 0x02 or 0x03:
                    Session = request[1];
                    return [0x50, Session, (byte)(P2 >> 8), (byte)P2, (byte)(P2Star >> 8), (byte)P2Star];

                case 0x11 when request[1] == 0x01:
                    Session = 0x01;
                    return [0x51, 0x01];

                case 0x14:
                    Dtcs.Clear();
                    Snapshots.Clear();
                    return [0x54];

                case 0x19 when request[1] == 0x02 && request.Length >= 3:
                    var dtcsByMask = new List<byte> { 0x59, 0x02, 0xFF };
                    foreach (var (dtc, status) in Dtcs.Where(entry => (entry.Value & request[2]) != 0))
                        dtcsByMask.AddRange([(byte)(dtc >> 16), (byte)(dtc >> 8), (byte)dtc, status]);
                    return dtcsByMask.ToArray();

                case 0x19 when request[1] == 0x04 && request.Length >= 5:
                    int requestedDtc = (request[2] << 16) | (request[3] << 8) | request[4];
                    return Snapshots.TryGetValue(requestedDtc, out byte[]? snapshot)
                        ? [0x59, 0x04, .. snapshot]
                        : Negative(service, RequestOutOfRange);

                case 0x22 when request.Length >= 3:
                    return DataRecords.TryGetValue(DataIdentifier(request), out byte[]? record)
                        ? [0x62, request[1], request[2], .. record]
                        : Negative(service, RequestOutOfRange);

                case 0x2E when request.Length >= 4:
                    if (Session == 0x01) return Negative(service, ServiceNotSupportedInActiveSession);
                    DataRecords[DataIdentifier(request)] = request.Skip(3).ToArray();
                    return [0x6E, request[1], request[2]];

                case 0x27 when request[1] == 0x11:
                    Random.Shared.NextBytes(Seed);
                    return [0x67, 0x11, .. Seed];

                case 0x28:
                    TransmitOn = request[1] is 0x00 or 0x02;
                    return [0x68, request[1]];

                case 0x85 when request[1] is 0x01 or 0x02:
                    DtcSettingOn = request[1] == 0x01;
                    return [0xC5, request[1]];

                case 0x34 when request.Length >= 3 && request.Length >= 3 + (request[2] & 0x0F) + (request[2] >> 4):
                    int addressLength = request[2] & 0x0F;
                    DownloadAddress = BigEndian(request.Skip(3).Take(addressLength));
                    DownloadSize = BigEndian(request.Skip(3 + addressLength).Take(request[2] >> 4));
                    Downloaded.Clear();
                    return [0x74, 0x20, (byte)(ReceiveBufferSize >> 8), (byte)ReceiveBufferSize];

                case 0x36:
                    Downloaded.AddRange(request.Skip(2));
                    return [0x76, request[1]];

                case 0x37:
                    return [0x77];

                case 0x3E when request[1] == 0x80:
                    return null;

                case 0x3E when request[1] == 0x00:
                    return [0x7E, 0x00];

                default:
                    return Negative(service, ServiceNotSupported);
            }
        }

        private static byte[] Negative(byte service, byte code) => [NegativeResponse, service, code];

        private static ushort DataIdentifier(byte[] request) => (ushort)((request[1] << 8) | request[2]);

        private static uint BigEndian(IEnumerable<byte> bytes) => bytes.Aggregate(0u, (value, b) => (value << 8) | b);

        /// <summary>Sends a single frame, or a first frame whose consecutive frames wait for the tester's flow control.</summary>
        private void SendMessage(byte[] payload)
        {
            if (payload.Length <= 7)
            {
                SendFrame([(byte)payload.Length, .. payload]);
                return;
            }
            SendFrame([(byte)(0x10 | (payload.Length >> 8)), (byte)payload.Length, .. payload.Take(6)]);
            _consecutiveFramesToSend = new Queue<byte[]>();
            int sequenceNumber = 1;
            for (int sent = 6; sent < payload.Length; sent += 7)
            {
                _consecutiveFramesToSend.Enqueue([(byte)(0x20 | sequenceNumber), .. payload.Skip(sent).Take(7)]);
                sequenceNumber = (sequenceNumber + 1) & 0x0F;
            }
        }

        private void SendFrame(byte[] data)
        {
            byte[] padded = new byte[8];
            data.CopyTo(padded, 0);
            Send(new VirtualCanFrame(ResponseId, padded, false));
        }
    }
}
