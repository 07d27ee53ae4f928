// Stand-in for the PEAK PCAN-Basic .NET API: there is no PEAK driver or hardware here.
namespace Peak.Can.Basic
{
    public enum PcanStatus
    {
        OK = 0,
        ReceiveQueueEmpty = 1,
        HardwareNotFound = 2,
        NotInitialized = 3,
        AlreadyInitialized = 4,
        IllegalParameter = 5,
    }
}
