/*
 * One PubMed search result: identifiers, title, authors, source names, four publication dates,
 * volume, issue, page range and abstract. PmcId, Volume, Issue, FirstPage and LastPage are
 * nullable, while PubmedId is a plain int.
 */
namespace Nornetix.Core.BusinessLogic.Pubmed;
public class SearchResultItem
{
    public int PubmedId { get; set; }
    public int? PmcId { get; set; }
    public ComplexId[] OtherIds { get; set; }
    public string Title { get; set; }
    public Author[] Authors { get; set; }
    public string Source { get; set; }
    public string SourceShort { get; set; }
    public PubDate IssueDate { get; set; }
    public PubDate CreationDate { get; set; }
    public PubDate PublishingDate { get; set; }
    public PubDate EPublishingDate { get; set; }
    public int? Volume { get; set; }
    public int? Issue { get; set; }
    public int? FirstPage { get; set; }
    public int? LastPage { get; set; }
    public string Abstract { get; set; }
}
