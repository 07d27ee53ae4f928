/*
 * Builds the ClearDiagnosticInformation request used to erase the fault memory, with three 0xFF
 * SubID bytes.
 */
namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryEraseAllRequest : UdsRequest
    {
        public FaultMemoryEraseAllRequest() : base()
        {
            ServiceID = ServiceIdentifier.ClearDiagnosticInformation;
            SubID = new byte[] {0xFF, 0xFF, 0xFF};
        }
    }
}
