/*
 * Inflates a RecyclerView with a vertical layout. In OnViewCreated it creates the subclass's
 * adapter with the subclass's section icon, subscribes to the view model's Load.Done and starts a
 * load unless one is running. Each completed load tells the adapter the map changed. The handler
 * is removed in OnDestroyView, so a later load never reaches a destroyed view.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Maps;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Maps;

namespace Nornetix.UI.Droid.Fragments
{
	/// <summary>
	/// Shared screen of a specialty's map (sections, chapters, items); subclasses give the adapter
	/// and the section icon. The tree is rebuilt each time the view model finishes loading.
	/// </summary>
	public abstract class SpecialtyItemsMapFragment<TViewModel> : BaseViewModelFragment2<TViewModel>
		where TViewModel : SpecialtyItemsMapViewModel
	{
		private RecyclerView mapList;
		private SpecialtyItemsMapAdapter adapter;

		protected abstract SpecialtyItemsMapAdapter CreateAdapter(SpecialtyItemsMapAdapter.Options options);

		protected abstract int SectionIcon { get; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.specialty_items_map, container, false);
			mapList = view.FindViewById<RecyclerView>(Resource.Id.specialtyMapList);
			mapList.SetLayoutManager(new LinearLayoutManager(Context));
			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// SectionIcon is read once, here, and handed to the adapter through Options.
			adapter = CreateAdapter(new SpecialtyItemsMapAdapter.Options { SectionIcon = SectionIcon });
			mapList.SetAdapter(adapter);

			// Subscribing before starting the load means a quick completion is not missed.
			ViewModel.Load.Done += Load_Done;
			ViewModel.Load.ExecuteIfNotRunning();
		}

		public override void OnDestroyView()
		{
			ViewModel.Load.Done -= Load_Done;
			base.OnDestroyView();
		}

		private void Load_Done(object sender, EventArgs e)
		{
			// The null check covers a Done that arrives before the adapter is set.
			adapter?.NotifyMapChanged();
		}
	}
}
