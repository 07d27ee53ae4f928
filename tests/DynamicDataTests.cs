/*
 * Fills the ACU's DataRecords with encoded records, runs each dynamic-data read service through
 * the tester and copies each response into a new Acu model. Each check then looks at single fields
 * to see where each value landed. Acu.DataRecords is the inherited property for the ACU on the
 * bus, while new Acu() and the Acu locals are the model type. Every value in a record is distinct,
 * so a shifted offset or a swapped field shows up as a mismatch. The second test sends records cut
 * short and expects the fields past their end to keep their defaults.
 */
using Xunit;

namespace Diagnosekommunikation.Tests
{
    using Diagnosekommunikation.UDS;
    using Diagnosekommunikation.UDS.DynamicData;

    /// <summary>
    /// Job 10: the live sensor data services, copied into an <see cref="Acu"/> snapshot.
    /// </summary>
    public class DynamicDataTests : AcuTestBase
    {
        /// <summary>count distinct floats from start on, each with a fraction so that a byte slip shows.</summary>
        private static float[] Floats(int start, int count) => Enumerable.Range(start, count).Select(i => i + 0.25f).ToArray();

        /// <summary>
        /// Each float is written as 4 bytes big-endian, so FloatRecord(20, 9) is 36 bytes holding
        /// 20.25 up to 28.25.
        /// </summary>
        private static byte[] FloatRecord(int start, int count) => Bench.Record(Floats(start, count).Cast<object>().ToArray());

        /// <summary>
        /// A new model per call means fields a service does not write stay at their defaults, and
        /// no earlier read can satisfy a later check.
        /// </summary>
        private static async Task<Acu> Into<TResponse>(Task<TResponse> read) where TResponse : DynamicDataResponse
        {
            var acu = new Acu();
            (await read).CopyValuesToAcuModel(acu);
            return acu;
        }

