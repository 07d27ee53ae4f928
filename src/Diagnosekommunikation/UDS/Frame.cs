/*
 * Validates an eight-byte CAN payload as a diagnostic transport frame and reads the frame type
 * from bits 4–5 of its first byte, so IsFrameOfType can compare it with a FrameTypes value.
 */
using Diagnosekommunikation.CAN;
using System;

namespace Diagnosekommunikation.UDS
{
    public class Frame
    {
        public byte[] Data { get; }
        private readonly int PCI;

        private const byte PCI_BYTE_MASK = 0x30;
        private const int PCI_BYTE_POS = 4;
        public Frame(byte[] rawData)
        {
            if (rawData.Length != 8)
                throw new ArgumentOutOfRangeException("Frame is too short: " + BitConverter.ToString(rawData));
            if (rawData[0] > 0x32)
                throw new ArgumentOutOfRangeException("Frame has invalid frame type: " + BitConverter.ToString(rawData));
            // Rejects a first byte of 0 or 8–15, since a single frame must carry 1–7 data bytes.
            if (rawData[0] == 0 || (rawData[0] < 16 && rawData[0] > 7))
                throw new ArgumentOutOfRangeException("Invalid data size for a Single Frame.");
            Data = rawData;

            // Example: first byte 0x21 masks to 0x20 and shifts to 2.
            PCI = (rawData[0] & PCI_BYTE_MASK) >> PCI_BYTE_POS;
        }

        public bool IsFrameOfType(FrameTypes typeOfFrame)
            => PCI == (int)typeOfFrame;

        public override string ToString()
        {
            try
            {
                return BitConverter.ToString(Data);
            }
            catch
            {
                return "";
            }
        }
    }
}
