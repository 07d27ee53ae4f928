/*
 * Requests the actuator-current data identifier from the control unit and turns the raw reply into
 * an ActuatorCurrentsReadResponse. ExecuteService sends a new ActuatorCurrentsReadRequest through
 * the AcuUdsTester, awaits the received transmission and hands it to DecodeTransmission.
 * DecodeTransmission reads contiguous fixed-offset big-endian fields from the data bytes. The
 * tester given to the constructor is the only state, and each call builds a fresh request and
 * response.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class ActuatorCurrentsReadService : IReadService<ActuatorCurrentsReadResponse>
    {
        /// <summary>
        /// This is the only state. The constructor stores it without a null check, so a null tester
        /// fails at the first ExecuteService call.
        /// </summary>
        private AcuUdsTester _tester;

        public ActuatorCurrentsReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<ActuatorCurrentsReadResponse> ExecuteService()
        {
            // Each call sends a new request object, and decoding starts only after the awaited
            // reply has arrived.
            UdsTransmission transmission = await _tester.GetRxTransmissionFromRequest(new ActuatorCurrentsReadRequest());
            return DecodeTransmission(transmission);
        }

        private ActuatorCurrentsReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // Fields start at data offset 3, after the positive response byte and the two echoed
            // identifier bytes of a UDS ReadDataByIdentifier reply. Each UInt16 takes two bytes
            // and reverses them before BitConverter, which reads in host order, so on a
            // little-endian host the bytes are read as big-endian: 0x01 0x2C becomes 0x012C = 300.
            UInt16 meteringUnitDosingValveCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(3)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            // Offsets step by two (5, 7, 9 … 31), so the fields are contiguous. Their order must
            // match the response constructor's parameter order.
            UInt16 meteringUnitVentilationValveCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(5)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 meteringUnitSafetyValveCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(7)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 dosingUnitDosingValveCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(9)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 dosingUnitDeliveryPumpCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(11)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 dosingUnitDefrostHeater1Current = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(13)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 dosingUnitDefrostHeater2Current = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(15)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 dosingUnitFrostProtectionValveCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(17)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 ureaLineHeating1Current = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(19)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 ureaLineHeating2Current = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(21)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 coolantControlValveHeatingCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(23)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 fuelPumpCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(25)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 fuelSafetyValveCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(27)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            UInt16 coolantControlValveCoolingCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(29)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            // This last UInt16 occupies bytes 31 and 32, so a reply needs at least 33 data bytes.
            // With fewer, Take returns fewer than two bytes and BitConverter throws.
            UInt16 coolantPumpCurrent = BitConverter.ToUInt16(
                transmission.GetDataBytes()
                    .Skip(31)
                    .Take(2)
                    .Reverse()
                    .ToArray(),
                0
            );
            
            // Starts at 0, so a reply that stops after the coolant pump reading still decodes with
            // a zero float.
            float peripheralPowerOutCurrent = 0;
            // The four-byte float at bytes 33 to 36 is read only when the reply extends past index
            // 32. A 37-byte reply yields it, while a 33-byte reply keeps the 0.
            if (transmission.GetDataBytes().Count > 33) peripheralPowerOutCurrent = BitConverter.ToSingle(
                transmission.GetDataBytes()
                    .Skip(33)
                    .Take(4)
                    .Reverse()
                    .ToArray(),
                0
            );
            
            // Arguments follow byte-offset order, which is also the constructor's parameter order.
            return new ActuatorCurrentsReadResponse(meteringUnitDosingValveCurrent, meteringUnitVentilationValveCurrent, meteringUnitSafetyValveCurrent,
                dosingUnitDosingValveCurrent, dosingUnitDeliveryPumpCurrent, dosingUnitDefrostHeater1Current, dosingUnitDefrostHeater2Current,
                dosingUnitFrostProtectionValveCurrent, ureaLineHeating1Current, ureaLineHeating2Current, coolantControlValveHeatingCurrent, fuelPumpCurrent,
                fuelSafetyValveCurrent, coolantControlValveCoolingCurrent, coolantPumpCurrent, peripheralPowerOutCurrent);
        }
    }
}
