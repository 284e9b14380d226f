/*
 * Defines the screen for editing a custom procedure. It uses the shared procedure-details
 * behaviour and the "Edit Procedure" title, and reports the analytics screen for custom
 * procedures.
 */
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EditCustomProcedureViewModel : ProcedureDetailsViewModel, ITitleProvider, ITrackable
{
	public string Title { get; } = "Edit Procedure";
	public EditCustomProcedureViewModel(
		INavigationService navigationService,
		ISearchService searchService,
		IPostingCase postingCase,
		IAlertPresenter alertPresenter
	) : base(navigationService, searchService, postingCase, alertPresenter)
	{
	}

	/// <summary>
	/// The title here matches the imported-procedure screen, so this analytics screen is the only
	/// thing that tells the two apart.
	/// </summary>
	public Screen GetScreenInfo() => new(Nornetix.Core.Infrastructure.Resources.Analytics.EditCustomProcedure);
}
