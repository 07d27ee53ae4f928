/*
 * Carries the software build string and writes it into the Acu model's SoftwareBuild field;
 * ToString labels it with its own header text.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class SoftwareBuildReadResponse : IdentificationResponse
    {
        public string SoftwareBuild { get; private set; }

        public SoftwareBuildReadResponse(string swBuild)
        {
            SoftwareBuild = swBuild;
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.SoftwareBuild = SoftwareBuild;
        }

        public override string ToString()
        {
            return $"ApplicationSoftwareIdentificationRead positive response:\n" + 
           $"Software build = {SoftwareBuild}";
        }
    }
}
