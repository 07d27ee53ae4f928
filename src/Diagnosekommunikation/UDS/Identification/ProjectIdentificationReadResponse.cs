/*
 * Carries the project ID and variant as decimal strings and writes both into the Acu model;
 * ToString prints them on two lines without a trailing newline.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class ProjectIdentificationReadResponse : IdentificationResponse
    {
        public string ProjectIdentification { get; private set; }
        public string ProjectVariant { get; private set; }

        public ProjectIdentificationReadResponse(string id, string variant)
        {
            ProjectIdentification = id;
            ProjectVariant = variant;
        }

        /// <summary>
        /// The two values come from separate four-byte fields of the same reply.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.ProjectIdentification = ProjectIdentification;
            acuModel.ProjectVariant = ProjectVariant;
        }

        public override string ToString()
        {
            return $"ProjectIdentificationRead positive response:\n" +
           $"Project ID = {ProjectIdentification}\n" +
           $"Project variant = {ProjectVariant}";
        }
    }
}
