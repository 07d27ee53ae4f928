// Stand-in for the PEAK PCAN-Basic .NET API: there is no PEAK driver or hardware here.
namespace Peak.Can.Basic
{
    public enum Bitrate
    {
        Pcan250 = 250000,
        Pcan500 = 500000,
    }
}
