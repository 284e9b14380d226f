/*
 * Shows a finished take's card results in a RecyclerView built in code and fed by a private
 * adapter over the model's Cards. The adapter subscribes to Cards in its constructor and passes
 * every change on through DispatchChange; OnDestroyView calls Detach to drop that subscription
 * before the view goes. Each row is a Holder that keeps its bound card, fills the number,
 * question, mastery and breadcrumb, and sends taps to that card's commands. A binding on
 * Load.State shows the loading state over the view.
 */
using System.Collections.Specialized;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cards;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using CardItem = Nornetix.Core.Presentation.Cards.CardDeckTakeResultsViewModel.CardItem;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// A finished take's results: one row per card with its number, breadcrumb, question and mastery;
/// a breadcrumb entry opens its topic and Review opens the deck at that card.
/// </summary>
[NavigatableFragment(typeof(CardDeckTakeResultsViewModel), HostInActivity = true)]
public class CardDeckTakeResultsFragment : BaseViewModelFragment2<CardDeckTakeResultsViewModel>, INavigationItemHost
{
    private RecyclerView recyclerView;
    private Adapter adapter;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // The list fills its container; OnCreateView returns what MakeRelative gives back, not the
        // RecyclerView itself.
        recyclerView = new RecyclerView(container.Context)
        {
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent),
        };
        recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context));
        // The field keeps the adapter so that OnDestroyView can detach it.
        recyclerView.SetAdapter(adapter = new Adapter(ViewModel));

        return recyclerView.MakeRelative();
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
            .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
    }

    public override void OnDestroyView()
    {
        adapter.Detach();
        base.OnDestroyView();
    }

    private class Adapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The fragment's model; its Cards both count the rows and supply each one.
        /// </summary>
        private readonly CardDeckTakeResultsViewModel model;

        public Adapter(CardDeckTakeResultsViewModel model)
        {
            this.model = model;
            ((INotifyCollectionChanged)model.Cards).CollectionChanged += OnCardsChanged;
        }

        public override int ItemCount => model.Cards.Count;

        public void Detach() => ((INotifyCollectionChanged)model.Cards).CollectionChanged -= OnCardsChanged;

        private void OnCardsChanged(object sender, NotifyCollectionChangedEventArgs e) => this.DispatchChange(e);

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) =>
            new Holder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_card_take_result, parent, false));

        /// <summary>
        /// The cast holds because OnCreateViewHolder only ever makes a Holder.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) =>
            ((Holder)holder).Bind(model.Cards[position]);
    }

    private class Holder : RecyclerView.ViewHolder
    {
        private readonly TextView number;
        private readonly LinearLayout breadcrumb;
        private readonly TextView question;
        private readonly TextView mastery;
        /// <summary>
        /// The card last bound; null until the first Bind, so an early Review tap does nothing.
        /// </summary>
        private CardItem item;

        public Holder(View itemView) : base(itemView)
        {
            number = itemView.FindViewById<TextView>(Resource.Id.number);
            breadcrumb = itemView.FindViewById<LinearLayout>(Resource.Id.breadcrumb);
            question = itemView.FindViewById<TextView>(Resource.Id.question);
            mastery = itemView.FindViewById<TextView>(Resource.Id.mastery);
            var review = itemView.FindViewById<Button>(Resource.Id.review);
            review.Text = Localizer.Localize("Review");
            // Reads the item bound at tap time, so a recycled row reviews its current card.
            review.Click += (sender, args) => item?.Review.Execute(null);
        }

        public void Bind(CardItem card)
        {
            item = card;
            number.Text = card.Number.ToString();
            question.Text = card.Question;
            // Mastery shows as a whole percentage; a Mastery of 75 shows as 75%.
            mastery.Text = $"{card.Mastery}%";

            // A recycled row still holds the previous card's entries, so they are removed before
            // the new ones are added.
            breadcrumb.RemoveAllViews();
            for (var i = 0; i < card.Breadcrumb.Count; i++)
            {
                // The loop variable is copied so each entry's handler passes its own position; for
                // a breadcrumb of three, the entries pass 0, 1 and 2.
                var index = i;
                var entry = new TextView(breadcrumb.Context) { Text = card.Breadcrumb[i] };
                // Captures card rather than the item field, so an entry stays tied to the card it
                // was made for; each rebind builds fresh entries.
                entry.Click += (sender, args) => card.NavigateToBreadcrumbEntryAt.Execute(index);
                breadcrumb.AddView(entry);
            }
        }
    }
}
