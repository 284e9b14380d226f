/*
 * Holds a ViewModel in a fragment with no view that sets RetainInstance, so the instance and its
 * model outlive activity recreation. The parameterless constructor leaves ViewModel null.
 */
using Android.OS;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid.Fragments
{
    public class ViewModelContainerFragment : Fragment
    {
        public ViewModel ViewModel { get; set; }

        public ViewModelContainerFragment()
        {
        }

        public ViewModelContainerFragment(ViewModel viewModel)
        {
            this.RetainInstance = true;
            ViewModel = viewModel;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.RetainInstance = true;
        }
    }
}
