/*
 * Screen for choosing cases to attach. A search field on top feeds a multi-select results list
 * below it, and both are bound to the view model's MultipleCases. The field takes focus once the
 * view exists.
 */
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Cases;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Services.KeepModelAlive;
using Android.Views;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Cases;

/// <summary>
/// Ties this fragment to AddCaseViewModel for navigation and hosts it inside an activity.
/// </summary>
[NavigatableFragment(typeof(AddCaseViewModel), HostInActivity = true)]
[KeepModelAlive]
public class AddCaseFragment : ReactiveFragment<AddCaseViewModel>, INavigationItemHost
{
    /// <summary>
    /// Each fragment instance gets a new, empty navigation item, which it exposes to its host
    /// through INavigationItemHost.
    /// </summary>
    public NavigationItem NavigationItem { get;} = new NavigationItem();

    /// <summary>
    /// Set by As(out ...) during CreateView. OnViewCreated depends on that assignment, so
    /// CreateView must run first or the null-forgiving access fails.
    /// </summary>
    private InlineSearchFieldView? inlineSearch;

    public override View CreateView()
    {
        return new ScreenLayout(Context)
        {
            Header = new InlineSearchFieldView(Context)
                .As(out inlineSearch)
                .WithStyle(ProcedureDetailsStyle.Default.TechniqueId)
                .DoNotDisplayResultInSearchField()
                .BindWith(ViewModel.MultipleCases.SearchField, Subscriptions),
            Body = new MultiselectInlineLifeSearchResultsView<CaseBrief>(Context, ViewModel.MultipleCases, Subscriptions)!,
            WithoutFooter = true
        };
    }

    public override void OnViewCreated(View view, Android.OS.Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        
        inlineSearch!.SetFocus();
    }
}