        [Fact]
        public async Task EveryServiceFillsItsFieldsOfTheAcu()
        {
            // Fifteen ushorts 100, 200 … 1500, then one float, 34 bytes in total.
            Acu.DataRecords[0x0217] = Bench.Record([.. Enumerable.Range(1, 15).Select(i => (object)(ushort)(i * 100)), 16.25f]);
            Acu.DataRecords[0x0214] = FloatRecord(20, 9);
            // Float, uint, float and byte make 13 bytes; the check below expects the uint 31 back
            // as the float 31.
            Acu.DataRecords[0x0234] = Bench.Record(30.25f, 31u, 32.25f, (byte)33);
            Acu.DataRecords[0x0213] = Bench.Record(40.25f, 41u, 42.25f);
            Acu.DataRecords[0x0239] = FloatRecord(50, 3);
            Acu.DataRecords[0x0238] = FloatRecord(55, 1);
            Acu.DataRecords[0x0211] = FloatRecord(60, 2);
            Acu.DataRecords[0x0215] = FloatRecord(65, 3);
            // Six numbers, two bools written as single bytes 1 and 0, then three floats; the four
            // uints are compared as floats further down, so they must arrive unchanged.
            Acu.DataRecords[0x023E] = Bench.Record(70.25f, 71.25f, 72u, 73u, 74u, 75u, true, false, 76.25f, 77.25f, 78.25f);
            // Two inlet/outlet groups of float, uint, ushort, uint, byte, uint and byte, then one
            // final byte; the check expects the ushorts 94 and 101 back as the shorts 82 and 89,
            // 12 lower each.
            Acu.DataRecords[0x0210] = Bench.Record(80.25f, 81u, (ushort)94, 83u, (byte)84, 85u, (byte)86,
                87.25f, 88u, (ushort)101, 90u, (byte)91, 92u, (byte)93, (byte)94);
            Acu.DataRecords[0x021A] = FloatRecord(100, 16);
            Acu.DataRecords[0x0233] = Bench.Record([.. Floats(120, 5).Cast<object>(), true]);
            // Given as raw bytes without Record; the eight flags expected from them are listed in
            // the switches check below.
            Acu.DataRecords[0x0235] = [0x02, 0x01, 0x15];
            // Two floats, the byte 40, twelve floats, the ushort 145 and four floats: 2 + 12 + 4
            // floats match the 18 temperature fields checked later.
            Acu.DataRecords[0x0218] = Bench.Record([.. Floats(130, 2).Cast<object>(), (byte)40, .. Floats(133, 12).Cast<object>(),
                (ushort)145, .. Floats(146, 4).Cast<object>()]);
            Acu.DataRecords[0x023A] = FloatRecord(150, 2);
            Acu.DataRecords[0x0216] = FloatRecord(155, 3);
            Acu.DataRecords[0x0236] = FloatRecord(160, 8);

            // Into awaits the service and copies the response; the 15 ushorts must land in record
            // order.
            Acu currents = await Into(new ActuatorCurrentsReadService(Tester).ExecuteService());
            Assert.Equal(Enumerable.Range(1, 15).Select(i => (ushort)(i * 100)), new[] { currents.LL_iHci_mp, currents.LL_iVentVlv_mp,
                currents.LL_iSftyVlv_mp, currents.LL_iAdbInj_mp, currents.LL_iDosPmp_mp, currents.LL_iDefHeat1_mp, currents.LL_iDefHeat2_mp,
                currents.LL_iFrProVlv_mp, currents.LL_iLiHeat1_mp, currents.LL_iLiHeat2_mp, currents.LL_iCoCtrlVlvHeat_mp,
                currents.LL_iFuPmp_mp, currents.LL_iFuSftyVlv_mp, currents.LL_iCoCtrlVlvCool_mp, currents.LL_iCoPmp_mp });
            Assert.Equal(16.25f, currents.lldo_periph_pwr_out_stat_imon);

            Acu massflows = await Into(new AcuMassflowsReadService(Tester).ExecuteService());
            Assert.Equal(Floats(20, 9), new[] { massflows.GVfld_mfAirEng_mp, massflows.ICcnd_mfAir_pIm_ip_mp,
                massflows.ICcnd_mfAir_pIm_ia_mp, massflows.GVfld_mfFuEng_mp, massflows.GVfld_mfHcUsScr_mp, massflows.CA_mfRedFb_mp,
                massflows.GVfld_mfRedReqEcm_mp, massflows.ORoss_mfRedDesAlw_mp, massflows.GVfld_volfUsDpf_mp });

            Acu pump = await Into(new AdBluePumpFeedbackReadService(Tester).ExecuteService());
            // The uint 31 goes into CA_stDosUntPmpFb_mp, which is compared with 31f.
            Assert.Equal((30.25f, 31f, 32.25f, (byte)33), (pump.ICcnd_nPmp_ip_mp, pump.CA_stDosUntPmpFb_mp, pump.CA_mfRedFb_mp, pump.LL_stHeater_mp));

            Acu quality = await Into(new AdBlueQualitySensorReadService(Tester).ExecuteService());
            Assert.Equal((40.25f, 41u, 42.25f), (quality.CA_Urea_Concentration_mp, quality.CA_Urea_Type_mp, quality.CA_Urea_Temperature_mp));

            Acu egr = await Into(new EgrRateFeedbackReadService(Tester).ExecuteService());
            Assert.Equal(Floats(50, 3), new[] { egr.CE_rAgrActRaw_mp, egr.ICcnd_rAgrAct_ia_mp, egr.ICcnd_facEgr_ip_mp });

            Acu egt = await Into(new EgtRateFeedbackReadService(Tester).ExecuteService());
            Assert.Equal(55.25f, egt.EgtPositionRatioAnalogInput);

            Acu engine = await Into(new EngineSpeedReadService(Tester).ExecuteService());
            Assert.Equal(Floats(60, 2), new[] { engine.GVfld_nEng_mp, engine.ICcnd_nEng_ip_mp });

            Acu levels = await Into(new FluidLevelsReadService(Tester).ExecuteService());
            Assert.Equal(Floats(65, 3), new[] { levels.CE_rFuTnkRaw_mp, levels.GVfld_lvRedTnk_mp, levels.ICcnd_lvAdb_ia_mp });

            Acu heating = await Into(new HeatingElementValuesReadService(Tester).ExecuteService());
            // The bools between the uints and the last three floats go into separate fields,
            // checked in the tuple below.
            Assert.Equal(new[] { 70.25f, 71.25f, 72, 73, 74, 75, 76.25f, 77.25f, 78.25f }, new[] { heating.ICcnd_uEHC_ia_mp,
                heating.ICcnd_uHe2_ia_mp, heating.OBcre_tiHeOnTotal_mp, heating.OPstp_tiHe2OnTotal_mp, heating.OBcre_cntHeOnTotal_mp,
                heating.OPstp_cntHe2OnTotal_mp, heating.llpo_rHeSwt_stat_imon, heating.llpo_rHeS2wt_stat_imon, heating.GVfld_uBat_mp });
            Assert.Equal((true, false), (heating.GVfld_stHeSwt_mp, heating.GVfld_stHe2Swt_mp));

            Acu nox = await Into(new NoxSensorsReadService(Tester).ExecuteService());
            // The short 82 is the ushort 94 from the record, 12 lower.
            Assert.Equal((80.25f, 81u, (short)82, 83u, (byte)84, 85u, (byte)86), (nox.GVfld_concNoxUsScr_mp, nox.CA_stByteS2NoxVldInlet_mp,
                nox.LL_O2UsScrRaw_mp, nox.CA_stByteS3O2VldInlet_mp, nox.LL_stByteS0Inlet_mp, nox.CA_stHeatSigUsScrFb_mp,
                nox.LL_StatusHeaterModeInlet_mp));
            Assert.Equal((87.25f, 88u, (short)89, 90u, (byte)91, 92u, (byte)93, (byte)94), (nox.GVfld_concNoxDsScr_mp,
                nox.CA_stByteS2NoxVldOutlet_mp, nox.LL_O2DsScrRaw_mp, nox.CA_stByteS3O2VldOutlet_mp, nox.LL_stByteS0Outlet_mp,
                nox.CA_stHeatSigDsScrFb_mp, nox.LL_StatusHeaterModeOutlet_mp, nox.GVfld_rNo2UsScr_mp));

            Acu pressures = await Into(new PressureSensorsReadService(Tester).ExecuteService());
            Assert.Equal(Floats(100, 16), new[] { pressures.ICcnd_pUsMtr_ia_mp, pressures.ICcnd_pDsMtr_ia_mp,
                pressures.ICcnd_pUsDpf_ia_mp, pressures.ICcnd_pDsDpf_ia_mp, pressures.IA_pUsDpfRaw_mp, pressures.IA_pDsDpfRaw_mp,
                pressures.GVfld_pUsDpf_mp, pressures.GVfld_pDsDpf_mp, pressures.TFprs_pDifDpfB1_mp, pressures.CE_pAirRaw_mp,
                pressures.GVfld_pAir_mp, pressures.CE_pAmbRaw_mp, pressures.ICcnd_pAmb_ia_mp, pressures.GVfld_pRedDosUnt_mp,
                pressures.GVfld_pDsSCR_mp, pressures.GVfld_pDsScrSen_mp });

            Acu scr = await Into(new ScrSystemValuesReadService(Tester).ExecuteService());
            Assert.Equal(Floats(120, 5), new[] { scr.GVfld_mfRedAct_mp, scr.SCams_smNh3StoBal_mp, scr.SCagi_facEffAgiIrv_mp,
                scr.SCagi_tiPfRgn_mp, scr.SChcs_smHcSto_mp });
            Assert.True(scr.GVinh_stTstReqEcm_mp);

            Acu switches = await Into(new StateSwitchesReadService(Tester).ExecuteService());
            Assert.Equal(new[] { false, true, true, true, false, true, false, true }, new[] { switches.exec_ignition_sw_on,
                switches.GVfld_stAftRunTrig_mp, switches.GVfld_stRedInj_mp, switches.RDthm_stDefstHeater1_mp,
                switches.RDthm_stDefstHeater2_mp, switches.RDthm_stRedLinHeat1_mp, switches.RDthm_stRedLinHeat2_mp,
                switches.RDthm_stCoCtlVlvHeat_mp });

            Acu temperatures = await Into(new TemperatureSensorsReadService(Tester).ExecuteService());
            Assert.Equal([.. Floats(130, 2), .. Floats(133, 12), .. Floats(146, 4)], new[] { temperatures.CE_tEngRaw_mp,
                temperatures.GVfld_tAmb_mp, temperatures.ICcnd_tMtr_ia_mp, temperatures.GVfld_tUsDpf_mp, temperatures.ICcnd_tUsDpf_ia_mp,
                temperatures.GVfld_tDsDpf_mp, temperatures.GVfld_tAir_mp, temperatures.ICcnd_tIm_ia_mp, temperatures.GVfld_tUsDoc_mp,
                temperatures.ICcnd_tUsDoc_ia_mp, temperatures.GVfld_tUsScr_mp, temperatures.ICcnd_tUsScr_ia_mp,
                temperatures.GVfld_tDsScr_mp, temperatures.ICcnd_tDsScr_ia_mp, temperatures.GVfld_tRedDosUnt_mp,
                temperatures.GVfld_tRedTnk_mp, temperatures.GVfld_tDsTrb_mp, temperatures.TemperatureAfterEhc });
            // The byte 40 from the record comes back as -10, 50 lower, and the ushort 145 comes
            // back unchanged.
            Assert.Equal((-10, (ushort)145), (temperatures.llai_internal_temp, temperatures.LL_tFu_mp));

            Acu time = await Into(new TimeReadService(Tester).ExecuteService());
            Assert.Equal(Floats(150, 2), new[] { time.CE_tiEngHrsRaw_mp, time.LL_tiEngRunTot_mp });

            Acu velocity = await Into(new VehicleVelocityReadService(Tester).ExecuteService());
            Assert.Equal(Floats(155, 3), new[] { velocity.CE_vVehRaw_mp, velocity.ICcnd_vVeh_ip_mp, velocity.ICcnd_vVeh_ia_mp });

            Acu voltage = await Into(new VoltageReadService(Tester).ExecuteService());
            Assert.Equal(Floats(160, 8), new[] { voltage.GVfld_uBat_mp, voltage.ICcnd_uBat_ia_mp, voltage.ICcnd_uEHC_ia_mp,
                voltage.lldo_periph_pwr_out_stat_vmon, voltage.llai_psu1_volts, voltage.llai_psu2_volts, voltage.llai_psu3_volts,
                voltage.llai_psu4_volts });

            // Clone gives a separate model: zeroing the original afterwards leaves the snapshot's
            // 160.25 as it was and keeps the original's RetrievedAt.
            Acu snapshot = voltage.Clone();
            voltage.GVfld_uBat_mp = 0;
            Assert.Equal((160.25f, voltage.RetrievedAt), (snapshot.GVfld_uBat_mp, snapshot.RetrievedAt));
        }

