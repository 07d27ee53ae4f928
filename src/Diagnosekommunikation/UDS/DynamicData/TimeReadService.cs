/*
 * Reads the time data record and decodes two big-endian floats at payload offsets 3 and 7 into a
 * TimeReadResponse. ExecuteService sends the request through the shared tester and passes the
 * received transmission to DecodeTransmission.
 */
using System;
using System.Linq;

namespace Diagnosekommunikation.UDS.DynamicData
{
    public class TimeReadService : IReadService<TimeReadResponse>
    {
        private AcuUdsTester _tester;

        public TimeReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<TimeReadResponse> ExecuteService()
        {
            var udsTransmission = await _tester.GetRxTransmissionFromRequest(new TimeReadRequest());
            return DecodeTransmission(udsTransmission);
        }

        private TimeReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // The payload's first three bytes (SID and identifier) are skipped. Each four-byte
            // group is reversed so that a big-endian float reads correctly on a little-endian
            // host; for example, 41 20 00 00 gives 10.0.
            float runtimeCan = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray());
            float runtimeSystem = BitConverter.ToSingle(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray());

            return new TimeReadResponse(runtimeCan, runtimeSystem);
        }
    }
}
