using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.UI.Droid.Adapters.TechniqueGuide;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Controls.PassPeak;

namespace Nornetix.UI.Droid.Fragments.TechniqueGuide;

/// <summary>
/// A technique's guide: its title, where it sits in the map, and its sections' skills; a skill's
/// row opens the skill's steps.
/// </summary>
[NavigatableFragment(typeof(TechniqueGuideViewModel))]
public class TechniqueGuideFragment : BaseViewModelFragment2<TechniqueGuideViewModel>, INavigationItemHost
{
    private TextView title;
    private TextView target;
    private ListView skills;
    private TechniqueGuideSectionsAdapter adapter;

    public NavigationItem NavigationItem { get; } = new NavigationItem();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_technique_guide, container, false);
        title = view.FindViewById<TextView>(Resource.Id.technique_title);
        target = view.FindViewById<TextView>(Resource.Id.technique_target);
        skills = view.FindViewById<ListView>(Resource.Id.technique_skills);
        // A tap on a skill's row lands on its surface, which opens the skill.
        skills.ItemClick += (sender, e) => e.View?.FindViewById(Resource.Id.surface)?.PerformClick();
        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        BindPassPeak(view);

        adapter = new TechniqueGuideSectionsAdapter(ViewModel);
        skills.Adapter = adapter;

        Bindings.Add(
            this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
            this.SetBinding(() => ViewModel.Title).WhenSourceChanges(() => title.Text = NavigationItem.Title = ViewModel.Title),
            this.SetBinding(() => ViewModel.TargetLabel).WhenSourceChanges(() => target.Text = ViewModel.TargetLabel));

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
        title.Text = NavigationItem.Title = ViewModel.Title;
        target.Text = ViewModel.TargetLabel;
        adapter.NotifyDataSetChanged();
    }
    #region PassPeak

    /// <summary>
    /// The technique's PassPeak panel (its patient care mastery).
    /// </summary>
    private void BindPassPeak(View view) =>
        Bindings.Add(view.FindViewById<PassPeakPanel>(Resource.Id.technique_passpeak).Bind(ViewModel.PassPeak));

    #endregion

}
