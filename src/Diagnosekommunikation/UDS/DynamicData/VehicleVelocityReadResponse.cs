
/*
 * Holds the three vehicle velocity values decoded by VehicleVelocityReadService. It copies them
 * one to one into the Acu members of the same name and formats them as text in km/h.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class VehicleVelocityReadResponse : DynamicDataResponse
    {
        public float CE_vVehRaw_mp { get; private set; }
        public float ICcnd_vVeh_ip_mp { get; private set; }
        public float ICcnd_vVeh_ia_mp { get; private set; }

        /// <summary>
        /// The arguments are positional floats and must be passed in the same order as the service
        /// decodes them: CAN value, then PWM, then IA.
        /// </summary>
        public VehicleVelocityReadResponse(float velocityCan, float velocityPwm, float velocityIa)
        {
            CE_vVehRaw_mp = velocityCan;
            ICcnd_vVeh_ip_mp = velocityPwm;
            ICcnd_vVeh_ia_mp = velocityIa;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.CE_vVehRaw_mp = CE_vVehRaw_mp;
            acuModel.ICcnd_vVeh_ip_mp = ICcnd_vVeh_ip_mp;
            acuModel.ICcnd_vVeh_ia_mp = ICcnd_vVeh_ia_mp;
        }

        public override string ToString()
        {
            // Values are printed unscaled with the current culture's number format.
            return string.Format("VehicleVelocityRead positive response:\n" +
            "Vehicle velocity (CAN) = {0} km/h\n" +
            "Vehicle velocity (PWM) = {1} km/h\n" +
            "Vehicle velocity (IA) = {2} km/h\n",CE_vVehRaw_mp, ICcnd_vVeh_ip_mp, ICcnd_vVeh_ia_mp);
        }
    }
}
