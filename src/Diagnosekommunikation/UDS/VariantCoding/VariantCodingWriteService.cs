/*
 * Writes a variant id to the device. ExecuteService builds a VariantCodingWriteRequest from the
 * given id and awaits the tester's reply to it. DecodeTransmission ignores the received bytes and
 * returns an empty VariantCodingWriteResponse each time.
 */
using System;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.VariantCoding
{
    public class VariantCodingWriteService
    {
        private AcuUdsTester _tester;

        public VariantCodingWriteService(AcuUdsTester tester)
        {
            _tester = tester;
        }
        public async Task<VariantCodingWriteResponse> ExecuteService(byte variantId)
        {
            UdsRequest writeRequest = new VariantCodingWriteRequest(variantId);
            UdsTransmission rxTransmission = await _tester.GetRxTransmissionFromRequest(writeRequest);
            return DecodeTransmission(rxTransmission);
        }
        private VariantCodingWriteResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new VariantCodingWriteResponse();
        }
    }
}
