/*
 * Holds a quality sensor reply fixed at construction: a concentration float, a 32-bit unsigned
 * type code and a temperature float. CopyValuesToAcuModel writes all three into the Acu model
 * under the same names, and ToString formats them with percent and degree labels.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class AdBlueQualitySensorReadResponse : DynamicDataResponse
    {
        public float CA_Urea_Concentration_mp { get; private set; }
        public UInt32 CA_Urea_Type_mp { get; private set; }
        public float CA_Urea_Temperature_mp { get; private set; }

        public AdBlueQualitySensorReadResponse(float ureaConcentration, UInt32 ureaType, float ureaTemperature)
        {
            CA_Urea_Concentration_mp = ureaConcentration;
            CA_Urea_Type_mp = ureaType;
            CA_Urea_Temperature_mp = ureaTemperature;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.CA_Urea_Concentration_mp = CA_Urea_Concentration_mp;
            acuModel.CA_Urea_Type_mp = CA_Urea_Type_mp;
            acuModel.CA_Urea_Temperature_mp = CA_Urea_Temperature_mp;
        }

        public override string ToString()
        {
            // The type code is printed as its raw number, and the floats follow the current
            // culture's number formatting.
            return String.Format("AdBlueQualitySensorRead positive response:\n" +
                "Urea concentration = {0} %\n" +
                "Urea type = {1} \n" +
                "Urea temperature at dosing unit = {2} °C", CA_Urea_Concentration_mp, CA_Urea_Type_mp, CA_Urea_Temperature_mp);
        }
    }
}
