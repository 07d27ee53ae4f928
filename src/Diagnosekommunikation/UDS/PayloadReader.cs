using System;
using System.Linq;

namespace Diagnosekommunikation.UDS
{
    public class PayloadReader
    {
        private readonly byte[] _payload;
        private int _position;
        public PayloadReader(byte[] payload)
        {
            _payload = payload;
            _position = 0;
        }
        /// <summary>
        /// Read from payload starting at _position, while [increasing] _position
        /// </summary>
        public byte ReadByte() => _payload[_position++];
        public UInt16 ReadUInt16()
        {
            UInt16 packetData = BitConverter.ToUInt16(_payload, _position);

            _position += 2;

            // For MSBF
            if (BitConverter.IsLittleEndian) 
                return (UInt16)((packetData >> 8) | (packetData << 8));

            return packetData;
        }

       
        public float ReadSingle()
        {
            byte[] bytes = _payload.Skip(_position).Take(4).Reverse().ToArray();
            _position += 4;
            return BitConverter.ToSingle(bytes, 0);
        }
        /// <summary>
        ///  Read from payload starting at _position equal to count while [increasing] _position by count
        /// </summary>
        /// <param name="count"> </param>
        /// <returns> Bytes as a byte[] </returns>
        public byte[] ReadBytes(int count)
        {
            var result = new byte[count];
            Array.Copy(_payload, _position, result, 0, count);
            _position += count;
            return result;
        }
        /// <param name="count"> Bytes to skip </param>
        public void Skip(int count) => _position += count;

        public bool IsFinished => _position >= _payload.Length;
    }
    
}
