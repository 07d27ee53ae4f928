/*
 * Names the four ISO-TP frame kinds, numbered 0 to 3 by declaration order.
 */
namespace Diagnosekommunikation.UDS
{
    public enum FrameTypes
    {
        SingleFrame,
        FirstFrame,
        ConsecutiveFrame,
        FlowControl,
    }
}
