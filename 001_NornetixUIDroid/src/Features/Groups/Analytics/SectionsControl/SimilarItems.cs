/*
 * Closes the shared similar-items group over Android views and adds no members of its own.
 */
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl
{
	public class SimilarItems : Core.Presentation.Groups.AnalyticsSection.Utils.SimilarItems<Android.Views.View>
	{
	}
}
