using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Evidence;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Features.Sponsors;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Evidence;

/// <summary>
/// The evidence posted in one speciality: the evidence rows (the related-evidence row the answer
/// lists use), the next page asked for when the last row shows, and a row's article on a tap.
/// </summary>
[NavigatableFragment(typeof(DashboardViewModel))]
public class DashboardFragment : BaseViewModelFragment2<DashboardViewModel>, INavigationItemHost
{
    private ListView list = null!;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_evidence_dashboard, container, false)!;
        list = view.FindViewById<ListView>(Resource.Id.evidence_list)!;
        list.Adapter = new AnswerEvidenceListAdapter(ViewModel.Evidence);
        list.ItemClick += List_ItemClick;
        list.Scroll += List_Scroll;
        return view;
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // The first page covers the screen while it loads; later pages load under the rows.
        Bindings.Add(this.SetBinding(() => ViewModel.Evidence.LoadMore.State)
            .WhenSourceChanges(() => View!.ShowMainLoadingOf(ViewModel.Evidence)));
    }

    public override void OnDestroyView()
    {
        list.ItemClick -= List_ItemClick;
        list.Scroll -= List_Scroll;
        base.OnDestroyView();
    }

    private void List_ItemClick(object? sender, AdapterView.ItemClickEventArgs e)
    {
        ObjectFactory.Instance.Get<INavigationService>().ShowArticle(ViewModel.Evidence.Items[e.Position]);
    }

    private void List_Scroll(object? sender, AbsListView.ScrollEventArgs e)
    {
        if (ViewModel.Evidence.HasMore && e.FirstVisibleItem + e.VisibleItemCount == e.TotalItemCount)
        {
            ViewModel.Evidence.LoadMore.ExecuteIfNotRunning();
        }
    }
}
