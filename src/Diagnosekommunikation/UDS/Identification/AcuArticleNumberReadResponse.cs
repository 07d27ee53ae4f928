/*
 * Wraps an article number read from the control unit as an identification response, reporting it
 * negative when the number is null or empty, and copying it onto the Acu model.
 */
namespace Diagnosekommunikation.UDS.Identification
{
    public class AcuArticleNumberReadResponse : IdentificationResponse
    {
        public string ArticleNumber { get; private set; }

        public AcuArticleNumberReadResponse(string articleNo)
        {
            ArticleNumber = articleNo;
        }

        /// <summary>
        /// An empty string counts as negative too, not only null.
        /// </summary>
        public override bool IsNegativeResponse()
        {
            return string.IsNullOrEmpty(ArticleNumber);
        }

        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.ArticleNumber = ArticleNumber;
        }

        public override string ToString()
        {
            return $"AcuArticleNumberRead positive response:\n" +
           $"Article number = {ArticleNumber}";
        }
    }
}
