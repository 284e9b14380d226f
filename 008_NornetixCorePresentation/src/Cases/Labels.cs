/*
 * Supplies vote labels whose text depends on whether the current site supports CME.
 */
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Cases;

public static class Labels
{
    public static string CaseVote =>
        Session.Site.Properties.SupportsCME ?
            Localizer.Localize("VoteCME") : Localizer.Localize("Vote");
        
    /// <summary>
    /// Unlike CaseVote, these strings are fixed English text and do not pass through the localizer.
    /// </summary>
    public static string CaseVoteAddEvidence =>
        Session.Site.Properties.SupportsCME ?
            "ADD EVIDENCE for CME (optional)" : "ADD EVIDENCE (optional)";
}
