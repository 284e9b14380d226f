/*
 * Closes the shared section item list over Android views and adds no members of its own.
 */
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl
{
	public class SectionItems : Core.Presentation.Groups.AnalyticsSection.Utils.SectionItems<Android.Views.View>
	{
	}
}
