/*
 * Holds the fuel tank level and two urea tank level readings decoded by FluidLevelsReadService,
 * copies them into the Acu model and formats them with their units.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class FluidLevelsReadResponse : DynamicDataResponse
    {
        public float CE_rFuTnkRaw_mp { get; private set; }
        public float GVfld_lvRedTnk_mp { get; private set; }
        public float ICcnd_lvAdb_ia_mp { get; private set; }

        /// <summary>
        /// Parameters map in order to CE_rFuTnkRaw_mp, GVfld_lvRedTnk_mp and ICcnd_lvAdb_ia_mp. The
        /// base constructor runs implicitly.
        /// </summary>
        public FluidLevelsReadResponse(float fuelTankLevelCan, float ureaTankLevel, float ureaTankLevelAnalogInput)
        {
            CE_rFuTnkRaw_mp = fuelTankLevelCan;
            GVfld_lvRedTnk_mp = ureaTankLevel;
            ICcnd_lvAdb_ia_mp = ureaTankLevelAnalogInput;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.CE_rFuTnkRaw_mp = CE_rFuTnkRaw_mp;
            acuModel.GVfld_lvRedTnk_mp = GVfld_lvRedTnk_mp;
            acuModel.ICcnd_lvAdb_ia_mp = ICcnd_lvAdb_ia_mp;
        }

        /// <summary>
        /// The fuel level is labelled in percent and both urea levels in millimetres. The values
        /// are printed as stored, without scaling.
        /// </summary>
        public override string ToString()
        {
            return $"FluidLevelsRead positive response:\n" +
                $"Fuel tank level (Engine CAN) = {CE_rFuTnkRaw_mp} %\n" +
                $"Urea tank level = {GVfld_lvRedTnk_mp} mm\n" +
                $"Urea tank level (IA) = {ICcnd_lvAdb_ia_mp} mm";
        }
    }
}
