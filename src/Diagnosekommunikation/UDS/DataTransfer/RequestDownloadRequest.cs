
/*
 * Builds a RequestDownload request from a start address and a data size. Both are packed into
 * eight parameter bytes that follow the fixed sub-ID bytes 0x00 and 0x44.
 */
namespace Diagnosekommunikation.UDS.DataTransfer
{
    public class RequestDownloadRequest : UdsRequest
    {
        public RequestDownloadRequest(uint startAddressInHex, uint dataSizeInByte)
        {
            ServiceID = ServiceIdentifier.RequestDownload;
            SubID = [0x00, 0x44];

            // BitConverter returns the host byte order, so taking indices 3 down to 0 puts the
            // most-significant byte first on a little-endian host. For example, address 0x00012345
            // becomes 00 01 23 45, and the size follows in the same form.
            var startAddressInHexByte = BitConverter.GetBytes(startAddressInHex);
            var dataSizeInByteByte = BitConverter.GetBytes(dataSizeInByte);

            Parameters = [startAddressInHexByte[3], startAddressInHexByte[2],
                          startAddressInHexByte[1], startAddressInHexByte[0],
                          dataSizeInByteByte[3], dataSizeInByteByte[2],
                          dataSizeInByteByte[1], dataSizeInByteByte[0]];

        }
    }
}
