/*
 * Defines the article metadata shapes (ids, journals, contributors, references and dates) and a
 * service that passes every search, autocomplete, abstract and full-article request straight on to
 * the injected HTTP service. Each overload without a token passes CancellationToken.None, so those
 * calls cannot be cancelled. The ToString overrides build readable debug text. They call Select on
 * their arrays, so the arrays must be non-null when the text is built.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Pubmed
{
    public class Author
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Initials { get; set; }
        public string Email { get; set; }
    }
    public class DocumentFullInfo : ArticleMeta
    {
        public JournalMeta Journal { get; set; }
        public string FullText { get; set; }
    }
    public class DocumentShortInfo : ArticleMeta
    {
        public JournalMeta Journal { get; set; }
        public string Abstract { get; set; }
    }
    public class ComplexId
    {
        public string Type { get; set; }
        public string Id { get; set; }
        public override string ToString()
        {
            // Gives "#<Id> (<Type>)". For example, Id "123" with Type "pmc" gives "#123 (pmc)".
            // Xref and Reference inherit this form.
            return string.Format("#{0} ({1})", Id, Type);
        }
    }
    public class JournalMeta
    {
        public ComplexId[] Ids { get; set; }
        public PublishingDate IssueDate { get; set; }
        public string Title { get; set; }
        public string Abbreviation { get; set; }

        public override string ToString()
        {
            // Joins the text of each id with ", " and then adds the title, giving for example "#1
            // (issn), #2 (nlm): Some Journal".
            return string.Format("{0}: {1}", string.Join(", ", Ids.Select(x => x.ToString())), Title);
        }
    }
    public class ArticleMeta
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public Contributor[] Contributors { get; set; }
        public Reference[] References { get; set; }
        public int? FirstPage { get; set; }
        public int? LastPage { get; set; }
        public int? Volume { get; set; }
        public int? Issue { get; set; }
        public string SelfLink { get; set; }
        public ComplexId[] OtherIds { get; set; }
        public string[] Keywords { get; set; }
        public PublishingDate[] PublishingDates { get; set; }

        public override string ToString()
        {
            // The placeholder order differs from the argument order: {3} is Title, {2} is Id, {0}
            // is the contributor list and {1} is the reference list. Each contributor and
            // reference gets its own tab-indented line.
            return string.Format("{3} #{2}\nContributors:\n\t{0}\nReferences:\n\t{1}", string.Join("\n\t", Contributors.Select(x => x.ToString())),
                        string.Join("\n\t", References.Select(x => x.ToString())), Id, Title);
        }
    }
    public class Contributor
    {
        public string Name { get; set; }
        public string Initials { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public Xref[] References { get; set; }
        public override string ToString()
        {
            // {1} is Name, {2} is Surname and {0} is the joined references. For example, this
            // gives "Ann Lee ref. to #a1 (aff)".
            return string.Format("{1} {2} ref. to {0}", string.Join(", ", References.Select(x => x.ToString())), Name, Surname);
        }
    }
    public class Xref : ComplexId
    {

    }
    public class Reference : Xref
    {
        public string Text { get; set; }
        public override string ToString()
        {
            // Adds the reference text after the inherited "#Id (Type)" form, giving for example
            // "#r1 (ref): Some citation".
            return base.ToString() + ": " + Text;
        }
    }
    public class PublishingDate : PubDate
    {
        public string Type { get; set; }
    }
    public class PubDate
    {
        public int Year { get; set; }
        public int? Month { get; set; }
        public int? Day { get; set; }
        public int? Hours { get; set; }
        public int? Minutes { get; set; }

        /// <summary>
        /// Prints the parts from year downward and stops at the first missing one, so a day is
        /// never printed without a month. For example, Year 2020, Month 3, Day 5, Hours 9 and no
        /// Minutes gives "2020 Mar 5 9".
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            result.Append(Year);
            if (Month.HasValue)
            {
                // The month name comes from the invariant culture, so the output does not depend
                // on the device language.
                result.Append(" ").Append(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(Month.Value));
                if (Day.HasValue)
                {
                    result.Append(" ").Append(Day.Value);
                    if (Hours.HasValue)
                    {
                        result.Append(" ").Append(Hours.Value);
                        if (Minutes.HasValue)
                        {
                            result.Append(":").Append(Minutes.Value);
                        }
                    }
                }
            }
            return result.ToString();
        }
    }

    /// <summary>
    /// Holds no state other than the injected HTTP service. Every member forwards to it and returns
    /// its result unchanged.
    /// </summary>
    public class PubmedService : IPubmedService
    {
        private readonly IPubmedHttpService _service;

        public PubmedService(IPubmedHttpService service)
        {
            _service = service;
        }

        #region IPubmedService implementation
        /// <summary>
        /// Same as the token overload below, but with CancellationToken.None, so this request runs
        /// until the HTTP service finishes.
        /// </summary>
        public async Task<TakeResult<SearchResultItem>> Search(string query, TakeOptions options)
        {
            return await _service.Search(query, options, CancellationToken.None);
        }

        public async Task<TakeResult<SearchResultItem>> Search(string query, TakeOptions options, CancellationToken ct)
        {
            return await _service.Search(query, options, ct);
        }

        public async Task<string[]> Autocomplete(string query)
        {
            return await _service.Autocomplete(query, CancellationToken.None);
        }

        public async Task<string[]> Autocomplete(string query, CancellationToken ct)
        {
            return await _service.Autocomplete(query, ct);
        }

        public async Task<DocumentShortInfo> GetAbstract(int pmid)
        {
            return await _service.GetAbstract(pmid, CancellationToken.None);
        }

        public async Task<DocumentShortInfo> GetAbstract(int pmid, CancellationToken ct)
        {
            return await _service.GetAbstract(pmid, ct);
        }

        public async Task<DocumentFullInfo> GetFullArticle(int pmcid)
        {
            return await _service.GetFullArticle(pmcid, CancellationToken.None);
        }

        public async Task<DocumentFullInfo> GetFullArticle(int pmcid, CancellationToken ct)
        {
            return await _service.GetFullArticle(pmcid, ct);
        }
        #endregion
    }
}
