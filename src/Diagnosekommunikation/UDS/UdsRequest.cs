/*
 * Request data the encoder serializes: service, SubID bytes (empty by default) and nullable
 * Parameters.
 */
namespace Diagnosekommunikation.UDS
{
    public class UdsRequest {
        public ServiceIdentifier ServiceID { get; init; }
        public byte[] SubID { get; init; } = [];
        public byte[]? Parameters { get; init; }
    }
}
