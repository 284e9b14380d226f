/*
 * Base fragment for screens that show a menu view model as a vertical list, with optional header
 * and footer views around the menu entries. OnCreateView builds the RecyclerView and, when the
 * view model is refreshable, wraps it in a pull-to-refresh layout. OnViewCreated then attaches the
 * header, menu and footer adapters and binds load state, menu tree and refresh. Subclasses can
 * supply their own menu adapter through CreateAdapter.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Menus;
using Nornetix.UI.Droid.BindingHelpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Menus;

public abstract class MenuViewFragment<T> : BaseViewModelFragment2<T>, INavigationItemHost where T : MenuViewModel
{
    private SimpleViewAdapter headerAdapter;
    private SimpleViewAdapter footerAdapter;
    private GenericMenuAdapter adapter;
    private RecyclerView recyclerView;
    private SwipeRefreshLayout refreshLayout;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        recyclerView = new RecyclerView(container.Context)
        {
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent),
            HasFixedSize = true,
        };

        recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context, LinearLayoutManager.Vertical, false));

        // The returned root is the refresh layout when there is one, otherwise the list itself,
        // and in both cases it is wrapped by MakeRelative.
        View view = recyclerView;
        if (ViewModel.Refreshable)
        {
            refreshLayout = recyclerView.MakeRefreshable();
            view = refreshLayout;
        }
        
        return view.MakeRelative();
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // Header, menu and footer adapters are chained in that order. With isolated view types
        // turned off, items of the same view type from different adapters share one pool of
        // recycled holders.
        recyclerView.SetAdapter(new ConcatAdapter(
            new ConcatAdapter.Config.Builder()
                .SetIsolateViewTypes(false)
                .Build(),
            headerAdapter = new SimpleViewAdapter(Resource.Layout.layout_empty),
            adapter = CreateAdapter(),
            footerAdapter = new SimpleViewAdapter(Resource.Layout.layout_list_footer_common)
        ));

        Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
            .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
        
        Bindings.Add(this.SetBinding(() => ViewModel.Menu)
            .WhenSourceChanges(RefreshMenu));

        // Refreshable is read again here. refreshLayout is only non-null if Refreshable was true
        // when OnCreateView ran.
        if (ViewModel.Refreshable)
        {
            Bindings.Add(new RefreshLayoutBinding(refreshLayout, ViewModel.Refresh));
        }
    }

    /// <summary>
    /// This only works after OnViewCreated, because headerAdapter and footerAdapter are created
    /// there and are null before that.
    /// </summary>
    public void SetHeader(View header)
    {
        headerAdapter.View = header;
    }

    public void SetFooter(View footer)
    {
        footerAdapter.View = footer;
    }

    protected virtual GenericMenuAdapter CreateAdapter() => new GenericMenuAdapter();

    /// <summary>
    /// Every change to Menu replaces the whole tree in the menu adapter.
    /// </summary>
    private void RefreshMenu()
    {
        adapter.SetTree(ViewModel.Menu);
    }
}
