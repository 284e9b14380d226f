using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Cards.Slider;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Cards.Interface;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// A deck taken card by card: one page per card, then the completion page; answering a card moves
/// the slides on, and the pager follows them.
/// </summary>
[NavigatableFragment(typeof(CardDeckViewModel), HostInActivity = true)]
public class CardDeckFragment : BaseViewModelFragment2<CardDeckViewModel>, INavigationItemHost, IHostSlides
{
    private readonly List<Action<CardSlides?>> slidesHandlers = new();
    private ViewPager pager;
    private Adapter adapter;

    public NavigationItem NavigationItem { get; } = new();

    public CardSlides? Slides => ViewModel.Slides;

    public void AddSlidesBindingHandler(Action<CardSlides?> handler) => slidesHandlers.Add(handler);

    public void RemoveSlidesBindingHandler(Action<CardSlides?> handler) => slidesHandlers.Remove(handler);

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_card_deck, container, false);

        // Child fragment manager, so the card pages find this fragment as their slides' host.
        adapter = new Adapter(ChildFragmentManager, this);
        pager = view.FindViewById<ViewPager>(Resource.Id.pager);
        pager.Adapter = adapter;

        // Swipes write the page back to the slides, whose PageIndex binding then shows it.
        pager.PageSelected += (sender, args) =>
        {
            if (Slides != null)
                Slides.PageIndex = args.Position;
        };

        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        Bindings.Add(
            this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() =>
            {
                View.ShowStateOf(ViewModel.Load);
            }),
            this.SetBinding(() => ViewModel.Slides).WhenSourceChanges(() =>
            {
                foreach (var handler in slidesHandlers.ToArray())
                    handler(Slides);
                adapter.NotifyDataSetChanged();
            }),
            this.SetBinding(() => ViewModel.Slides.PageIndex).WhenSourceChanges(() =>
            {
                if (Slides != null)
                    pager.SetCurrentItem(Slides.PageIndex, true);
            }));
    }

    private class Adapter : FragmentStatePagerAdapter
    {
        private readonly CardDeckFragment host;

        public Adapter(FragmentManager fm, CardDeckFragment host) : base(fm)
        {
            this.host = host;
        }

        public override int Count => host.Slides?.PageCount ?? 0;

        /// <summary>
        /// The pages past the cards are the completion page.
        /// </summary>
        public override Fragment GetItem(int position) =>
            position < host.Slides.CardsCount
                ? CardPageFragment.For(position)
                : CompletePageFragment.For(position);

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // A reloaded deck gets fresh pages.
            return PositionNone;
        }
    }
}
