
/*
 * Holds the eight voltage values decoded by VoltageReadService. It copies them one to one into the
 * Acu members of the same name and formats them as text in volts. The last five values are 0 when
 * the received payload did not contain them, so a zero there can mean either an absent value or a
 * real 0 V reading.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class VoltageReadResponse : DynamicDataResponse
    {
        public float GVfld_uBat_mp { get; private set; }
        public float ICcnd_uBat_ia_mp { get; private set; }
        public float ICcnd_uEHC_ia_mp { get; private set; }
        public float lldo_periph_pwr_out_stat_vmon { get; private set; }
        public float llai_psu1_volts { get; private set; }
        public float llai_psu2_volts { get; private set; }
        public float llai_psu3_volts { get; private set; }
        public float llai_psu4_volts { get; private set; }

        /// <summary>
        /// All arguments are floats, so their order, which must match the decode order in
        /// VoltageReadService, is not checked by the compiler.
        /// </summary>
        public VoltageReadResponse(float batteryVolt, float batteryVoltIa, float heaterVolt, float ppoVolt, float Psu1Volt,
                                   float Psu2Volt, float Psu3Volt, float Psu4Volt)
        {
            GVfld_uBat_mp = batteryVolt;
            ICcnd_uBat_ia_mp = batteryVoltIa;
            ICcnd_uEHC_ia_mp = heaterVolt;
            lldo_periph_pwr_out_stat_vmon = ppoVolt;
            llai_psu1_volts = Psu1Volt;
            llai_psu2_volts = Psu2Volt;
            llai_psu3_volts = Psu3Volt;
            llai_psu4_volts = Psu4Volt;
        }

        /// <summary>
        /// Overwrites all eight Acu members, including those for which the payload gave no value
        /// and 0 was stored.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.GVfld_uBat_mp = GVfld_uBat_mp;
            acuModel.ICcnd_uBat_ia_mp = ICcnd_uBat_ia_mp;
            acuModel.ICcnd_uEHC_ia_mp = ICcnd_uEHC_ia_mp;
            acuModel.lldo_periph_pwr_out_stat_vmon = lldo_periph_pwr_out_stat_vmon;
            acuModel.llai_psu1_volts = llai_psu1_volts;
            acuModel.llai_psu2_volts = llai_psu2_volts;
            acuModel.llai_psu3_volts = llai_psu3_volts;
            acuModel.llai_psu4_volts = llai_psu4_volts;

        }

        public override string ToString()
        {
            // Placeholders 0 to 7 follow the argument list in order, and floats are formatted with
            // the current culture.
            return string.Format("VoltageRead positive response:\n" +
            "Global battery voltage = {0} V\n" +
            "Battery voltage (IA, scaled) = {1} V\n" +
            "Heater voltage = {2} V\n" +
            "Periphal Power Out voltage = {3} V\n" +
            "Power supply 1 voltage = {4} V\n" +
            "Power supply 2 voltage = {5} V\n" +
            "Power supply 3 voltage = {6} V\n" +
            "Power supply 4 voltage = {7} V\n",
            GVfld_uBat_mp, ICcnd_uBat_ia_mp, ICcnd_uEHC_ia_mp, lldo_periph_pwr_out_stat_vmon, 
            llai_psu1_volts, llai_psu2_volts, llai_psu3_volts, llai_psu4_volts);
        }
    }
}
