// Stand-in for the PEAK PCAN-Basic .NET API: there is no PEAK driver or hardware here.
namespace Peak.Can.Basic
{
    public enum PcanChannel
    {
        None = 0,
        Usb01 = 0x51,
        Usb02 = 0x52,
    }
}
