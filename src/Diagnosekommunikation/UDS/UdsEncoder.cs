/*
 * Turns a UdsRequest into the frames of a transmission. A message is the service byte, SubID and
 * Parameters. When it fits in 7 bytes it goes in one zero-padded frame. Otherwise it is split into
 * a first frame that carries a 12-bit length, followed by consecutive frames that carry up to
 * seven parameter bytes each.
 */
using System;
using System.Linq;

namespace Diagnosekommunikation.UDS
{
    public class UdsEncoder
    {
        /// <summary>
        /// Largest message that fits one frame beside its length byte.
        /// </summary>
        private const int SINGLE_FRAME_BYTE_THRESHOLD = 7;
        /// <summary>
        /// Largest length the 12-bit length field of a first frame can hold.
        /// </summary>
        private const int MULTI_FRAME_BYTE_THRESHOLD = 4095;

        public UdsEncoder() { }

        public UdsTransmission Encode(UdsRequest requestToEncode)
        {
            // One byte for the service ID plus the SubID bytes; null Parameters add nothing.
            int messageLength = 1 + requestToEncode.SubID.Length;

            if (requestToEncode.Parameters != null) messageLength += requestToEncode.Parameters.Length;
            if (messageLength <= SINGLE_FRAME_BYTE_THRESHOLD) return CreateSingleFrameTransmission(requestToEncode);
            else return CreateMultiFrameTransmission(requestToEncode);
        }

        private UdsTransmission CreateSingleFrameTransmission(UdsRequest requestToEncode)
        {
            UdsTransmission transmission = new UdsTransmission();
            byte[] framePayload = Array.Empty<byte>();
            framePayload = framePayload.Append((byte)requestToEncode.ServiceID).ToArray();
            if (!(requestToEncode.SubID.Length == 0)) framePayload = framePayload.Concat(requestToEncode.SubID).ToArray();
            if (requestToEncode.Parameters != null) framePayload = framePayload.Concat(requestToEncode.Parameters).ToArray();
            // The length byte counts the message bytes only: service 0x10 with SubID 0x03 gives
            // {0x02, 0x10, 0x03} and is then padded with zeros to eight bytes.
            framePayload = framePayload.Prepend((byte)framePayload.Length).ToArray();
            while (framePayload.Length < 8) framePayload = framePayload.Append((byte)0).ToArray();
            transmission.AddFrame(new Frame(framePayload));
            return transmission;
        }

        private UdsTransmission CreateMultiFrameTransmission(UdsRequest requestToEncode)
        {
            UdsTransmission transmission = new UdsTransmission();

            // Recomputed here because Encode does not pass its length on.
            int messageLength = 1 + requestToEncode.SubID.Length;
            if (requestToEncode.Parameters != null) messageLength += requestToEncode.Parameters.Length;

            if (messageLength > MULTI_FRAME_BYTE_THRESHOLD)
                throw new ArgumentOutOfRangeException("MessageLength", $"Can not transmit UDS requests with more than {MULTI_FRAME_BYTE_THRESHOLD} bytes.");

            byte[] framePayload = Array.Empty<byte>();
            // The high nibble of the length goes into the low nibble of 0x10: length 0x123 gives
            // 0x11, and 0x23 follows in the next byte.
            framePayload = framePayload.Append((byte)(((messageLength & 0xF00) >> 8) + 0x10)).ToArray();
            framePayload = framePayload.Append((byte)(messageLength & 0xFF)).ToArray();
            framePayload = framePayload.Append((byte)requestToEncode.ServiceID).ToArray();
            if (requestToEncode.SubID.Length != 0) framePayload = framePayload.Concat(requestToEncode.SubID).ToArray();
            // Counts the parameter bytes that still fit the 8-byte first frame. With SID, two
            // SubID bytes and 17 parameters (length 20), the header is 5 bytes, so 3 parameters go
            // here.
            int bytesSent = 8 - framePayload.Length;
            framePayload = framePayload.Concat(requestToEncode.Parameters.Take(bytesSent)).ToArray();
            transmission.AddFrame(new Frame(framePayload));

            // Consecutive frames start at 0x21; in the example above the remaining 14 parameters
            // fill frames 0x21 and 0x22 with 7 each.
            byte expectedSequenceNumber = 0x21;
            while (bytesSent < requestToEncode.Parameters.Length)
            {
                byte[] consecutiveFrame = new byte[1];
                consecutiveFrame[0] = expectedSequenceNumber;
                consecutiveFrame = consecutiveFrame.Concat(requestToEncode.Parameters.Skip(bytesSent).Take(Math.Min(7, (requestToEncode.Parameters.Length - bytesSent)))).ToArray();
                // The minus one leaves out the sequence byte, so only parameter bytes are counted.
                bytesSent += consecutiveFrame.Length - 1;
                while (consecutiveFrame.Length < 8) consecutiveFrame = consecutiveFrame.Append((byte)0).ToArray();
                transmission.AddFrame(new Frame(consecutiveFrame));

                expectedSequenceNumber++;
                // After 0x2F the counter wraps to 0x20, so the low nibble cycles 1..F, 0, 1....
                if (expectedSequenceNumber >= 0x30) expectedSequenceNumber = 0x20;
            }
            return transmission;
        }
    }
}
