/*
 * Builds the new-message screen in code as a vertical stack: recipient label, "To" search field,
 * receiver list and the compose input. Typing in the search field runs the view model's Search,
 * which fills Receivers. The list pages through Receivers as it scrolls, and a tapped receiver
 * becomes Recipient. The label follows Recipient through a subscription held in the fragment's
 * Subscriptions.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Reply;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.Messages;

/// <summary>
/// A new message: the recipient (given by the screen that opened it, or picked from the receivers
/// a typed name finds), then subject, body, attachments and Send (ComposeMessageInputView).
/// </summary>
[NavigatableFragment(typeof(MessageEditorViewModel))]
[KeepModelAlive]
public class MessageEditorFragment : BaseViewModelFragment2<MessageEditorViewModel>, INavigationItemHost
{
    /// <summary>
    /// Kept in a field so that the item click can read the tapped receiver by position.
    /// </summary>
    private InfiniteCollectionExAdapter<UserInfo, InfiniteCollectionEx<UserInfo>, ReceiverViewHolder> receivers;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };

        var recipient = new TextView(Context);
        // Null shows an empty label, and Trim drops the gap a missing name leaves, e.g. "Ana "
        // becomes "Ana".
        ViewModel.Recipient.Value
            .Subscribe(user => recipient.Text = user == null ? string.Empty : $"{user.FirstName} {user.LastName}".Trim())
            .InScopeOf(Subscriptions);
        layout.AddView(recipient, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        var search = new EditText(Context) { Hint = "To" };
        // Every text change starts a new search with the whole field's text.
        search.TextChanged += async (sender, args) => await ViewModel.Search(search.Text);
        layout.AddView(search, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        var list = new ListView(Context);
        list.Adapter = receivers = new InfiniteCollectionExAdapter<UserInfo, InfiniteCollectionEx<UserInfo>, ReceiverViewHolder>(ViewModel.Receivers, Resource.Layout.ListItemText);
        // A picked receiver becomes the recipient, and the search closes.
        list.ItemClick += (sender, args) =>
        {
            // The receiver is read before Reset, while the list still holds it.
            ViewModel.Recipient.Set(receivers[args.Position]);
            ViewModel.StopSearch();
            ViewModel.Receivers.Reset();
        };
        list.Scroll += (sender, args) =>
        {
            // Loads the next page when the last row is on screen, e.g. first 10 + visible 5 ==
            // total 15. The Count > 0 check keeps an empty list, where 0 + 0 == 0, from asking for
            // more.
            if (args.FirstVisibleItem + args.VisibleItemCount == args.TotalItemCount && ViewModel.Receivers.HasMore && ViewModel.Receivers.Count > 0)
                ViewModel.LoadMore.ExecuteIfNotRunning();
        };
        layout.AddView(list, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        var compose = new ComposeMessageInputView(Context);
        compose.BindWith(ViewModel, Subscriptions);
        // Height 0 with weight 1 gives the compose input all the height left over.
        layout.AddView(compose, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));

        return layout;
    }

    /// <summary>
    /// A receiver row: the person's name.
    /// </summary>
    public class ReceiverViewHolder : Java.Lang.Object, IViewHolder<UserInfo>
    {
        private TextView text;

        public void Initialize(View view)
        {
            text = view.FindViewById<TextView>(Resource.Id.TextItem);
        }

        public void UpdateData(UserInfo model)
        {
            // Trimmed like the recipient label, so a missing part leaves no stray space.
            text.Text = $"{model.FirstName} {model.LastName}".Trim();
        }
    }
}
