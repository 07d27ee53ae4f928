/*
 * Reads the NOx sensor record from the control unit and turns its raw bytes into a
 * NoxSensorsReadResponse. ExecuteService sends a NoxSensorsReadRequest through the AcuUdsTester
 * given at construction, awaits the reply and hands it to DecodeTransmission. DecodeTransmission
 * slices fixed offsets of the data bytes into floats, unsigned counters, offset temperatures and
 * single status bytes. The fields sit back to back from offset 3 up to offset 43, and only the
 * byte at offset 43 is optional.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Provides services and utilities for reading data from dynamic data streams. 
    /// </summary>
    public class NoxSensorsReadService : IReadService<NoxSensorsReadResponse>
    {
        /// <summary>
        /// Set once in the constructor and used for every request. The constructor does not check
        /// it, so a null tester only fails once ExecuteService runs.
        /// </summary>
        private readonly AcuUdsTester _tester;

        /// <summary>
        /// Initializes a new instance of the <see cref="NoxSensorsReadService"/> class using the specified UDS tester.
        /// </summary>
        /// <param name="tester">The Acu UDS tester instance. Cannot be null.</param>
        public NoxSensorsReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        /// <summary>
        /// Sends the NoxSensorsRead request and returns the response
        /// </summary>
        /// <returns>NoxSensorsRead response</returns>
        public async Task<NoxSensorsReadResponse> ExecuteService()
        {
            // Each call builds a new request object. Any exception from the tester reaches the
            // caller, and nothing is decoded.
            var rxTransmission = await _tester.GetRxTransmissionFromRequest(new NoxSensorsReadRequest());
            return DecodeTransmission(rxTransmission);
        }

        /// <summary>
        /// Converts the recived message into bytes and converts them into the corresponding values according to the response of the NoxSensorsRead service
        /// </summary>
        /// <param name="transmission">"positive response of the NoxSensorsRead service"</param>
        /// <returns>NoxSensorsReadResponse objekt </returns>
        private NoxSensorsReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Multi-byte fields arrive most significant byte first, so each slice is reversed
            // before BitConverter reads it; this gives the right value on a little-endian host.
            // Decoding starts at offset 3, so the first three data bytes are not read as values.
            // ToSingle throws ArgumentException when fewer than four bytes remain.
            float reductantConversionRateUs = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                    .Skip(3)
                                                                    .Take(4)
                                                                    .Reverse()
                                                                    .ToArray(), 0);
            // Offsets chain: each field starts where the previous one ended (3+4 gives 7, 7+4
            // gives 11, 11+2 gives 13). Changing one field's width shifts every later offset.
            UInt32 mileageReductantConversionRate = BitConverter.ToUInt32(transmission.GetDataBytes()
                                                                    .Skip(7)
                                                                    .Take(4)
                                                                    .Reverse()
                                                                    .ToArray(), 0);
            // The two raw bytes are read as an unsigned value and lowered by 12 before being
            // narrowed to Int16. Bytes 00 64 give 100, stored as 88, and a raw 5 gives -7. Raw
            // values above 32779 wrap to negative numbers in the default unchecked context.
            Int16 temperatureScrSurface = (Int16)(BitConverter.ToUInt16(transmission.GetDataBytes()
                                                                    .Skip(11)
                                                                    .Take(2)
                                                                    .Reverse()
                                                                    .ToArray(), 0) - 12);
            UInt32 mileageScrTemperatureSurfaceUs = BitConverter.ToUInt32(transmission.GetDataBytes()
                                                                    .Skip(13)
                                                                    .Take(4)
                                                                    .Reverse()
                                                                    .ToArray(), 0);
            // A one-byte field, so Reverse on a single element changes nothing. First throws
            // InvalidOperationException if the data ends before offset 17.
            byte scrTemperatureSurfaceUsState = transmission.GetDataBytes()
                                                                    .Skip(17)
                                                                    .Take(1)
                                                                    .Reverse()
                                                                    .ToArray().First();
            UInt32 mileageScrTemperatureSurfaceStateUs = BitConverter.ToUInt32(transmission.GetDataBytes()
                                                                    .Skip(18)
                                                                    .Take(4)
                                                                    .Reverse()
                                                                    .ToArray(), 0);
            // Read directly without Take and Reverse, which gives the same result as the one-byte
            // form above.
            byte lastDTC = transmission.GetDataBytes().Skip(22).First();
            float reductantConversionRateDs = BitConverter.ToSingle(transmission.GetDataBytes()
                                                                    .Skip(23)
                                                                    .Take(4)
                                                                    .Reverse()
                                                                    .ToArray(), 0);
            UInt32 mileageReductantConversionRateDs = BitConverter.ToUInt32(transmission.GetDataBytes()
                                                                    .Skip(27)
                                                                    .Take(4)
                                                                    .Reverse()
                                                                    .ToArray(), 0);
            // The same minus-12 conversion as the first temperature, applied to the two bytes at
            // offsets 31 and 32.
            Int16 temperatureScrSurfaceDs = (Int16)(BitConverter.ToUInt16(transmission.GetDataBytes()
                                                                    .Skip(31)
                                                                    .Take(2)
                                                                    .Reverse()
                                                                    .ToArray(), 0) - 12);
            UInt32 mileageScrTemperatureSurfaceDs = BitConverter.ToUInt32(transmission.GetDataBytes()
                                                                    .Skip(33)
                                                                    .Take(4)
                                                                    .Reverse()
                                                                    .ToArray(), 0);
            byte scrTemperatureSurfaceDsState = transmission.GetDataBytes().Skip(37).First();
            UInt32 mileageScrTemperatureSurfaceStateDs = BitConverter.ToUInt32(transmission.GetDataBytes()
                                                                    .Skip(38)
                                                                    .Take(4)
                                                                    .Reverse()
                                                                    .ToArray(), 0);
            // Offset 42 is the last mandatory field, so a reply must hold at least 43 data bytes
            // or First throws InvalidOperationException.
            byte activeDTC = transmission.GetDataBytes().Skip(42).First();
            byte previousDTC;
            // A count above 43 means index 43 exists. A reply of exactly 43 bytes still decodes
            // and reports previousDTC as 0, which cannot be told apart from a received zero byte.
            if(transmission.GetDataBytes().Count > 43)
            {
                previousDTC = transmission.GetDataBytes().Skip(43).First();
            }
            else
            {
                previousDTC = 0;
            }


            // Arguments are passed by position, so their order must match the response
            // constructor's parameter order.
            return new NoxSensorsReadResponse(reductantConversionRateUs,
                                              mileageReductantConversionRate,
                                              temperatureScrSurface,
                                              mileageScrTemperatureSurfaceUs,
                                              scrTemperatureSurfaceUsState,
                                              mileageScrTemperatureSurfaceStateUs,
                                              lastDTC,
                                              reductantConversionRateDs,
                                              mileageReductantConversionRateDs,
                                              temperatureScrSurfaceDs,
                                              mileageScrTemperatureSurfaceDs,
                                              scrTemperatureSurfaceDsState,
                                              mileageScrTemperatureSurfaceStateDs,
                                              activeDTC,
                                              previousDTC);
        }
    }
}
