/*
 * Reads the device's variant coding. ExecuteService sends a VariantCodingReadRequest through the
 * tester and awaits the reply. DecodeTransmission takes one data byte as the variant id and
 * resolves its name through VariantCodingDescriptions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.VariantCoding
{
    public class VariantCodingReadService
    {
        private AcuUdsTester _tester;

        public VariantCodingReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }
        public async Task<VariantCodingReadResponse> ExecuteService()
        {
            UdsRequest readRequest = new VariantCodingReadRequest();
            UdsTransmission rxTransmission = await _tester.GetRxTransmissionFromRequest(readRequest);
            return DecodeTransmission(rxTransmission);
        }
        private VariantCodingReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Data byte 6 is the variant id; First throws if the data has seven bytes or fewer.
            byte varId = transmission.GetDataBytes().Skip(6).First();
            string varString = VariantCodingDescriptions.Describe(varId);
            return new VariantCodingReadResponse(varId, varString);
        }
    }
}
