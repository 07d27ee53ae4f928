/*
 * Builds a DiagnosticSessionControl request with subfunction 0x03 and an empty parameter array.
 */
namespace Diagnosekommunikation.UDS.Session
{
    public class ExtendedSessionRequest : UdsRequest
    {
        public ExtendedSessionRequest() {
            ServiceID = ServiceIdentifier.DiagnosticSessionControl;
            SubID = [0x03];
            Parameters = [];
        }
    }
}
