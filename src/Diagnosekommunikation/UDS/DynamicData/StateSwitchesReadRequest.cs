namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Represents a UDS request to read state switch signals from an Acu device using a dynamic data read operation.
    /// </summary>
    public class StateSwitchesReadRequest : UdsRequest
    {
        public StateSwitchesReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            // The two SubID bytes form the data identifier sent after the ReadDataByIdentifier
            // service ID.
            SubID = [0x02, 0x35];
        }
    }
}
