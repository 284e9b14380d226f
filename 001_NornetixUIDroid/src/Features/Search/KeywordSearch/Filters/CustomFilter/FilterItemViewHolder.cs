/*
 * Base class for the filter option rows. Initialize stores the view model and a callback that is
 * run when the filter state changes. The protected filter properties fetch their data again from
 * the view model on each access, so they always reflect its current state. Initialize has to run
 * before these properties or Bind are used.
 */
using System;
using System.Collections.Generic;

using Android.Views;

using AndroidX.RecyclerView.Widget;

using Nornetix.Core.Presentation.Search.KeywordSearch;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters;
using Nornetix.CrossCutting.Data;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public abstract class FilterItemViewHolder :
         RecyclerView.ViewHolder
    {
        private KeywordSearchViewModel ViewModel { get; set; }
        public Action OnFiltersStateChanged { get; private set; }
        protected bool IsInit { get; set; }
        protected Dictionary<string, FilterSection> AppliedFilters => ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.GetAppliedFilters();
        protected Dictionary<string, FilterSection> SelectedFilters => ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.GetSelectedFilters();
        /// <summary>
        /// The full type name is needed here because this namespace also ends in CustomFilter.
        /// </summary>
        protected global::Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters.CustomFilter CustomFilterParameters => ViewModel.SearchPanel.SearchParameters.CustomFilterParameters;

        public FilterItemViewHolder(
            View itemView) :
            base(itemView)
        {
            // Subclasses use this flag to build their child views only once for each holder
            // instance.
            IsInit = false;
        }

        public virtual void Initialize(
            Node node,
            KeywordSearchViewModel viewModel,
            Action onFiltersStateChanged)
        {
            this.ViewModel = viewModel;
            this.OnFiltersStateChanged = onFiltersStateChanged;
        }

        /// <summary>
        /// Subclasses refresh their views here from the current filter state, without rebuilding
        /// them.
        /// </summary>
        public abstract void Bind();
    }
}
