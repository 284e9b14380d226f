/*
 * Shows one page of a card slider. The page index comes from the fragment arguments, and the page
 * view model is looked up in the CardSlides held by the parent fragment, which is cast to
 * IHostSlides. In OnCreate the fragment registers with the parent for slide binding updates, and
 * in OnDestroy it unregisters. Each time slides arrive, it fetches its page, passes the flashcard
 * and display options to a child CardContentFragment, and binds the busy state and the follow-up
 * for deleting a card. Tapping the pager block opens a number picker that navigates through the
 * page's GoToPage command.
 */
using Android.OS;
using Android.Views;
using Nornetix.UI.Droid.Extensions;
using Nornetix.Core.Presentation.Cards.Slider;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Features.Cards.Fragments;
using Nornetix.UI.Droid.Features.Cards.Interface;
using Nornetix.UI.Droid.Fragments;
using GalaSoft.MvvmLight.Helpers;
using Android.Widget;

namespace Nornetix.UI.Droid.Features.Cards;

public class CardPageFragment : BaseFragment, IViewModelProvider<CardPageViewModel>
{
    private const string PageIndex = "pageIndex";
    CardPageViewModel? page;

    /// <summary>
    /// The index goes into the arguments bundle, so it is still there when the system recreates the
    /// fragment.
    /// </summary>
    public static CardPageFragment For(int pageIndex)
    {
        var fragment = new CardPageFragment();

        var bundle = fragment.Arguments ?? new Bundle();
        bundle.PutInt(PageIndex, pageIndex);

        fragment.Arguments = bundle;
        return fragment;
    }

    ViewModelHelper<CardPageViewModel>? helper;

    /// <summary>
    /// Returns null until slides have been bound and a page fetched.
    /// </summary>
    CardPageViewModel? IViewModelProvider<CardPageViewModel>.GetModelInstance() => page;

    CardContentFragment? content;

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // A child restored by the fragment manager is reused. A new one is added only when none
        // exists, committed synchronously so content is ready for OnSlidesBinded below.
        content = ChildFragmentManager.FindFragmentById(Resource.Id.content) as CardContentFragment;
        if (content == null)
        {
            content = new CardContentFragment();
            ChildFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.content, content)
                .CommitNow();
        }

        // Runs at once with the current slides, which may be null, and again from the parent
        // whenever slides are bound.
        OnSlidesBinded((ParentFragment as IHostSlides)?.Slides);
        (ParentFragment as IHostSlides).AddSlidesBindingHandler(OnSlidesBinded);
    }

    public CardSlides? Slides => (ParentFragment as IHostSlides)?.Slides;

    public override void OnDestroy()
    {
        (ParentFragment as IHostSlides).RemoveSlidesBindingHandler(OnSlidesBinded);
        base.OnDestroy();
    }

    /// <summary>
    /// A value of -1 for width and height is MATCH_PARENT, so the child container fills the page.
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
        new FrameLayout(Context)
        {
            Id = Resource.Id.content,
            LayoutParameters = new ViewGroup.LayoutParams(-1, -1)
        };

    private void OnSlidesBinded(CardSlides? slides) 
    {
        if (slides != null)
        {
            // A missing argument yields -1 as the index passed to GetPage.
            var index = Arguments?.GetInt(PageIndex, -1) ?? -1;
            page = (CardPageViewModel)slides.GetPage(index);
            helper = new ViewModelHelper<CardPageViewModel>(this);
            
            content.UseCard(page.Flashcard, new CardContentFragment.Options
            {
                ShowHints = page.ShowHints,
                Position = page.Position,
                OnPagerBlockClick = OnCardsPagerInfoClick
            });

            // When the slides' AfterDeletingCard changes to a non-null value, it is copied onto
            // this page's flashcard. A null value leaves the earlier one in place.
            Bindings.Add(this.SetBinding(() => Slides!.AfterDeletingCard).WhenSourceChanges(() =>
            {
                if (Slides.AfterDeletingCard != null)
                {
                    page.Flashcard.AfterDeletingCard = Slides.AfterDeletingCard;
                }
            }));

            Bindings.Add(this.SetBinding(() => page.Flashcard.IsBusy).WhenSourceChanges(SetViewAsBusy));
        }
    }

    private void SetViewAsBusy()
    {
        // The binding is made in OnCreate and runs at once, before the page has its view.
        View?.SetBusy(page.Flashcard.IsBusy);
    }

    private void OnCardsPagerInfoClick() 
    {
        var fragment = new BottomNumberPickerFragment(page);
        var command = page.GoToPage;

        // The chosen index is run through the GoToPage command captured when the picker opened.
        fragment.WillSelectPage = (index) =>
        {
            command?.Execute(index);
            return false;
        };

        fragment.Show(Activity.SupportFragmentManager, fragment.Tag);
    }
}
