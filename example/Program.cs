/*
 * Runs the library end to end against AcuStandIn on the virtual bus. It fills AcuStandIn's records
 * and fault memory, plugs it in, puts a Kvaser Leaf Light HS channel online and runs UDS services
 * in turn through one AcuUdsTester. Variant coding and engine speed are copied into an Acu model
 * before the channel goes offline.
 */
namespace Diagnosekommunikation.Example
{
    // Inside the namespace, so that Kvaser names the adapter class and not the driver's namespace.
    using Diagnosekommunikation.CANInterfaces;
    using Diagnosekommunikation.Stubs;
    using Diagnosekommunikation.UDS;
    using Diagnosekommunikation.UDS.DynamicData;
    using Diagnosekommunikation.UDS.FaultMemory;
    using Diagnosekommunikation.UDS.Identification;
    using Diagnosekommunikation.UDS.Session;
    using Diagnosekommunikation.UDS.VariantCoding;

    /// <summary>
    /// Does what the library's caller does, against the ACU stand-in on the virtual CAN bus:
    /// finds the Kvaser Leaf Light HS, goes online, runs a few services and copies their values into an <see cref="Acu"/>.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main()
        {
            // AcuStandIn answers only from these dictionaries, so each record a service reads must
            // be set here first.
            var acuStandIn = new AcuStandIn();
            acuStandIn.DataRecords[0xF190] = "WDB9634031L123456"u8.ToArray();
            acuStandIn.DataRecords[0xFE00] = [0x00, 0x00, 0x00, 0x04];
            // Eight bytes: two floats, each with its most significant byte first.
            acuStandIn.DataRecords[0x0211] = [.. BigEndian(1450.5f), .. BigEndian(1449.0f)];
            // The three DTC bytes are held as one number; a status-mask query reports this DTC
            // only when 0x09 AND the mask is nonzero.
            acuStandIn.Dtcs[0x8B0020] = 0x09;
            // It is attached before going online, so it already hears the first request.
            acuStandIn.PlugIn();

            if (!Kvaser.TryFindChannel(KvaserLeafLightHS.DeviceDescription, out int channel))
            {
                Console.WriteLine("No " + KvaserLeafLightHS.DeviceDescription + " found.");
                return 1;
            }
            var canInterface = new KvaserLeafLightHS();
            canInterface.SetChannel(channel);
            if (!canInterface.GoOnline())
                return 1;

            using (var tester = new AcuUdsTester(canInterface))
            {
                var acu = new Acu();
                // AcuStandIn refuses 0x2E writes while its session is 1, so this session request
                // runs before the VIN write.
                Console.WriteLine(await new ExtendedSessionService(tester).ExecuteService());
                Console.WriteLine(await new VinWriteService(tester).ExecuteService("wdb9634031l654321"));
                Console.WriteLine(await new VinReadService(tester).ExecuteService());

                VariantCodingReadResponse variant = await new VariantCodingReadService(tester).ExecuteService();
                variant.CopyValuesToAcuModel(acu);
                Console.WriteLine(variant);

                EngineSpeedReadResponse engineSpeed = await new EngineSpeedReadService(tester).ExecuteService();
                engineSpeed.CopyValuesToAcuModel(acu);
                Console.WriteLine(engineSpeed);

                Console.WriteLine(await new FaultMemoryReadAllService(tester).ExecuteService());
                Console.WriteLine($"Acu: variant {acu.VariantId} ({acu.VariantString}), engine speed {acu.GVfld_nEng_mp} rpm\n");
                Console.WriteLine(await new FaultMemoryEraseAllService(tester).ExecuteService());
            }
            canInterface.GoOffline();
            return 0;
        }

        /// <summary>
        /// Reverses BitConverter's host-order bytes; on a little-endian host this gives big-endian
        /// order.
        /// </summary>
        private static byte[] BigEndian(float value) => BitConverter.GetBytes(value).Reverse().ToArray();
    }
}
