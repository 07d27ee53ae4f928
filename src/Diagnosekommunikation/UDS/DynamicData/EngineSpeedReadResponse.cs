/*
 * Holds the two engine speed readings, in rpm, decoded by EngineSpeedReadService, copies them into
 * the Acu model and formats them for display.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EngineSpeedReadResponse : DynamicDataResponse
    {
        public float GVfld_nEng_mp { get; private set; }
        public float ICcnd_nEng_ip_mp { get; private set; }

        /// <summary>
        /// engineSpeed goes to GVfld_nEng_mp and engineSpeedPwm goes to ICcnd_nEng_ip_mp. Swapping
        /// the arguments would swap the printed labels.
        /// </summary>
        public EngineSpeedReadResponse(float engineSpeed, float engineSpeedPwm) : base()
        {
            GVfld_nEng_mp = engineSpeed;
            ICcnd_nEng_ip_mp = engineSpeedPwm;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.GVfld_nEng_mp = GVfld_nEng_mp;
            acuModel.ICcnd_nEng_ip_mp = ICcnd_nEng_ip_mp;
        }

        public override string ToString()
        {
            return $"EngineSpeedRead positive response:\n" +
                $"Engine speed = {GVfld_nEng_mp} rpm\n" +
                $"Engine Speed (PWM) = {ICcnd_nEng_ip_mp} rpm\n";
        }
    }
}
