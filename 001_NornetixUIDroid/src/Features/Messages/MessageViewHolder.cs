using System.Reactive.Disposables;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Messages;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages;

/// <summary>
/// Row of one message in the inbox: the sender's picture and name, the subject, the start of the
/// body and the date; unread messages show their subject in bold. Tapping the row opens the
/// message, the delete button asks before deleting it.
/// </summary>
public class MessageViewHolder : Java.Lang.Object, IViewHolder<Message>
{
    private readonly MessagesViewModel _viewModel;
    private readonly Context _context;
    private readonly CompositeDisposable _subscriptions;

    private ImageView _avatar;
    private TextView _sender;
    private TextView _subject;
    private TextView _body;
    private TextView _date;
    private View _deleteButton;
    private Message _message;

    public MessageViewHolder()
    {
    }

    public MessageViewHolder(MessagesViewModel viewModel, Context context, CompositeDisposable subscriptions)
    {
        _viewModel = viewModel;
        _context = context;
        _subscriptions = subscriptions;
    }

    public void Initialize(View view)
    {
        _avatar = view.FindViewById<ImageView>(Resource.Id.message_avatar);
        _sender = view.FindViewById<TextView>(Resource.Id.message_sender);
        _subject = view.FindViewById<TextView>(Resource.Id.message_subject);
        _body = view.FindViewById<TextView>(Resource.Id.message_body);
        _date = view.FindViewById<TextView>(Resource.Id.message_date);
        _deleteButton = view.FindViewById(Resource.Id.message_delete);

        // The handlers read the bound message when tapped, so a recycled row acts on its current
        // message.
        view.Click += (sender, args) => _viewModel?.ShowMessage.Execute(_message);
        _deleteButton.Click += (sender, args) => _viewModel?.DeleteMessage.Execute(_message);
    }

    public void UpdateData(Message model)
    {
        _message = model;

        _sender.Text = $"{model.FromUserFirstname} {model.FromUserLastname}".Trim();
        _subject.Text = model.MessageSubject;
        _subject.SetTypeface(null, model.IsRead == false ? TypefaceStyle.Bold : TypefaceStyle.Normal);
        _body.Text = model.MessageBody;
        _date.Text = model.CreatedOn?.ToLocalTime().ToString("g") ?? string.Empty;
        _avatar.SetImageBitmapFromUrlOrDefault(model.FromUserProfilePicture);
    }
}