        [Fact]
        public async Task ShortAnswersLeaveTheOptionalTrailingFieldsAtTheirDefaults()
        {
            // Fifteen ushorts 1 to 15, without the trailing float.
            Acu.DataRecords[0x0217] = Bench.Record([.. Enumerable.Range(1, 15).Select(i => (object)(ushort)i)]);
            // Six of nine floats, so the sixth field gets 25.25 and the last three stay 0.
            Acu.DataRecords[0x0214] = FloatRecord(20, 6);
            // The record ends with 93, one byte short of the final field.
            Acu.DataRecords[0x0210] = Bench.Record(80.25f, 81u, (ushort)94, 83u, (byte)84, 85u, (byte)86,
                87.25f, 88u, (ushort)101, 90u, (byte)91, 92u, (byte)93);
            // Fourteen of sixteen floats: the fourteenth, GVfld_pRedDosUnt_mp, gets 100 + 13 +
            // 0.25 = 113.25, and the last two stay 0.
            Acu.DataRecords[0x021A] = FloatRecord(100, 14);
            // Five floats and no trailing bool, so GVinh_stTstReqEcm_mp stays false.
            Acu.DataRecords[0x0233] = FloatRecord(120, 5);
            // One byte instead of three; only the first four switch flags are checked.
            Acu.DataRecords[0x0235] = [0x03];
            // Only three of the last four floats, so GVfld_tDsTrb_mp gets 148.25 and
            // TemperatureAfterEhc stays 0.
            Acu.DataRecords[0x0218] = Bench.Record([.. Floats(130, 2).Cast<object>(), (byte)75, .. Floats(133, 12).Cast<object>(),
                (ushort)145, .. Floats(146, 3).Cast<object>()]);
            // Three of eight floats, so ICcnd_uEHC_ia_mp, the third, gets 162.25 and the five
            // after it stay 0.
            Acu.DataRecords[0x0236] = FloatRecord(160, 3);

            // Each of these reads must succeed even though its record is shorter than the full
            // layout.
            Acu currents = await Into(new ActuatorCurrentsReadService(Tester).ExecuteService());
            Acu massflows = await Into(new AcuMassflowsReadService(Tester).ExecuteService());
            Acu nox = await Into(new NoxSensorsReadService(Tester).ExecuteService());
            Acu pressures = await Into(new PressureSensorsReadService(Tester).ExecuteService());
            Acu scr = await Into(new ScrSystemValuesReadService(Tester).ExecuteService());
            Acu switches = await Into(new StateSwitchesReadService(Tester).ExecuteService());
            Acu temperatures = await Into(new TemperatureSensorsReadService(Tester).ExecuteService());
            Acu voltage = await Into(new VoltageReadService(Tester).ExecuteService());

            // The fifteenth ushort is 15, and the float that would follow it stays 0.
            Assert.Equal((15, 0f), (currents.LL_iCoPmp_mp, currents.lldo_periph_pwr_out_stat_imon));
            Assert.Equal(new[] { 25.25f, 0, 0, 0 }, new[] { massflows.CA_mfRedFb_mp, massflows.GVfld_mfRedReqEcm_mp,
                massflows.ORoss_mfRedDesAlw_mp, massflows.GVfld_volfUsDpf_mp });
            Assert.Equal(((byte)93, (byte)0), (nox.LL_StatusHeaterModeOutlet_mp, nox.GVfld_rNo2UsScr_mp));
            Assert.Equal(new[] { 113.25f, 0, 0 }, new[] { pressures.GVfld_pRedDosUnt_mp, pressures.GVfld_pDsSCR_mp, pressures.GVfld_pDsScrSen_mp });
            Assert.Equal((124.25f, false), (scr.SChcs_smHcSto_mp, scr.GVinh_stTstReqEcm_mp));
            // These are the four flags expected from the single byte 0x03.
            Assert.Equal(new[] { true, true, false, false }, new[] { switches.exec_ignition_sw_on, switches.GVfld_stAftRunTrig_mp,
                switches.GVfld_stRedInj_mp, switches.RDthm_stDefstHeater1_mp });
            Assert.Equal((148.25f, 0f), (temperatures.GVfld_tDsTrb_mp, temperatures.TemperatureAfterEhc));
            Assert.Equal(new[] { 162.25f, 0, 0, 0, 0, 0 }, new[] { voltage.ICcnd_uEHC_ia_mp, voltage.lldo_periph_pwr_out_stat_vmon,
                voltage.llai_psu1_volts, voltage.llai_psu2_volts, voltage.llai_psu3_volts, voltage.llai_psu4_volts });
        }
    }
}
