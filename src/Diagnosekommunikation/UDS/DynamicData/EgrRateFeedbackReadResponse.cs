/*
 * Holds the three EGR feedback values decoded by EgrRateFeedbackReadService, copies them into the
 * Acu model and formats them as a multi-line report.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EgrRateFeedbackReadResponse : DynamicDataResponse
    {
        public float CE_rAgrActRaw_mp { get; private set; }
        public float ICcnd_rAgrAct_ia_mp { get; private set; }
        public float ICcnd_facEgr_ip_mp { get; private set; }

        /// <summary>
        /// Parameters map in order: egrPositionCan to CE_rAgrActRaw_mp, egrPositionIa to
        /// ICcnd_rAgrAct_ia_mp, and egrFactor to ICcnd_facEgr_ip_mp. Only the constructor writes
        /// the private setters.
        /// </summary>
        public EgrRateFeedbackReadResponse(float egrPositionCan, float egrPositionIa, float egrFactor):base()
        {
            CE_rAgrActRaw_mp = egrPositionCan;
            ICcnd_rAgrAct_ia_mp = egrPositionIa;
            ICcnd_facEgr_ip_mp = egrFactor;
        }

        /// <summary>
        /// Overwrites the three same-named members of the given Acu with this reading.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.CE_rAgrActRaw_mp = CE_rAgrActRaw_mp;
            acuModel.ICcnd_rAgrAct_ia_mp = ICcnd_rAgrAct_ia_mp;
            acuModel.ICcnd_facEgr_ip_mp = ICcnd_facEgr_ip_mp;
        }

        public override string ToString()
        {
            return $"EgrRateFeedbackRead positive response:\n" +
                $"EGR valve position ratio (CAN) = {CE_rAgrActRaw_mp} %\n" +
                $"EGR valve position ratio (IA) = {ICcnd_rAgrAct_ia_mp} %\n" +
                $"EGR factor = {ICcnd_facEgr_ip_mp}\n";
        }
    }
}
