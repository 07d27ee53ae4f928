/*
 * Sends the enable-Rx/disable-Tx request through the shared AcuUdsTester and wraps the result in a
 * response object. Exceptions from GetRxTransmissionFromRequest come back to the caller through
 * the task that ExecuteService returns.
 */
using System;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.CommunicationControl
{
    public class EnableRxAndDisableTxService
    {
        private AcuUdsTester _tester;

        public EnableRxAndDisableTxService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<EnableRxAndDisableTxResponse> ExecuteService(bool positiveResponseRequired)
        {
            // The positiveResponseRequired flag reaches only the request constructor; decoding
            // happens after the await completes.
            UdsTransmission transmissionFromRequest = await _tester.GetRxTransmissionFromRequest(new EnableRxAndDisableTxRequest(positiveResponseRequired));
            return DecodeTransmission(transmissionFromRequest);
        }

        private EnableRxAndDisableTxResponse DecodeTransmission(UdsTransmission transmission)
        {
            return new EnableRxAndDisableTxResponse();
        }
    }
}
