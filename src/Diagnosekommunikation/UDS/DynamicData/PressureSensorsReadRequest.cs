namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Represents a UDS request to read pressure sensor data from a dynamic data stream.
    /// </summary>
    public class PressureSensorsReadRequest : UdsRequest
    {
        public PressureSensorsReadRequest()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            // These data identifier bytes fix the layout that the service's decode offsets expect.
            SubID = [0x02, 0x1A];
        }
    }
}
