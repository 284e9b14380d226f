using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cards.Slider;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Features.Cards.Interface;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// The slider's last page: its Complete button marks the take complete and opens its results; its
/// view model comes from the parent's slides, looked up by the page index in the arguments.
/// </summary>
public class CompletePageFragment : BaseFragment
{
    private const string PageIndex = "pageIndex";

    public static CompletePageFragment For(int pageIndex)
    {
        var fragment = new CompletePageFragment();

        var bundle = fragment.Arguments ?? new Bundle();
        bundle.PutInt(PageIndex, pageIndex);

        fragment.Arguments = bundle;
        return fragment;
    }

    public CompletePageViewModel? Page { get; private set; }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
        inflater.Inflate(Resource.Layout.fragment_card_complete_page, container, false);

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        var slides = (ParentFragment as IHostSlides)?.Slides;
        if (slides == null)
            return;

        Page = (CompletePageViewModel)slides.GetPage(Arguments?.GetInt(PageIndex, -1) ?? -1);

        var complete = view.FindViewById<Button>(Resource.Id.complete);
        complete.Text = Localizer.Localize("Complete");
        // A deck made from a plain card list has no take to complete.
        complete.Visibility = Page.Completable ? ViewStates.Visible : ViewStates.Gone;
        Bindings.Add(complete.SetCommandEx(Page.Complete));
    }
}
