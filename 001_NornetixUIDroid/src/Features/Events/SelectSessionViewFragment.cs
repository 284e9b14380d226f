/*
 * A base for screens that list a view model's SessionItems in a plain ListView under the event
 * banner. The view is built in code, and the banner follows the view model's Event until ViewScope
 * ends. A CollectionChanged handler redraws the whole list on any change. The handler is added in
 * OnViewCreated and removed in OnDestroyView, so later changes do not reach the adapter of a
 * destroyed view. A tap runs the action of the item at the tapped position.
 */
using System.Collections.Specialized;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Events;

/// <summary>
/// Lists an event's sessions under the event banner, an "All" row first; tapping a row runs that
/// session's action.
/// </summary>
public abstract class SelectSessionViewFragment<TViewModel> : BaseViewModelFragment2<TViewModel>
    where TViewModel : SessionsListViewModel
{
    /// <summary>
    /// Null until OnCreateView. OnViewCreated reads it with the null-forgiving operator, relying on
    /// that order.
    /// </summary>
    private TopBannerView? banner;
    /// <summary>
    /// Null until OnCreateView. The change handler uses ?. so a change that arrives before then
    /// does nothing.
    /// </summary>
    private SessionsAdapter? adapter;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle? savedInstanceState)
    {
        var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
        root.AddView(banner = new TopBannerView(Context!));

        var list = new ListView(Context);
        list.Adapter = adapter = new SessionsAdapter(ViewModel);
        // The position indexes SessionItems directly. This holds because the adapter maps each
        // position to the item at the same index, with no extra rows.
        list.ItemClick += (sender, args) => ViewModel.SessionItems[args.Position].ExecuteAction();
        // The list fills the space left under the banner in the vertical root.
        root.AddView(list, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        return root;
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // The banner subscription is disposed with ViewScope.
        ViewModel.ObserveProperty(m => m.Event).Subscribe(banner!.SetEvent).InScopeOf(ViewScope);
        ((INotifyCollectionChanged)ViewModel.SessionItems).CollectionChanged += SessionItemsChanged;
    }

    public override void OnDestroyView()
    {
        ((INotifyCollectionChanged)ViewModel.SessionItems).CollectionChanged -= SessionItemsChanged;
        base.OnDestroyView();
    }

    /// <summary>
    /// Any kind of change, even a single insert, redraws every row.
    /// </summary>
    private void SessionItemsChanged(object? sender, NotifyCollectionChangedEventArgs e) => adapter?.NotifyDataSetChanged();

    private class SessionsAdapter : BaseAdapter
    {
        private readonly SessionsListViewModel model;

        public SessionsAdapter(SessionsListViewModel model)
        {
            this.model = model;
        }

        public override int Count => model.SessionItems.Count;

        /// <summary>
        /// Rows are drawn from model.SessionItems directly, so no item object is returned.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => null;

        /// <summary>
        /// The id is the position itself, so ids follow the current order of the list.
        /// </summary>
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = model.SessionItems[position];
            // A recycled row is reused when it is a TextView. Otherwise a new bare TextView is
            // made, since rows have no layout.
            var view = convertView as TextView ?? new TextView(parent.Context);
            view.Text = item.Title;
            // An empty Color gives black. Any other value is turned into a colour by HexAsColor.
            view.SetTextColor(string.IsNullOrEmpty(item.Color) ? Android.Graphics.Color.Black : item.Color.HexAsColor());
            return view;
        }
    }
}
