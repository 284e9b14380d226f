/*
 * Inflates fragment_messages_submenu and lists the folders as plain text rows built by Rows from
 * ViewModel.Items. A tap maps the row's position back to Items and opens that folder's type;
 * Compose starts a new message. The adapter is rebuilt when IsLoaded changes, so the inbox title
 * picks up UnreadCount. A second binding shows the Load command's state.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.Messages.Enums;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Messages;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Messages;

/// <summary>
/// The messages menu: one row per folder (Inbox with the unread count), a tap opens that folder;
/// Compose opens the message editor.
/// </summary>
[NavigatableFragment(typeof(MessagesSubmenuViewModel))]
public class MessagesSubmenuFragment : BaseViewModelFragment2<MessagesSubmenuViewModel>, INavigationItemHost
{
    private ListView list;
    private Button compose;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_messages_submenu, container, false);

        list = view.FindViewById<ListView>(Resource.Id.messages_submenu_list);
        // The first adapter is built from whatever Items holds when the view is made.
        list.Adapter = new ArrayAdapter(Context, Resource.Layout.ListItemText, Resource.Id.TextItem, (System.Collections.IList)Rows());
        list.ItemClick += List_ItemClick;

        compose = view.FindViewById<Button>(Resource.Id.messages_compose);
        compose.Text = Localizer.Localize("ComposeMessage");
        compose.Click += Compose_Click;

        // The inbox row shows the unread count once it is loaded.
        Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded)
                         .WhenSourceChanges(() => list.Adapter = new ArrayAdapter(Context, Resource.Layout.ListItemText, Resource.Id.TextItem, (System.Collections.IList)Rows())));
        // Whenever the Load command changes state, the view shows that state.
        Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                         .WhenSourceChanges(() => view.ShowStateOf(ViewModel.Load)));

        return view;
    }

    /// <summary>
    /// Only the inbox row gets a count, and only above zero, e.g. "Inbox" with 3 unread becomes
    /// "Inbox (3)". At 0 it shows the plain title.
    /// </summary>
    private string[] Rows() =>
        ViewModel.Items.Select(x => x.MessageType == MessageType.Inbox && ViewModel.UnreadCount > 0 ? $"{x.Title} ({ViewModel.UnreadCount})" : x.Title).ToArray();

    public override void OnDestroyView()
    {
        list.ItemClick -= List_ItemClick;
        compose.Click -= Compose_Click;
        base.OnDestroyView();
    }

    private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {
        // Rows are built from Items in the same order, so the clicked position indexes Items
        // directly.
        ViewModel.ShowMessages(ViewModel.Items[e.Position].MessageType);
    }

    private void Compose_Click(object sender, System.EventArgs e)
    {
        ViewModel.ComposeMessage();
    }
}
