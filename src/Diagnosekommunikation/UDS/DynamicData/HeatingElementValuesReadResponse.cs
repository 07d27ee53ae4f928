/*
 * Holds eleven heating element and battery readings decoded by HeatingElementValuesReadService:
 * two voltages, cumulative on-times, switch counters, on/off states, currents and the battery
 * voltage. The constructor fixes the values, CopyValuesToAcuModel pushes them into the Acu model,
 * and ToString renders them with units, showing the two states as ON or OFF.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class HeatingElementValuesReadResponse : DynamicDataResponse
    {
        public float ICcnd_uEHC_ia_mp { get; private set; }
        public float ICcnd_uHe2_ia_mp { get; private set; }
        /// <summary>
        /// The two time totals and the two counters are unsigned 32-bit values, so they range from
        /// 0 to 4294967295.
        /// </summary>
        public uint OBcre_tiHeOnTotal_mp { get; private set; }
        public uint OPstp_tiHe2OnTotal_mp { get; private set; }
        public uint OBcre_cntHeOnTotal_mp { get; private set; }
        public uint OPstp_cntHe2OnTotal_mp { get; private set; }
        /// <summary>
        /// True means the element is reported on. The value comes from a single data byte, where
        /// any nonzero byte counts as true.
        /// </summary>
        public bool GVfld_stHeSwt_mp { get; private set; }
        public bool GVfld_stHe2Swt_mp { get; private set; }
        public float llpo_rHeSwt_stat_imon { get; private set; }
        public float llpo_rHe2Swt_stat_imon { get; private set; }
        public float GVfld_uBat_mp { get; private set; }

        /// <summary>
        /// Eleven positional parameters arrive in wire order. The argument order must match the
        /// properties, because several share a type and a swapped argument would compile without
        /// warning.
        /// </summary>
        public HeatingElementValuesReadResponse(float heVolt, float he2Volt, uint heTimeActive, uint he2TimeActive, uint heSwitchCount, uint he2SwitchCount, bool heOn, bool he2On, float heCurrent, float he2Current, float batteryVolt) : base()
        {
            ICcnd_uEHC_ia_mp = heVolt;
            ICcnd_uHe2_ia_mp = he2Volt;
            OBcre_tiHeOnTotal_mp = heTimeActive;
            OPstp_tiHe2OnTotal_mp = he2TimeActive;
            OBcre_cntHeOnTotal_mp = heSwitchCount;
            OPstp_cntHe2OnTotal_mp = he2SwitchCount;
            GVfld_stHeSwt_mp = heOn;
            GVfld_stHe2Swt_mp = he2On;
            llpo_rHeSwt_stat_imon = heCurrent;
            llpo_rHe2Swt_stat_imon = he2Current;
            GVfld_uBat_mp = batteryVolt;
        }

        /// <summary>
        /// Copies all eleven values into the Acu model member by member, in constructor order.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.ICcnd_uEHC_ia_mp = ICcnd_uEHC_ia_mp;
            acuModel.ICcnd_uHe2_ia_mp = ICcnd_uHe2_ia_mp;
            acuModel.OBcre_tiHeOnTotal_mp = OBcre_tiHeOnTotal_mp;
            acuModel.OPstp_tiHe2OnTotal_mp = OPstp_tiHe2OnTotal_mp;
            acuModel.OBcre_cntHeOnTotal_mp = OBcre_cntHeOnTotal_mp;
            acuModel.OPstp_cntHe2OnTotal_mp = OPstp_cntHe2OnTotal_mp;
            acuModel.GVfld_stHeSwt_mp = GVfld_stHeSwt_mp;
            acuModel.GVfld_stHe2Swt_mp = GVfld_stHe2Swt_mp;
            acuModel.llpo_rHeSwt_stat_imon = llpo_rHeSwt_stat_imon;
            acuModel.llpo_rHeS2wt_stat_imon = llpo_rHe2Swt_stat_imon;
            acuModel.GVfld_uBat_mp = GVfld_uBat_mp;
        }

        /// <summary>
        /// Prints seconds for the time totals, amperes for the currents and volts for the voltages,
        /// one value per line, each ending with a newline.
        /// </summary>
        public override string ToString()
        {
            return $"HeatingElementValuesRead positive response:\n" +
                $"Heating element voltage = {ICcnd_uEHC_ia_mp} V\n" +
                $"Heating element 2 voltage = {ICcnd_uHe2_ia_mp} V\n" +
                $"Heating element total activation time = {OBcre_tiHeOnTotal_mp} s\n" +
                $"Heating element 2 total activation time = {OPstp_tiHe2OnTotal_mp} s\n" +
                $"Heating element activation counter = {OBcre_cntHeOnTotal_mp}\n" +
                $"Heating element 2 activation counter = {OPstp_cntHe2OnTotal_mp}\n" +
                $"Heating element state = {(GVfld_stHeSwt_mp ? "ON" : "OFF")}\n" +
                $"Heating element 2 state = {(GVfld_stHe2Swt_mp ? "ON" : "OFF")}\n" +
                $"Heating element current = {llpo_rHeSwt_stat_imon} A\n" +
                $"Heating element 2 current = {llpo_rHe2Swt_stat_imon} A\n" +
                $"Global battery voltage = {GVfld_uBat_mp} V\n";
        }
    }
}
