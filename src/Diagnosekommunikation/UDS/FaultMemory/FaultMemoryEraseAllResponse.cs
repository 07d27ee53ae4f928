/*
 * Result object for the fault-memory erase; it holds no values, so copying into the Acu model does
 * nothing and the text is fixed.
 */
namespace Diagnosekommunikation.UDS.FaultMemory
{
    public class FaultMemoryEraseAllResponse : IdentificationResponse
    {
        public FaultMemoryEraseAllResponse()
        {
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {

        }

        public override string ToString()
        {
            return $"FaultMemoryEraseAll positive response: DONE\n";
        }
    }
}
