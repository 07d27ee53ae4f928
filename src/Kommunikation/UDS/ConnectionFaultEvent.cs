namespace Diagnosekommunikation.UDS
{
    public enum ConnectionFaultKind
    {
        HardwareDisconnected,
        EcuNotResponding,
        NegativeResponse,
    }
}
