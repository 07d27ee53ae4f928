/*
 * Carries nine float readings decoded from the mass-flow data identifier; they are set once
 * through the constructor and are read-only afterwards. AcuMassflowsReadService creates it.
 * CopyValuesToAcuModel transfers each reading to the Acu member of the same name, and ToString
 * prints them with unit labels.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AcuMassflowsReadResponse : DynamicDataResponse
    {
        public float GVfld_mfAirEng_mp { get; private set; }
        public float ICcnd_mfAir_pIm_ip_mp { get; private set; }
        public float ICcnd_mfAir_pIm_ia_mp { get; private set; }
        public float GVfld_mfFuEng_mp { get; private set; }
        public float GVfld_mfHcUsScr_mp { get; private set; }
        public float CA_mfRedFb_mp { get; private set; }
        public float GVfld_mfRedReqEcm_mp { get; private set; }
        public float ORoss_mfRedDesAlw_mp { get; private set; }
        public float GVfld_volfUsDpf_mp { get; private set; }

        /// <summary>
        /// Positional float parameters map in order onto the nine properties. The decoder supplies
        /// 0 for the last three when the reply is too short to hold them, so a zero there may mean
        /// absent data.
        /// </summary>
        public AcuMassflowsReadResponse(float engAirMf, float mfAirPImIp, float mfAirPImIa, float engineFuelMassflow, float scrHcUsMassflow,
            float massflowReductantFeedback, float massflowReductantRequiredEcm, float desiredReductantMassflow, float volumeflowUsDpf)
        {
            GVfld_mfAirEng_mp = engAirMf;
            ICcnd_mfAir_pIm_ip_mp = mfAirPImIp;
            ICcnd_mfAir_pIm_ia_mp = mfAirPImIa;
            GVfld_mfFuEng_mp = engineFuelMassflow;
            GVfld_mfHcUsScr_mp = scrHcUsMassflow;
            CA_mfRedFb_mp = massflowReductantFeedback;
            GVfld_mfRedReqEcm_mp = massflowReductantRequiredEcm;
            ORoss_mfRedDesAlw_mp = desiredReductantMassflow;
            GVfld_volfUsDpf_mp = volumeflowUsDpf;
        }

        /// <summary>
        /// Writes into the passed Acu model in place. Every property is copied, so a short reply
        /// overwrites the model's last three values with 0.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.GVfld_mfAirEng_mp = GVfld_mfAirEng_mp;
            acuModel.ICcnd_mfAir_pIm_ip_mp = ICcnd_mfAir_pIm_ip_mp;
            acuModel.ICcnd_mfAir_pIm_ia_mp = ICcnd_mfAir_pIm_ia_mp;
            acuModel.GVfld_mfFuEng_mp = GVfld_mfFuEng_mp;
            acuModel.GVfld_mfHcUsScr_mp = GVfld_mfHcUsScr_mp;
            acuModel.CA_mfRedFb_mp = CA_mfRedFb_mp;
            acuModel.GVfld_mfRedReqEcm_mp = GVfld_mfRedReqEcm_mp;
            acuModel.ORoss_mfRedDesAlw_mp = ORoss_mfRedDesAlw_mp;
            acuModel.GVfld_volfUsDpf_mp = GVfld_volfUsDpf_mp;
        }

        public override string ToString()
        {
            // The units differ per line (kg/h, mg/s, ml/h, m³/h) and come from these labels only;
            // the values themselves pass through unscaled. Placeholder indices 0 to 8 follow the
            // Format argument order.
            string str = "PressureSensorsRead positive response:\n" +
                "Air massflow engine = {0} kg/h\n" +
                "Air massflow / Intake manifold pressure (PWM) = {1} kg/h\n" +
                "Air massflow / Intake manifold pressure (IA) = {2} kg/h\n" +
                "Fuel massflow engine = {3} kg/h\n" +
                "Hydrocarbon massflow upstream SCR = {4} mg/s\n" +
                "Actual reducing agent dosing amount = {5} ml/h\n" +
                "Reducing agent massflow as required by ECM = {6} mg/s\n" +
                "Desired reducing agent massflow = {7} mg/s\n" +
                "Volumeflow DPF upstream = {8} m³/h\n";
            return string.Format(str, GVfld_mfAirEng_mp, ICcnd_mfAir_pIm_ip_mp, ICcnd_mfAir_pIm_ia_mp, GVfld_mfFuEng_mp, GVfld_mfHcUsScr_mp, CA_mfRedFb_mp, 
                GVfld_mfRedReqEcm_mp, ORoss_mfRedDesAlw_mp, GVfld_volfUsDpf_mp);
        }
    }
}
