/*
 * Shows the view model's case collection by placing a child collection fragment in a bare
 * container and forwarding header and footer views to it.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Case;

namespace Nornetix.UI.Droid.Features.Cases
{
    public abstract class CaseListingFragment<T> : BaseViewModelFragment2<T>
        where T : CaseListingViewModel
    {
        CasesCollectionFragment content;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The child is registered against this container id before any view exists, so it
            // appears in the layout that OnCreateView builds with that id.
            content = ChildFragmentManager.SetFragment<CasesCollectionFragment>(Resource.Id.fragment_container, false);
            content.SetCollection(ViewModel.CaseCollection);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return new RelativeLayout(container.Context) { Id = Resource.Id.fragment_container };
        }

        /// <summary>
        /// Call only after OnCreate, since content is assigned there.
        /// </summary>
        public void SetHeader(View header)
        {
            content.SetHeader(header);
        }

        public void SetFooter(View footer)
        {
            content.SetFooter(footer);
        }
    }
}
