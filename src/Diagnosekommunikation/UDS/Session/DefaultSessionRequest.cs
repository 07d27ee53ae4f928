/*
 * Builds a DiagnosticSessionControl request with subfunction 0x01 and an empty parameter array.
 */
namespace Diagnosekommunikation.UDS.Session
{
    public class DefaultSessionRequest : UdsRequest
    {
        public DefaultSessionRequest() 
        {
            ServiceID = ServiceIdentifier.DiagnosticSessionControl;
            SubID = [0x01];
            Parameters = [];
        }
    }
}
