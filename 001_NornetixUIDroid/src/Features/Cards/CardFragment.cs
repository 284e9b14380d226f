/*
 * Shows a single flashcard as a screen hosted in the activity, handing the actual card display to
 * a child CardContentFragment placed in a FrameLayout with the content id. OnCreate either adds
 * that child or finds the one the fragment manager restored, then gives it the view model's
 * flashcard.
 */
using System.Reactive.Disposables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Cards.Slider;
using Nornetix.UI.Droid.Features.Cards.Fragments;
using Nornetix.UI.Droid.Features;
using Nornetix.UI.Droid.Features.Cards.Interface;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Menus;

namespace Nornetix.UI.Droid.Features.Cards;

[NavigatableFragment(typeof(CardViewModel), HostInActivity = true)]
public class CardFragment : BaseViewModelFragment2<CardViewModel>
{
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        CardContentFragment fragment;
        // A null bundle means first creation; on recreation the child manager has already restored
        // the child, so adding another would duplicate it.
        if (savedInstanceState == null)
        {
            fragment = new CardContentFragment();
            // CommitNow attaches the child synchronously, so UseCard below can run on it straight
            // away.
            ChildFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.content, fragment)
                .CommitNow();
        }
        else
        {
            fragment = (CardContentFragment)ChildFragmentManager.FindFragmentById(Resource.Id.content);
        }

        fragment.UseCard(ViewModel.Flashcard);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
        new FrameLayout(Context)
        {
            Id = Resource.Id.content
        };
}
