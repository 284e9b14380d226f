/*
 * String identifiers for the PDF and PubMed link kinds.
 */
namespace Nornetix.Core.Presentation.Articles
{
    public static class LinkType
    {
        public static readonly string Pdf = "pdf";
        public static readonly string Pubmed = "pubmed";
    }
}
