/*
 * Carries the single exhaust gas throttle position ratio read by EgtRateFeedbackReadService,
 * copies it into the Acu model and prints it as a percentage line.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EgtRateFeedbackReadResponse : DynamicDataResponse
    {
        public float EgtPositionRatioAnalogInput { get; private set; }

        public EgtRateFeedbackReadResponse(float egtPosition) : base()
        {
            EgtPositionRatioAnalogInput = egtPosition;
        }

        /// <summary>
        /// Writes the one value into Acu.EgtPositionRatioAnalogInput.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.EgtPositionRatioAnalogInput = EgtPositionRatioAnalogInput;
        }

        public override string ToString()
        {
            return $"EgtRateFeedbackRead positive response:\n" +
                $"Exhaust gas throttle position ratio (IA) = {EgtPositionRatioAnalogInput} %\n";
        }
    }
}
