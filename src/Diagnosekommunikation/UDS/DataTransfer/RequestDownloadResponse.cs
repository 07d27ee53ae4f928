

/*
 * Positive response for RequestDownload. It carries no data and only supplies a fixed text for
 * display.
 */
namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class RequestDownloadResponse : UdsResponse
    {
        public RequestDownloadResponse() { }


        public override string ToString()
        {
            return "RequestDownload positive response\n";
        }
    }
}
