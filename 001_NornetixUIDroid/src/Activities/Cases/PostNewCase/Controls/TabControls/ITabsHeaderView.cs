using System;
using Android.Views;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// The header of a tabs layout: tells which tab the user picked and shows the one selected.
    /// </summary>
    public interface ITabsHeaderView
    {
        View Self { get; }

        IObservable<int> IndexOfSelectedItem { get; }

        void SelectItem(int index);
    }
}
