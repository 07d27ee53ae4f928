namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Represents a UDS request to read SCR system values
    /// </summary>
    public class ScrSystemValuesReadRequest : UdsRequest
    {
        public ScrSystemValuesReadRequest() : base()
        {
            ServiceID = ServiceIdentifier.ReadDataByIdentifier;
            // These data identifier bytes fix the layout that the service's decode offsets expect.
            SubID = [0x02, 0x33];
        }
    }
}
