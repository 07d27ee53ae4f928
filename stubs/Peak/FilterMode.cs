// Stand-in for the PEAK PCAN-Basic .NET API: there is no PEAK driver or hardware here.
namespace Peak.Can.Basic
{
    public enum FilterMode
    {
        Standard = 0,
        Extended = 1,
    }
}
