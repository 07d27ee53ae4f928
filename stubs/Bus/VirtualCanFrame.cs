// Stand-in: one frame on the virtual CAN bus that replaces the real bus, the adapters and the ACU here.
namespace Diagnosekommunikation.Stubs
{
    /// <summary>
    /// One CAN frame on the <see cref="VirtualCanBus"/>.
    /// </summary>
    public record VirtualCanFrame(int Id, byte[] Data, bool Extended);
}
