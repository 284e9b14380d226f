using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.ContentFilter
{
    /// <summary>
    /// The content type buttons of a filters panel: one per content type of the panel's last result
    /// set, showing its name and count; a tap selects that type through the panel.
    /// </summary>
    public class ContentFilterAdapter : RecyclerView.Adapter
    {
        private readonly SearchFiltersPanel panel;

        public ContentFilterAdapter(SearchFiltersPanel panel)
        {
            this.panel = panel;
        }

        private System.Collections.Generic.List<SearchContentType> Types => panel.SearchParameters.ContentFilterParameters.SearchContentTypes;

        public override int ItemCount => Types.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = ContentFilterItemHolder.Create(parent);
            holder.ContentButtonClickHandler = (sender, args) =>
            {
                var position = holder.BindingAdapterPosition;
                if (position != RecyclerView.NoPosition)
                    panel.SelectContentType(Types[position]);
            };
            holder.ContentButton.Click += holder.ContentButtonClickHandler;
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var contentHolder = (ContentFilterItemHolder)holder;
            var type = Types[position];
            contentHolder.Bind($"{type.ContentName} ({type.NumberOfItems})");
            contentHolder.ContentButton.Selected = type.Selected;
        }
    }
}
