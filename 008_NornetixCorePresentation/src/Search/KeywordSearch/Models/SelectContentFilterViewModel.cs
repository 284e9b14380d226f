/*
 * Single-choice picker over search content types. Each SearchContentType is wrapped in
 * FormattedSearchContentType, which compares by TypeId and formats itself as a count and a name.
 * The list starts with an Undefined entry whose selection is ignored. Picking any other entry
 * clears Selected on every item in the data source and then marks the chosen one, so at most one
 * listed type is selected. The subscription lasts as long as the given scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters;
using ContentTypes = System.Collections.Generic.List<Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters.SearchContentType>;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models;
public class SelectContentFilterViewModel : SelectFieldViewModel<SelectContentFilterViewModel.FormattedSearchContentType>
{
    public class FormattedSearchContentType : ILocalizable
    {
        private readonly SearchContentType searchContentType;
        public SearchContentType Origin => searchContentType;

        /// <summary>
        /// Sentinel with TypeId -1 that stands for no choice; it is a single shared instance.
        /// </summary>
        public static FormattedSearchContentType Undefined { get; } =
            new(new SearchContentType()
                { TypeId = -1, ContentName = "undefined" });

        public FormattedSearchContentType(SearchContentType searchContentType)
        {
            this.searchContentType = searchContentType;
        }

        /// <summary>
        /// Equality uses TypeId only, so two wrappers around different objects with the same TypeId
        /// are equal; GetHashCode hashes the same field.
        /// </summary>
        protected bool Equals(FormattedSearchContentType other) =>
            Equals(searchContentType.TypeId, other.searchContentType.TypeId);

        public override bool Equals(object? obj) =>
            !(obj is null) && (this == obj || (obj.GetType() == this.GetType() && Equals((FormattedSearchContentType)obj)));

        /// <summary>
        /// A wrapper with a null SearchContentType hashes to 0.
        /// </summary>
        public override int GetHashCode() =>
            searchContentType?.TypeId.GetHashCode()  ??  0;

        /// <summary>
        /// With NumberOfItems 12 and ContentName "Cases" this returns "12 Cases"; the "All" entry
        /// returns just its name, with no count.
        /// </summary>
        public string ToLocalizedString()
        {
            if (searchContentType.ContentName != "All")
            {
                return $"{searchContentType.NumberOfItems} {searchContentType.ContentName}";
            }

            return searchContentType.ContentName ?? "";
        }
    }

    public SelectContentFilterViewModel(ContentTypes contentTypes, CompositeDisposable scope)
        : base(d => d.FirstOrUndefined())
    {
        DataSource = new DataSource<FormattedSearchContentType>(FormattedSearchContentType.Undefined, contentTypes.Select(x => new FormattedSearchContentType(x)).ToArray());

        Value.Subscribe(v =>
        {
            // With no operator overload, == compares references here, which works because
            // Undefined is a single shared instance.
            if (v == FormattedSearchContentType.Undefined)
            {
                return;
            }

            // Clears every item first so that only the newly chosen type stays marked.
            DataSource.Items.ForEach(x => x.Origin.Selected = false);
            v.Origin.Selected = true;
        }).InScopeOf(scope);
    }

}
