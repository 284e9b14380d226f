/*
 * One deck row of the deck master. Create inflates it, the constructor wires its four buttons
 * once, and Initialize takes an Item from the tree node and fills the texts. Initialize then shows
 * either Retake or the three take buttons, depending on whether the deck is completed. Every
 * button runs its command through Execute, which checks CanExecute first.
 */
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Cards.DeckMaster;

namespace Nornetix.UI.Droid.Features.Cards.PersonalDeckMaster;

/// <summary>
/// One deck: title, code, card counts and mastery, with buttons to take its new and due cards or
/// to retake it once completed.
/// </summary>
public class DeckMasterItemViewHolder : RecyclerView.ViewHolder
{
    /// <summary>
    /// Null until the first Initialize; a tap before then passes null to Execute, which does
    /// nothing.
    /// </summary>
    private Item item;

    public TextView Title { get; }
    public TextView Code { get; }
    public TextView Cards { get; }
    public TextView Mastery { get; }
    public TextView NewCards { get; }
    public TextView DueCards { get; }
    public TextView FutureCards { get; }
    public Button TakeNewAndDue { get; }
    public Button TakeNew { get; }
    public Button TakeDue { get; }
    public Button Retake { get; }

    public DeckMasterItemViewHolder(View itemView) : base(itemView)
    {
        Title = itemView.FindViewById<TextView>(Resource.Id.title);
        Code = itemView.FindViewById<TextView>(Resource.Id.code);
        Cards = itemView.FindViewById<TextView>(Resource.Id.numberOfCards);
        Mastery = itemView.FindViewById<TextView>(Resource.Id.mastery);
        NewCards = itemView.FindViewById<TextView>(Resource.Id.newCards);
        DueCards = itemView.FindViewById<TextView>(Resource.Id.dueCards);
        FutureCards = itemView.FindViewById<TextView>(Resource.Id.futureCards);
        TakeNewAndDue = itemView.FindViewById<Button>(Resource.Id.takeNewAndDue);
        TakeNew = itemView.FindViewById<Button>(Resource.Id.takeNew);
        TakeDue = itemView.FindViewById<Button>(Resource.Id.takeDue);
        Retake = itemView.FindViewById<Button>(Resource.Id.retake);

        // The handlers read the item bound at tap time, so a recycled row runs its current deck's
        // commands.
        TakeNewAndDue.Click += (sender, args) => Execute(item?.TakeNewAndDue);
        TakeNew.Click += (sender, args) => Execute(item?.TakeNew);
        TakeDue.Click += (sender, args) => Execute(item?.TakeDue);
        Retake.Click += (sender, args) => Execute(item?.Retake);
    }

    public static DeckMasterItemViewHolder Create(ViewGroup parent)
    {
        return new DeckMasterItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.personal_deck_item, parent, false));
    }

    public void Initialize(Node node)
    {
        item = node.GetData<Item>();

        Title.Text = item.Title;
        Code.Text = item.Code;
        Cards.Text = item.NumberOfCards.ToString();
        Mastery.Text = $"{item.MasteryPercent}%";
        NewCards.Text = item.NewCardsCount.ToString();
        DueCards.Text = item.DueCardsCount.ToString();
        FutureCards.Text = item.FutureCardsCount.ToString();

        // Completed picks the buttons: a completed deck shows only Retake, and an open deck shows
        // the three take buttons and hides Retake.
        Retake.Visibility = item.Completed ? ViewStates.Visible : ViewStates.Gone;
        TakeNewAndDue.Visibility = item.Completed ? ViewStates.Gone : ViewStates.Visible;
        TakeNew.Visibility = item.Completed ? ViewStates.Gone : ViewStates.Visible;
        TakeDue.Visibility = item.Completed ? ViewStates.Gone : ViewStates.Visible;
    }

    /// <summary>
    /// Runs a command only when it is non-null and CanExecute(null) is true; a null or disabled
    /// command makes the tap do nothing.
    /// </summary>
    private static void Execute(ICommand command)
    {
        if (command?.CanExecute(null) == true)
            command.Execute(null);
    }
}
