/*
 * Shows a study plan's days as swipeable pages and keeps the pager and the view model's DayIndex
 * in step in both directions. OnCreateView builds the pager and its adapter, and sends button taps
 * and swipes to the view model. OnViewCreated then binds the view model back to the view: load
 * state drives an overlay, DaysCount refreshes the adapter, and DayIndex moves the pager. The
 * bindings use the adapter and pager, so OnCreateView must have run first.
 */
using System.Linq.Expressions;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
	[NavigatableFragment(typeof(StudyPlanDaysViewModel), HostInActivity = true)]
	public class StudyPlanDaysViewFragment : BaseViewModelFragment2<StudyPlanDaysViewModel>, INavigationItemHost
	{
		public NavigationItem NavigationItem { get; } = new();

		private ViewPager pager;
		private Adapter adapter;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.StudyPlanDaysViewFragment, container, false);

			adapter = new Adapter(ChildFragmentManager, ViewModel);
			pager = view.FindViewById<ViewPager>(Resource.Id.pager);
			pager.PageMargin = Context.GetPx(10);
			pager.Adapter = adapter;

			var nav = view.FindViewById<NavigationDecorView>(Resource.Id.navigation);
			nav.PrevButton.Click += (a, b) => ViewModel.PrevDay();
			nav.NextButton.Click += (a, b) => ViewModel.NextDay();

			// Writing DayIndex here also fires the DayIndex binding below, which calls
			// SetCurrentItem with the page the pager already shows.
			pager.PageSelected += (sender, args) =>
			{
				// Swipe notification
				ViewModel.DayIndex = args.Position;
			};

			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			Bindings.Add(
				this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() =>
				{
					View.ShowStateOf(ViewModel.Load, OverlayOptions.White);
				}),
				this.SetBinding(() => ViewModel.DaysCount).WhenSourceChanges(() =>
				{
					// Count reads DaysCount live, but the pager only picks up a new count once it
					// is notified here.
					adapter.NotifyDataSetChanged();
				}),
				this.SetBinding(() => ViewModel.DayIndex)
				.WhenSourceChanges(() =>
				{
					// View notification
					pager.SetCurrentItem(ViewModel.DayIndex, ViewModel.DayIndexChangeAnimateHint);
				})
			);
		}

		private class Adapter : FragmentStatePagerAdapter
		{
			private readonly StudyPlanDaysViewModel model;

			public Adapter(FragmentManager fm, StudyPlanDaysViewModel model) : base(fm)
			{
				this.model = model;
			}

			public override int Count => model.DaysCount;

			public override Fragment GetItem(int position)
			{
				var fragment = new StudyPlanDayViewFragment();
				// Each page's content comes only from the parameters the view model gives for that
				// position.
				fragment.SetParameters(model.GetDayParams(position));
				return fragment;
			}

			public override int GetItemPosition(Java.Lang.Object @object)
			{
				// Returning PositionNone marks every existing page as stale, so each notify
				// destroys and rebuilds them all with fresh parameters.
				return PositionNone;
			}

			public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
			{
				base.DestroyItem(container, position, @object);
			}
		}
	}
}
