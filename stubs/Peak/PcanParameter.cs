// Stand-in for the PEAK PCAN-Basic .NET API: there is no PEAK driver or hardware here.
namespace Peak.Can.Basic
{
    public enum PcanParameter
    {
        ReceiveEvent = 1,
        ApiVersion = 2,
    }
}
