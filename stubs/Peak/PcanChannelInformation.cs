// Stand-in for the PEAK PCAN-Basic .NET API: there is no PEAK driver or hardware here.
namespace Peak.Can.Basic
{
    /// <summary>
    /// An attached PCAN channel, as <see cref="Api.GetAttachedChannels"/> lists it.
    /// </summary>
    public record PcanChannelInformation(PcanChannel ChannelHandle, string DeviceName);
}
