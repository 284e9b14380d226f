/*
 * Wraps a ProgressSummaryView that is built in code, not inflated, as a full-width list row. Bind
 * detaches any earlier binding before binding the new overview model, so only one binding is held
 * at a time. OnRecycle and OnDestroy both detach and clear it, after which Bind can start over.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
	public class StudyPlanOverviewHolder : RecyclerView.ViewHolder, IRecycledObserver, IDestroyedObserver
	{
		public ProgressSummaryView Summary { get; }
		private IBinding binding;
		
		private StudyPlanOverviewHolder(View itemView) : base(itemView)
		{
			Summary = (ProgressSummaryView)itemView;
		}

		public void Bind(ProgressOverviewModel data)
		{
			binding?.Detach();
			binding = Summary.Bind(data);
		}

		public void OnRecycle()
		{
			binding?.Detach();
			binding = null;
		}

		public void OnDestroy()
		{
			binding?.Detach();
			binding = null;
		}

		public static StudyPlanOverviewHolder Create(ViewGroup parent)
		{
			var summary = new ProgressSummaryView(parent.Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams(
					ViewGroup.LayoutParams.MatchParent, 
					ViewGroup.LayoutParams.WrapContent)
			};
			return new StudyPlanOverviewHolder(summary);
		}
	}
}
