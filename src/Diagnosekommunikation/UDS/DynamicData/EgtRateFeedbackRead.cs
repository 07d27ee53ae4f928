namespace Diagnosekommunikation.UDS.DynamicData
{
    public class EgtRateFeedbackReadRequest : UdsRequest
    {
        public EgtRateFeedbackReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            SubID = new byte[]
            {
                0x02, 0x38
            };
        }
    }

    public class EgtRateFeedbackReadResponse : DynamicDataResponse
    {
        public float EgtPositionRatioAnalogInput { get; private set; }

        public EgtRateFeedbackReadResponse(float egtPosition) : base()
        {
            EgtPositionRatioAnalogInput = egtPosition;
        }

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
