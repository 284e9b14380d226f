/*
 * Turns one resident record into display strings and two actions. One opens the send-message
 * dialog addressed to this resident alone, and the other pushes the resident's profile page.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.ProfileInfo;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class ResidentInfoViewModel
{
    private readonly ResidentInfo info;
    private readonly INavigationService navigation;

    public ResidentInfoViewModel(ResidentInfo info, INavigationService navigation)
    {
        this.info = info;
        this.navigation = navigation;
        Avatar = info.Avatar;
        Name = info.Name;
        // A missing TCL shows "TCL: n/a". The "##.#" format keeps at most one decimal and prints
        // no integer digit below 1, so 12.34 gives "12.3" and 0.5 gives ".5".
        Tcl = "TCL: " + (info.Tcl.HasValue ? $"{info.Tcl.Value:##.#}" : "n/a");
        // Null, empty or whitespace-only focus becomes "n/a". The ! only silences the nullability
        // warning, since the check already excludes null.
        Focus = info.Focus.IsNullOrWhiteSpaceString() ? "n/a" : info.Focus!;
        SendMessage = new TextButtonViewModelV2("Send", () => navigation.Present<SendMessageDialogViewModel>(new SendMessageDialogViewModel.Parameters
        {
            UserIds = [info.ResidentId]
        }), true, true);
    }

    public string Avatar { get; }

    public string Name { get; }

    public string Tcl { get; }

    public string Focus { get; }

    public ITextButtonViewModelV2 SendMessage { get; }

    public void NavigateToUserProfile()
    {
        navigation.Push<ProfileInfoViewModel>(new ObjectLink(info.ResidentId, info.Name));
    }
}
