/*
 * The deck master's statistics row. Create inflates it together with the model, and the
 * constructor wires the hide-completed switch to the model. Initialize writes a node's
 * CardsStatistic into the text views and sets the switch from the model.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Cards.DeckMaster;

namespace Nornetix.UI.Droid.Features.Cards.PersonalDeckMaster;

/// <summary>
/// Statistics header of the deck master: share of cards taken, average mastery, cards taken and
/// pending, and the switch hiding completed decks.
/// </summary>
public class DeckMasterHeaderViewHolder : RecyclerView.ViewHolder
{
    /// <summary>
    /// Kept so that the switch can write HideCompleted and Initialize can read it back.
    /// </summary>
    private readonly DeckMasterViewModel viewModel;

    public TextView PercentTaken { get; }
    public TextView AverageMastery { get; }
    public TextView CardsTaken { get; }
    public TextView CardsPending { get; }
    public CompoundButton HideCompleted { get; }

    public DeckMasterHeaderViewHolder(View itemView, DeckMasterViewModel viewModel) : base(itemView)
    {
        this.viewModel = viewModel;

        PercentTaken = itemView.FindViewById<TextView>(Resource.Id.percentTaken);
        AverageMastery = itemView.FindViewById<TextView>(Resource.Id.averageMastery);
        CardsTaken = itemView.FindViewById<TextView>(Resource.Id.cardsTaken);
        CardsPending = itemView.FindViewById<TextView>(Resource.Id.cardsPending);
        HideCompleted = itemView.FindViewById<CompoundButton>(Resource.Id.hideCompleted);

        // Subscribed once per holder, so every toggle writes the model's HideCompleted. This
        // includes toggles by the user and by Initialize setting Checked.
        HideCompleted.CheckedChange += (sender, args) => this.viewModel.HideCompleted = args.IsChecked;
    }

    public static DeckMasterHeaderViewHolder Create(ViewGroup parent, DeckMasterViewModel viewModel)
    {
        return new DeckMasterHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.personal_deck_statistic, parent, false), viewModel);
    }

    public void Initialize(Node node)
    {
        var statistic = node.GetData<CardsStatistic>();
        // Percentages show as whole text, so 62 shows as 62%; counts show as plain numbers.
        PercentTaken.Text = $"{statistic.PercentTaken}%";
        AverageMastery.Text = $"{statistic.AverageMastery}%";
        CardsTaken.Text = statistic.CardsTaken.ToString();
        CardsPending.Text = statistic.CardsPending.ToString();
        // Takes the model's value so that a rebuilt header matches it; any write-back from the
        // switch handler carries the same value.
        HideCompleted.Checked = viewModel.HideCompleted;
    }
}
