/*
 * Inflates fragment_messages, shows one folder's messages through MessagesAdapter and offers a
 * Compose button. The adapter is also the list's scroll listener. Row subscriptions go into a
 * separate scope that is cleared when the view is destroyed. A binding on LoadMore.State shows the
 * loading state on the view.
 */
using System.Reactive.Disposables;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Messages;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Messages;

/// <summary>
/// One message folder: its messages, paged as the list reaches its end (MessagesAdapter), a row
/// opens the conversation and its delete button asks before deleting; Compose opens the editor.
/// </summary>
[NavigatableFragment(typeof(MessagesViewModel))]
public class MessagesFragment : BaseViewModelFragment2<MessagesViewModel>, INavigationItemHost
{
    /// <summary>
    /// Owned by the fragment and given to the adapter's rows; OnDestroyView clears it so that rows
    /// of a destroyed view stop listening.
    /// </summary>
    private readonly CompositeDisposable rows = new();
    private ListView list;
    private Button compose;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_messages, container, false);

        list = view.FindViewById<ListView>(Resource.Id.messages_list);
        var adapter = new MessagesAdapter(Context, ViewModel, rows);
        list.Adapter = adapter;
        // The same adapter object serves as the scroll listener, so it can page as the list
        // scrolls.
        list.SetOnScrollListener(adapter);

        compose = view.FindViewById<Button>(Resource.Id.messages_compose);
        compose.Text = Localizer.Localize("ComposeMessage");
        compose.Click += Compose_Click;

        // Whenever LoadMore changes state, the view redraws that state.
        Bindings.Add(this.SetBinding(() => ViewModel.LoadMore.State)
                         .WhenSourceChanges(() => view.ShowStateOf(ViewModel.LoadMore)));

        return view;
    }

    public override void OnDestroyView()
    {
        // The handler is detached so that a recreated view does not call it twice.
        compose.Click -= Compose_Click;
        rows.Clear();
        base.OnDestroyView();
    }

    private void Compose_Click(object sender, System.EventArgs e)
    {
        ViewModel.ComposeMessage();
    }
}
