namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// View model of the quick layout test screen, which shows an empty view; no members of its own.
/// </summary>
public class QuickLayoutViewModel : ReactiveViewModel
{
}
