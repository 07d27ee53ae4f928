/*
 * Sends a ReadDataByIdentifier request for one fixed data identifier and turns the reply into a
 * typed result. The identifier goes big-endian into SubID, the tester returns the received
 * transmission, and the caller's decoder gets its data bytes, so the decoder alone decides which
 * offsets hold the value.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS
{
    public class ReadDataByIdentifierService<TResponse>
    {
        private readonly AcuUdsTester _tester;
        private readonly ushort _did;
        private readonly Func<byte[], TResponse> _decoder;

        public ReadDataByIdentifierService(AcuUdsTester tester, ushort did, Func<byte[], TResponse> decoder)
        {
            _tester = tester;
            _did = did;
            _decoder = decoder;
        }

        public async Task<TResponse> ExecuteAsync()
        {
            // Example: 0xF190 yields {0x90, 0xF1} on a little-endian host and is reversed to
            // {0xF1, 0x90}.
            byte[] didBytes = BitConverter.GetBytes(_did);
            // BitConverter gives little-endian bytes on x86; UDS payloads are big-endian.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(didBytes);

            var req = new UdsRequest
            {
                ServiceID = ServiceIdentifier.ReadDataByIdentifier,
                SubID = didBytes
            };

            var trx = await _tester.GetRxTransmissionFromRequest(req);

            return _decoder(trx.GetDataBytes().ToArray());
        }
    }
}
