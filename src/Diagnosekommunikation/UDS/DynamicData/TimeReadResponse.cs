


/*
 * Holds the two runtime values decoded by TimeReadService. It copies them unchanged to an Acu
 * model and formats them for display, with the second value converted to hours only in the text.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class TimeReadResponse : DynamicDataResponse
    {
        public float CE_tiEngHrsRaw_mp { get; private set; }
        public float LL_tiEngRunTot_mp { get; private set; }

        public TimeReadResponse(float runtimeCan, float runtimeSystem)
        {
            CE_tiEngHrsRaw_mp = runtimeCan;
            LL_tiEngRunTot_mp = runtimeSystem;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.CE_tiEngHrsRaw_mp = CE_tiEngHrsRaw_mp;
            acuModel.LL_tiEngRunTot_mp = LL_tiEngRunTot_mp;
        }

        public override string ToString()
        {
            // The division by 3600 affects only the printed text, and it is a float division. For
            // example, 5400 is shown as 1.5 h while the property and the Acu model keep 5400.
            return string.Format("TimeRead positive response:\n" +
                "Engine runtime CAN = {0} s\n" +
                "Engine runtime system = {1} h\n", CE_tiEngHrsRaw_mp, LL_tiEngRunTot_mp / 3600);
        }
    }
}
