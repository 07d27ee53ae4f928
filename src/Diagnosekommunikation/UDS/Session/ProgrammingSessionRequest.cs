/*
 * Builds a DiagnosticSessionControl request with subfunction 0x02; Parameters stays null.
 */
namespace Diagnosekommunikation.UDS.Session
{
    public class ProgrammingSessionRequest : UdsRequest
    {
        public ProgrammingSessionRequest()
        {
            ServiceID = ServiceIdentifier.DiagnosticSessionControl;
            SubID = [0x02];
        }
    }
}
