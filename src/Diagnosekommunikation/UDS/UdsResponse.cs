/*
 * Base reply types. IsNegativeResponse is false unless overridden. Both abstract subclasses
 * require CopyValuesToAcuModel.
 */
namespace Diagnosekommunikation.UDS
{
    public abstract class UdsResponse
    {
        public virtual bool IsNegativeResponse() { return false; }
    }

    public abstract class DynamicDataResponse : UdsResponse { public abstract void CopyValuesToAcuModel(Acu acuModel); }

    public abstract class IdentificationResponse : UdsResponse { public abstract void CopyValuesToAcuModel(Acu acuModel); }


}
