/*
 * Holds the two timing values from a positive programming-session reply. Both properties are
 * private, so ToString is the only way they leave the object, and CopyValuesToAcuModel leaves the
 * model unchanged.
 */
namespace Diagnosekommunikation.UDS.Session
{
    public class ProgrammingSessionResponse : IdentificationResponse
    {
        private int P2 { get; }
        private int P2Star { get; }
        public ProgrammingSessionResponse(int p2, int p2star)
        {
            P2 = p2;
            P2Star = p2star;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // Session confirmation carries no readback data; nothing to store.
        }

        public override string ToString()
        {
            return $"ProgrammingSessionStart positive response:\n" +
                $"P2 = {P2}\n" +
                $",P2* = {P2Star}";
        }
    }
}
