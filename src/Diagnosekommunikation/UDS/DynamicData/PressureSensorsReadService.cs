/*
 * Reads the pressure sensor record from the control unit and decodes it into a
 * PressureSensorsReadResponse holding sixteen float readings. ExecuteService sends a
 * PressureSensorsReadRequest through the AcuUdsTester given at construction, awaits the reply and
 * passes it to DecodeTransmission. Decoding first takes fourteen mandatory four-byte floats back
 * to back, from offset 3 through offset 58. It then reads two trailing floats only when the reply
 * is long enough and sets them to 0 otherwise.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Provides the PressureSensorsRead service, which reads pressure sensor values from the Acu.
    /// </summary>
    public class PressureSensorsReadService : IReadService<PressureSensorsReadResponse>
    {
        /// <summary>
        /// Set once in the constructor and shared by every ExecuteService call. It is not checked
        /// for null, so a null tester fails only when a request is sent.
        /// </summary>
        private readonly AcuUdsTester _tester;

        /// <summary>
        /// Initializes a new instance of the <see cref="PressureSensorsReadService"/> class using the specified UDS tester.
        /// </summary>
        /// <param name="tester">The Acu UDS tester instance. </param>
        public PressureSensorsReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        /// <summary>
        /// Sends the PressureSensorsRead request and returns the response
        /// </summary>
        /// <returns>PressureSensorsRead response</returns>
        public async Task<PressureSensorsReadResponse> ExecuteService()
        {
            // A fresh request is built on every call. Exceptions raised by the tester reach the
            // caller without being decoded or wrapped.
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new PressureSensorsReadRequest());
            // Decoding expects the positive-response layout. A reply that is too short shows up as
            // an exception from BitConverter, not as an error value.
            return DecodeTransmission(rxTransmission);
        }

        /// <summary>
        /// Converts the recived message into bytes and converts them into the corresponding values according to the response of the PressureSensorsRead service
        /// </summary>
        /// <param name="transmission">"positive response of the PressureSensorsRead service"</param>
        /// <returns>PressureSensorsReadResponse objekt </returns>
        private PressureSensorsReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Every field is a four-byte float stored most significant byte first. Reversing the
            // slice lets BitConverter.ToSingle read it on a little-endian host. Offset 3 is the
            // first value byte, so the first three data bytes are skipped and never checked.
            float mtrUnitUsPressure = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(3)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            // Offsets advance by four per float, so field n, counting from 0, begins at 3 + 4n
            // (the dosing unit field is n = 13 at 55). Inserting or widening a field moves every
            // later offset.
            float mtrUnitDsPressure = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(7)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float dpfUsPressureIa = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(11)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float dpfDsPressureIa = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(15)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            // The raw DPF readings at offsets 19 and 23 and the processed ones at 27 and 31 are
            // independent fields. The decoder does not derive one from the other.
            float dpfUsPressureRaw = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(19)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float dpfDsPressureRaw = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(23)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float dpfPressureUs = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(27)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float dpfPressureDs = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(31)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            // The bank 1 difference is read from the reply as its own value at offset 35. It is
            // not computed from the upstream and downstream readings above.
            float pressureDiffDpfB1 = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(35)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float airPressureRaw = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(39)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float airPressure = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(43)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float ambientAirPressureRaw = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(47)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float ambientAirPressureIa = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(51)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            // The last mandatory float, at offsets 55 to 58. A reply needs at least 59 data bytes
            // or ToSingle throws ArgumentException on a short slice.
            float dosingUnitPressure = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(55)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            float scrDsPressure;
            // This reading is optional. A count above 59 means offset 59 exists, while a reply of
            // exactly 59 bytes ends after the dosing unit field and leaves this value at 0.
            if(transmission.GetDataBytes().Count > 59)
            {
                scrDsPressure = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(59)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            }
            else
            {
                // 0 is a default, not a measurement, and looks the same as a transmitted 0.0f.
                scrDsPressure = 0;
            }
            
            float scrSensorDsPressure;
            // Checked separately from the field before it. A reply of exactly 63 bytes fills
            // scrDsPressure but leaves this reading at 0, and a 67-byte reply fills both.
            if (transmission.GetDataBytes().Count > 63)
            {
                scrSensorDsPressure = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                        .Skip(63)
                                                                        .Take(4)
                                                                        .Reverse()
                                                                        .ToArray(), 0);
            }
            else
            {
                scrSensorDsPressure = 0;
            }

            // Arguments are passed by position and the constructor takes only floats, so the
            // compiler cannot catch two swapped values. The order must match its parameter list,
            // which the properties and ToString follow.
            return new PressureSensorsReadResponse( mtrUnitUsPressure, 
                                                    mtrUnitDsPressure, 
                                                    dpfUsPressureIa, 
                                                    dpfDsPressureIa, 
                                                    dpfUsPressureRaw, 
                                                    dpfDsPressureRaw, 
                                                    dpfPressureUs, 
                                                    dpfPressureDs,
                                                    pressureDiffDpfB1,
                                                    airPressureRaw,
                                                    airPressure,
                                                    ambientAirPressureRaw,
                                                    ambientAirPressureIa,
                                                    dosingUnitPressure,
                                                    scrDsPressure,
                                                    scrSensorDsPressure);
        }
    }
}
