/*
 * Holds one pump-feedback reply as four values fixed at construction: a float, a 32-bit unsigned
 * state code, a second float and a single byte. CopyValuesToAcuModel writes each value to the Acu
 * member of the same name, and ToString labels them for display.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AdBluePumpFeedbackReadResponse : DynamicDataResponse
    {
        public float ICcnd_nPmp_ip_mp { get; private set; }
        /// <summary>
        /// ToString prints this as its raw number; nothing here maps it to named states.
        /// </summary>
        public UInt32 CA_stDosUntPmpFb_mp { get; private set; }
        public float CA_mfRedFb_mp { get; private set; }
        public byte LL_stHeater_mp { get; private set; }

        public AdBluePumpFeedbackReadResponse(float pumpSpeed, UInt32 dosingUnitState, float massflowReductantFeedback, byte heaterState)
        {
            ICcnd_nPmp_ip_mp = pumpSpeed;
            CA_stDosUntPmpFb_mp = dosingUnitState;
            CA_mfRedFb_mp = massflowReductantFeedback;
            LL_stHeater_mp = heaterState;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.ICcnd_nPmp_ip_mp = ICcnd_nPmp_ip_mp;
            acuModel.CA_stDosUntPmpFb_mp = CA_stDosUntPmpFb_mp;
            acuModel.CA_mfRedFb_mp = CA_mfRedFb_mp;
            acuModel.LL_stHeater_mp = LL_stHeater_mp;
        }

        public override string ToString()
        {
            string str = "AdBluePumpFeedbackRead positive response:\n" +
                "Pump feedback = {0} rpm\n" +
                "Dosing unit state = {1} \n" +
                "Reductant massflow feedback = {2} ml/h\n" +
                "Heater State = {3}";
            return string.Format(str, ICcnd_nPmp_ip_mp, CA_stDosUntPmpFb_mp, CA_mfRedFb_mp, LL_stHeater_mp);
        }
    }
}
