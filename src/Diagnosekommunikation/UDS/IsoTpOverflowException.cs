using System.IO;

namespace Diagnosekommunikation.UDS;

/// <summary>
/// ECU refused ISO-TP segmentation (flow status Overflow = too many frames for its buffer).
/// Not a bus timeout.
/// </summary>
public class IsoTpOverflowException(int frameCount)
    : IOException(
        $"The ECU reported that it cannot receive a message of this size " +
        $"(ISO-TP overflow, {frameCount} frames).")
{
}
