

namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class RequestDownloadResponse : UdsResponse
    {
        public RequestDownloadResponse() { }


        public override string ToString()
        {
            return string.Format("RequestDownload positive response\n");
        }
    }
}
