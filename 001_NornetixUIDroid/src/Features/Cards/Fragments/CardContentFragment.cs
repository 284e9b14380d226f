using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Features.Cards.Views;

namespace Nornetix.UI.Droid.Features.Cards.Fragments;

/// <summary>
/// Shows one flashcard: its content, the page position (a tap on it opens the page picker), the
/// flip button and the mastery responses labelled with the card's repetition intervals.
/// </summary>
public class CardContentFragment : BaseFragment
{
    /// <summary>
    /// How the card is shown inside a slider; a card shown on its own uses the defaults.
    /// </summary>
    public class Options
    {
        public bool ShowHints { get; set; }

        public (int Index, int TotalCount) Position { get; set; }

        public Action OnPagerBlockClick { get; set; }
    }

    private static readonly int[] MasteryLevels = { 20, 40, 60, 80, 100 };

    private CardObject card;
    private Options options = new Options();

    private CardWebView content;
    private TextView pager;
    private View hints;
    private Button flip;
    private Button[] responses;

    public CardObject Card => card;

    /// <summary>
    /// Shows the card, now if the view exists or else once it is created, and starts loading it.
    /// </summary>
    public void UseCard(CardObject card, Options options = null)
    {
        this.card = card;
        this.options = options ?? new Options();

        if (View != null)
            Bind();

        card.Load.ExecuteIfNotRunning();
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_card_content, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        content = view.FindViewById<CardWebView>(Resource.Id.cardContent);
        pager = view.FindViewById<TextView>(Resource.Id.pager);
        hints = view.FindViewById(Resource.Id.hints);
        flip = view.FindViewById<Button>(Resource.Id.flip);
        responses = new[]
        {
            view.FindViewById<Button>(Resource.Id.mastery20),
            view.FindViewById<Button>(Resource.Id.mastery40),
            view.FindViewById<Button>(Resource.Id.mastery60),
            view.FindViewById<Button>(Resource.Id.mastery80),
            view.FindViewById<Button>(Resource.Id.mastery100)
        };

        // The handlers read the card at tap time, so a card set later is the one they act on.
        pager.Click += (sender, args) => options.OnPagerBlockClick?.Invoke();
        flip.Click += (sender, args) => card?.Flip.Execute(null);
        for (var i = 0; i < responses.Length; i++)
        {
            var mastery = MasteryLevels[i];
            responses[i].Click += (sender, args) => card?.ResponseCommand.Execute(mastery);
        }

        if (card != null)
            Bind();
    }

    public override void OnDestroyView()
    {
        Bindings.Clear();
        base.OnDestroyView();
    }

    private void Bind()
    {
        Bindings.Clear();

        pager.Visibility = options.Position.TotalCount > 0 ? ViewStates.Visible : ViewStates.Gone;
        // The page's index is zero-based; the position shown counts from one.
        pager.Text = $"{options.Position.Index + 1} / {options.Position.TotalCount}";
        hints.Visibility = options.ShowHints ? ViewStates.Visible : ViewStates.Gone;

        Bindings.Add(this.SetBinding(() => card.Card).WhenSourceChanges(() =>
        {
            if (card.Card != null)
                content.LoadUrl(card.Card.ContentUrl);
        }));

        Bindings.Add(this.SetBinding(() => card.RepetitionIntervals).WhenSourceChanges(() =>
        {
            var intervals = card.RepetitionIntervals;
            var labels = new[] { intervals.Mastery20, intervals.Mastery40, intervals.Mastery60, intervals.Mastery80, intervals.Mastery100 };
            for (var i = 0; i < responses.Length; i++)
                responses[i].Text = labels[i];
        }));
    }
}
