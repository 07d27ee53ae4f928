// Stand-in for the PEAK PCAN-Basic .NET API: there is no PEAK driver or hardware here.
namespace Peak.Can.Basic
{
    /// <summary>
    /// A CAN frame as PCAN-Basic passes it.
    /// </summary>
    public struct PcanMessage
    {
        public uint ID { get; set; }
        public MessageType MsgType { get; set; }
        public byte DLC { get; set; }
        public byte[] Data { get; set; }

        public PcanMessage(uint id, MessageType msgType, byte dlc, byte[] data, bool extendedDataLength)
        {
            ID = id;
            MsgType = msgType;
            DLC = dlc;
            Data = data;
        }
    }
}
