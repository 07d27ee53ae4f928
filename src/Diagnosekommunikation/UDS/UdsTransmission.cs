/*
 * Reassembles one diagnostic message from transport frames. A single, first or flow-control frame
 * sets the expected byte count, consecutive frames append up to seven bytes each, and the
 * transmission is complete once the collected bytes equal that count. Frames are accepted only in
 * a valid order, and a rejected frame changes no state. One lock guards the frame list, the byte
 * list and the expected length: public methods take it, and private helpers assume it is held.
 * Getters return copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Diagnosekommunikation.UDS
{
    public class UdsTransmission
    {
        /// <summary>
        /// The value -1 means no length-setting frame has arrived yet. It keeps the missing count
        /// negative, so an empty transmission is never complete.
        /// </summary>
        private int DataByteAmountInCompleteTransmission = -1;
        private List<Frame> FrameList = new();
        private List<byte> DataByteList = new();
        // Guards all reads/writes of the frame/byte collections and the
        // expected transmission length.
        private readonly object _stateLock = new();
        private const int DATA_BYTES_IN_A_FLOWCONTROL = 2;

        public UdsTransmission() { }

        /// <summary>
        /// Locks only the source and copies both lists, so frames added later to either object do
        /// not affect the other.
        /// </summary>
        public UdsTransmission(UdsTransmission transmissionToCopy)
        {
            lock (transmissionToCopy._stateLock)
            {
                DataByteAmountInCompleteTransmission = transmissionToCopy.DataByteAmountInCompleteTransmission;
                FrameList = new List<Frame>(transmissionToCopy.FrameList);
                DataByteList = new List<byte>(transmissionToCopy.DataByteList);
            }
        }

        public bool AddFrame(Frame frameToAdd)
        {
            lock (_stateLock)
            {
                return AddFrameCore(frameToAdd);
            }
        }

        private bool AddFrameCore(Frame frameToAdd)
        {
            bool addSuccess = false;
            // A completed transmission rejects every further frame, including a new single or
            // first frame.
            if (TransmissionIsCompleted()) return false;
            if (NewFrameViolatesSequenceOrder(frameToAdd)) 
            {
                return false;
            }
            else if (frameToAdd.IsFrameOfType(FrameTypes.SingleFrame))
            {
                // The first data byte is the payload length, and Take drops any bytes after it:
                // with Data[0] = 3, only Data[1] to Data[3] are kept.
                DataByteAmountInCompleteTransmission = frameToAdd.Data[0];
                DataByteList.AddRange(frameToAdd.Data.Skip(1).Take(DataByteAmountInCompleteTransmission));
                addSuccess = true;
            }
            else if (frameToAdd.IsFrameOfType(FrameTypes.FirstFrame))
            {
                // The length is 12 bits, the low nibble of Data[0] times 256 plus Data[1]. For
                // example, 0x10 0x14 gives 20.
                DataByteAmountInCompleteTransmission = frameToAdd.Data[1] + ((frameToAdd.Data[0] & 0x0F) * 256);
                DataByteList.AddRange(frameToAdd.Data.Skip(2));
                addSuccess = true;
            }
            else if (frameToAdd.IsFrameOfType(FrameTypes.ConsecutiveFrame))
            {
                // Capping by the missing count drops the padding of the last frame: with 3 bytes
                // missing, only Data[1] to Data[3] are taken.
                DataByteList.AddRange(frameToAdd.Data.Skip(1).Take(Math.Min(7, DataBytesMissingForTransmissionCompletion())));
                addSuccess = true;
            }
            else if (frameToAdd.IsFrameOfType(FrameTypes.FlowControl))
            {
                // A flow control counts as a two-byte transmission taken from Data[1] and Data[2],
                // so it completes as soon as it is added.
                DataByteAmountInCompleteTransmission = DATA_BYTES_IN_A_FLOWCONTROL;
                DataByteList.AddRange(frameToAdd.Data.Skip(1).Take(DATA_BYTES_IN_A_FLOWCONTROL));
                addSuccess = true;
            }
            if (addSuccess) FrameList.Add(frameToAdd);
            return addSuccess;
        }

        /// <summary>
        /// All frames are added under one lock, and adding stops at the first rejected frame.
        /// Frames added before that one stay, and the method returns false.
        /// </summary>
        public bool AddFrames(List<Frame> framesToAdd)
        {
            lock (_stateLock)
            {
                bool success = true;
                foreach (Frame frameToAdd in framesToAdd)
                {
                    if (!AddFrameCore(frameToAdd)) { success = false; break; }
                }
                return success;
            }
        }

        private bool NewFrameViolatesSequenceOrder(Frame frameToCheck)
        {
            // Single, first and flow-control frames may only start a transmission, so each is
            // rejected once any frame is stored.
            if (frameToCheck.IsFrameOfType(FrameTypes.SingleFrame) && FrameList.Count != 0) return true;
            if (frameToCheck.IsFrameOfType(FrameTypes.FirstFrame) && FrameList.Count != 0) return true;
            if (frameToCheck.IsFrameOfType(FrameTypes.FlowControl) && FrameList.Count != 0) return true;
            if (frameToCheck.IsFrameOfType(FrameTypes.ConsecutiveFrame) && ConsecutiveFrameViolatesSequenceOrder(frameToCheck)) return true;
            return false;
        }

        private bool ConsecutiveFrameViolatesSequenceOrder(Frame consecutiveFrameToCheck)
        {
            // A consecutive frame needs a first frame at the head of the list. The first
            // consecutive frame is not sequence-checked, and each later one must be one past the
            // last stored sequence byte.
            if (FrameList.Count == 0) return true;
            if (!FrameList.First().IsFrameOfType(FrameTypes.FirstFrame)) return true;
            if (FrameList.Count != 1 && GetPrecedingSequenceNumberFromCurrentSequenceNumber(consecutiveFrameToCheck.Data[0]) != FrameList.Last().Data[0]) return true;
            return false;
        }

        private byte GetPrecedingSequenceNumberFromCurrentSequenceNumber(byte currentNumber)
        {
            // The predecessor of 0x20 is 0x2F, and otherwise the value minus one, so 0x20 is
            // accepted after 0x2F and 0x23 after 0x22.
            return currentNumber == 0x20 ? (byte)0x2F : (byte)(currentNumber - 1);
        }

        private int DataBytesMissingForTransmissionCompletion()
        {
            return DataByteAmountInCompleteTransmission - DataByteList.Count;
        }

        public bool TransmissionIsCompleted()
        {
            lock (_stateLock)
            {
                return DataBytesMissingForTransmissionCompletion() == 0;
            }
        }

        public List<byte> GetDataBytes()
        {
            lock (_stateLock)
            {
                return new List<byte>(DataByteList);
            }
        }

        public override string ToString()
        {
            lock (_stateLock)
            {
                return BuildString();
            }
        }

        private string BuildString()
        {
            string transmissionString = "";
            if (DataBytesMissingForTransmissionCompletion() == 0) transmissionString += "Completed UDS transmission:\n";
            else transmissionString += "Incomplete UDS transmission:\n";
            // Bytes print as two-digit hex, eight per line, so ten bytes give one full line and a
            // line of two.
            for (int i = 0; i < DataByteList.Count; i++)
            {
                transmissionString += $"{DataByteList[i]:X2}" + " ";
                if ((i + 1) % 8 == 0) transmissionString += "\n";
            }
            return transmissionString;
        }

        public List<Frame> GetFrames()
        {
            lock (_stateLock)
            {
                return new List<Frame>(FrameList);
            }
        }
    }
}
