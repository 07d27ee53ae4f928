using System;
using System.Linq;

namespace Diagnosekommunikation.CAN;

public class Message
{
    public int Id { get; }
    public int Dlc { get; }
    public byte[] Data { get; }

    /// <summary>
    /// Creates a copy of the given data including a shortened version of the given data if its length exceeds 8 bytes.
    /// </summary>
    /// <param name="data">Byte data that represents a CAN 2.0a message or CAN-FD message</param>
    public Message(int id, byte[] data)
    {
        // 0x1FFFFFFF is the largest value that fits in 29 bits, the extended CAN identifier width;
        // 11-bit standard ids pass too.
        if(id > 0x1FFFFFFF)
        {
            throw new ArgumentOutOfRangeException("IDs used for messaging via CAN must not exceed a length of 29 bits.");
        }
        Id = id;
        // Frames longer than 8 bytes keep only their first 8, so CAN-FD payloads are cut to
        // classic CAN size.
        if (data.Length > 8)
        {
            Data = data.Take(8).ToArray();
        } else
        {
            Data = data;
        }
        // Dlc follows the stored data, so 12 input bytes give Dlc 8.
        Dlc = Data.Length;
    }
}
