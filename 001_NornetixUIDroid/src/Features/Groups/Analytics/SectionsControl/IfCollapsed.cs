/*
 * Fixes the shared collapsed-only item group to Android views and forwards the given views
 * unchanged.
 */
using Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl
{
	public class IfCollapsed : Core.Presentation.Groups.AnalyticsSection.Utils.IfCollapsed<Android.Views.View>
	{
		public IfCollapsed(params Android.Views.View[] items) : base(items)
		{
		}
	}
}
