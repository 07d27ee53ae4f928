/*
 * Holds the programming date text formatted by the service and stores it in the Acu model's
 * ProgrammingDate field when copied; ToString prints it under a header.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class ProgrammingDateReadResponse : IdentificationResponse
    {
        public string ProgrammingDate { get; private set; }

        public ProgrammingDateReadResponse(string progDate)
        {
            ProgrammingDate = progDate;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.ProgrammingDate = ProgrammingDate;
        }

        public override string ToString()
        {
            return $"ProgrammingDateRead positive response:\n" +
           $"Programming date = {ProgrammingDate}";
        }
    }
}
