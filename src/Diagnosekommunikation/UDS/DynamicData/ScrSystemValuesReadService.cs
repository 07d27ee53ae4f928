/*
 * Reads the SCR system values from the control unit and decodes them into a
 * ScrSystemValuesReadResponse. ExecuteService sends a ScrSystemValuesReadRequest through the
 * AcuUdsTester given at construction, awaits the reply and passes it to DecodeTransmission.
 * DecodeTransmission reads five four-byte floats back to back from offset 3, then an optional
 * state byte at offset 23 that defaults to false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Provides the ScrSystemValuesRead service, which reads SCR system values from the Acu.
    /// </summary>
    public class ScrSystemValuesReadService : IReadService<ScrSystemValuesReadResponse>
    {
        /// <summary>
        /// Set once in the constructor and used for every request. It is not checked for null
        /// there, so a null tester fails only when ExecuteService runs.
        /// </summary>
        private readonly AcuUdsTester _tester;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrSystemValuesReadService"/> class using the specified UDS tester.
        /// </summary>
        /// <param name="tester">The Acu UDS tester instance. Cannot be null.</param>
        public ScrSystemValuesReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        /// <summary>
        ///     Sends the ScrSystemValuesRead request and returns the response
        /// </summary>
        /// <returns>ScrSystemValuesRead response</returns>
        public async Task<ScrSystemValuesReadResponse> ExecuteService()
        {
            // Each call sends a new request, and any exception from the tester reaches the caller.
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new ScrSystemValuesReadRequest());
            return DecodeTransmission(rxTransmission);
        }

        /// <summary>
        /// Converts the recived message into bytes and converts them into the corresponding values according to the response of the ScrSystemValuesRead service
        /// </summary>
        /// <param name="transmission">"positive response of the ScrSystemValuesRead service"</param>
        /// <returns>ScrSystemValuesReadResponse objekt </returns>
        private ScrSystemValuesReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Floats arrive most significant byte first and are reversed for BitConverter on a
            // little-endian host. Offsets step by four (3, 7, 11, 15, 19), so the mandatory part
            // needs at least 23 data bytes or ToSingle throws ArgumentException.
            float reducingAgentMassflow = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(3)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float ammoniaStorageLevel = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(7)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float scrThermalAgingFactor = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(11)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float dpfRegenerationTime = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(15)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float scrHydrocarbonLoad = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(19)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            bool testerTasterState;
            // A count above 23 means offset 23 exists. A reply of exactly 23 bytes carries no
            // state byte, and the state is reported as false.
            if (transmission.GetDataBytes().Count > 23)
            {
                // ToBoolean maps any nonzero byte to true, so 0x01 and 0xFF both show as ON in
                // ToString. Reverse on a single byte has no effect.
                testerTasterState = BitConverter.ToBoolean(transmission.GetDataBytes()
                                                                        .Skip(23)
                                                                        .Take(1)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            }
            else
            {
                // false here is a default and cannot be told apart from a received zero byte.
                testerTasterState = false;
            }
            
            // Arguments go in the constructor's parameter order. The first five are all floats, so
            // a swap among them would still compile.
            return new ScrSystemValuesReadResponse(reducingAgentMassflow,
                                                    ammoniaStorageLevel,
                                                    scrThermalAgingFactor,
                                                    dpfRegenerationTime,
                                                    scrHydrocarbonLoad,
                                                    testerTasterState);
        }
    }
}
