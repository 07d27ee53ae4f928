
/*
 * Holds the twenty temperature values decoded by TemperatureSensorsReadService and passes them on
 * to an Acu model or to text. The constructor takes the values in the same order as the service
 * reads them from the payload. CopyValuesToAcuModel writes each one into the Acu member of the
 * same name. ToString lists them with labels in that same order. Adding a value means touching the
 * property list, the constructor, the copy method and the format string together.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class TemperatureSensorsReadResponse : DynamicDataResponse
    {
        public float CE_tEngRaw_mp { get; private set; }
        public float GVfld_tAmb_mp { get; private set; }
        /// <summary>
        /// Already shifted by the service from the raw byte, so it ranges from -50 to 205.
        /// </summary>
        public int llai_internal_temp { get; private set; }
        public float ICcnd_tMtr_ia_mp { get; private set; }
        public float GVfld_tUsDpf_mp { get; private set; }
        public float ICcnd_tUsDpf_ia_mp { get; private set; }
        public float GVfld_tDsDpf_mp { get; private set; }
        public float GVfld_tAir_mp { get; private set; }
        public float ICcnd_tIm_ia_mp { get; private set; }
        public float GVfld_tUsDoc_mp { get; private set; }
        public float ICcnd_tUsDoc_ia_mp { get; private set; }
        public float GVfld_tUsScr_mp { get; private set; }
        public float ICcnd_tUsScr_ia_mp { get; private set; }
        public float GVfld_tDsScr_mp { get; private set; }
        public float ICcnd_tDsScr_ia_mp { get; private set; }
        /// <summary>
        /// Holds the raw two-byte integer from the payload. No scaling is applied here or in
        /// ToString.
        /// </summary>
        public ushort LL_tFu_mp { get; private set; }
        public float GVfld_tRedDosUnt_mp { get; private set; }
        public float GVfld_tRedTnk_mp { get; private set; }
        public float GVfld_tDsTrb_mp { get; private set; }
        /// <summary>
        /// Set to 0 by the service when the payload ends before this value.
        /// </summary>
        public float TemperatureAfterEhc { get; private set; }

        /// <summary>
        /// The arguments are positional, and almost all of them are floats. Swapping two adjacent
        /// arguments still compiles but stores the values under the wrong names, so the caller must
        /// follow this exact order.
        /// </summary>
        public TemperatureSensorsReadResponse(float engineTemperature, float ambientTemperature,
                                              int ambientTemperatureInternal, float meteringUnitTemperature, float upstreamDpfTemperature,
                                              float upstreamDpfAnalogInputTemperature, float downstreamDpfTemperature,
                                              float intakeManifoldTemperature, float intakeManifoldTemperatureAnalogInput,
                                              float upstreamDocTemperature, float upstreamDocTemperatureAnalogInpuu,
                                              float upstreamScrTemperature, float upstreamScrTemperatureAnalogInput,
                                              float downstreamScrTemperature, float downstreamScrTemperatureAnalogInput,
                                              ushort fuelTemperature, float ureaDosingUnitTemperature, float ureaTankTemperature,
                                              float upstreamEhcTemperature, float temperatureAfterEhc)
        {
            CE_tEngRaw_mp = engineTemperature;
            GVfld_tAmb_mp = ambientTemperature;
            llai_internal_temp = ambientTemperatureInternal;
            ICcnd_tMtr_ia_mp = meteringUnitTemperature;
            GVfld_tUsDpf_mp = upstreamDpfTemperature;
            ICcnd_tUsDpf_ia_mp = upstreamDpfAnalogInputTemperature;
            GVfld_tDsDpf_mp = downstreamDpfTemperature;
            GVfld_tAir_mp = intakeManifoldTemperature;
            ICcnd_tIm_ia_mp = intakeManifoldTemperatureAnalogInput;
            GVfld_tUsDoc_mp = upstreamDocTemperature;
            ICcnd_tUsDoc_ia_mp = upstreamDocTemperatureAnalogInpuu;
            GVfld_tUsScr_mp = upstreamScrTemperature;
            ICcnd_tUsScr_ia_mp = upstreamScrTemperatureAnalogInput;
            GVfld_tDsScr_mp = downstreamScrTemperature;
            ICcnd_tDsScr_ia_mp = downstreamScrTemperatureAnalogInput;
            LL_tFu_mp = fuelTemperature;
            GVfld_tRedDosUnt_mp = ureaDosingUnitTemperature;
            GVfld_tRedTnk_mp = ureaTankTemperature;
            // The upstreamEhcTemperature argument lands in GVfld_tDsTrb_mp, and ToString labels
            // that property as the upstream EHC temperature.
            GVfld_tDsTrb_mp = upstreamEhcTemperature;
            TemperatureAfterEhc = temperatureAfterEhc;
        }

        /// <summary>
        /// Copies every property one to one, with no conversion, into the Acu member of the same
        /// name, overwriting what the model held.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.CE_tEngRaw_mp = CE_tEngRaw_mp;
            acuModel.GVfld_tAmb_mp = GVfld_tAmb_mp;

            acuModel.llai_internal_temp = llai_internal_temp;

            acuModel.ICcnd_tMtr_ia_mp = ICcnd_tMtr_ia_mp;

            acuModel.GVfld_tUsDpf_mp = GVfld_tUsDpf_mp;
            acuModel.ICcnd_tUsDpf_ia_mp = ICcnd_tUsDpf_ia_mp;

            acuModel.GVfld_tDsDpf_mp = GVfld_tDsDpf_mp;

            acuModel.GVfld_tAir_mp = GVfld_tAir_mp;
            acuModel.ICcnd_tIm_ia_mp = ICcnd_tIm_ia_mp;

            acuModel.GVfld_tUsDoc_mp = GVfld_tUsDoc_mp;
            acuModel.ICcnd_tUsDoc_ia_mp = ICcnd_tUsDoc_ia_mp;

            acuModel.GVfld_tUsScr_mp = GVfld_tUsScr_mp;
            acuModel.ICcnd_tUsScr_ia_mp = ICcnd_tUsScr_ia_mp;

            acuModel.GVfld_tDsScr_mp = GVfld_tDsScr_mp;
            acuModel.ICcnd_tDsScr_ia_mp = ICcnd_tDsScr_ia_mp;

            acuModel.LL_tFu_mp = LL_tFu_mp;

            acuModel.GVfld_tRedDosUnt_mp = GVfld_tRedDosUnt_mp;

            acuModel.GVfld_tRedTnk_mp = GVfld_tRedTnk_mp;

            acuModel.GVfld_tDsTrb_mp = GVfld_tDsTrb_mp;

            acuModel.TemperatureAfterEhc = TemperatureAfterEhc;
        }

        public override string ToString()
        {
            // Placeholders 0 to 19 must follow the argument list below. Float values are formatted
            // with the current culture, so the decimal separator can differ between machines.
            // Unlike the other lines, the last line has no trailing newline.
            return string.Format("TemperatureSensorsRead positive response:\n" +
            "Engine temperature = {0} °C\n" +
            "Ambient temperature = {1} °C\n" +
            "Ambient temperature (internal) = {2} °C\n" +
            "Metering unit temperature = {3} °C\n" +
            "Upstream DPF temperature = {4} °C\n" +
            "Upstream DPF temperature (IA) = {5} °C\n" +
            "Downstream DPF temperature = {6} °C\n" +
            "Intake manifold temperature = {7} °C\n" +
            "Intake manifold temperature (IA) = {8} °C\n" +
            "Upstream DOC temperature = {9} °C\n" +
            "Upstream DOC temperature (IA) = {10} °C\n" +
            "Upstream SCR temperature = {11} °C\n" +
            "Upstream SCR temperature (IA) = {12} °C\n" +
            "Downstream SCR temperature = {13} °C\n" +
            "Downstream SCR temperature (IA) = {14} °C\n" +
            "Fuel temperature = {15} °C\n" +
            "Urea dosing unit temperature = {16} °C\n" +
            "Urea tank temperature = {17} °C\n" +
            "Upstream EHC temperature = {18} °C\n" +
            "Temperature after EHC = {19} °C",
            CE_tEngRaw_mp, GVfld_tAmb_mp, llai_internal_temp, ICcnd_tMtr_ia_mp,
            GVfld_tUsDpf_mp, ICcnd_tUsDpf_ia_mp, GVfld_tDsDpf_mp, GVfld_tAir_mp,
            ICcnd_tIm_ia_mp, GVfld_tUsDoc_mp, ICcnd_tUsDoc_ia_mp, GVfld_tUsScr_mp,
            ICcnd_tUsScr_ia_mp, GVfld_tDsScr_mp, ICcnd_tDsScr_ia_mp, LL_tFu_mp,
            GVfld_tRedDosUnt_mp, GVfld_tRedTnk_mp, GVfld_tDsTrb_mp,
            TemperatureAfterEhc);
        }

    }
}
