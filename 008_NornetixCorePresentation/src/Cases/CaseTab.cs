/*
 * Names the tabs a case can show; None is first, so default(CaseTab) is None.
 */
namespace Nornetix.Core.Presentation.Cases;

public enum CaseTab
{
    None,
    Media,
    Polls,
    Evidence,
    Comments,
    Videos
}
