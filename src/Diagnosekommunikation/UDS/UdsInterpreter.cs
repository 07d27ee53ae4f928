/*
 * Declares an empty interpreter type with only a parameterless constructor.
 */
namespace Diagnosekommunikation.UDS
{
    public class UdsInterpreter
    {
        public UdsInterpreter() { }
    }
}
