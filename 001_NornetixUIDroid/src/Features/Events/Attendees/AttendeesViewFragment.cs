/*
 * Shows an event's attendee list with a banner and a type selector above it. The list is a child
 * collection fragment created in OnCreate and fed the view model's Attendees. The header holding
 * the banner and selector is inflated in OnCreateView and handed to that fragment as its list
 * header, while this fragment's own view is only an empty container for it. Bindings push the
 * event, load state, type names and selected index into the views, and selector changes write the
 * index back.
 */
using System.Linq;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Events;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework;
using UITheme = Nornetix.Core.Presentation.Common.UITheme;

namespace Nornetix.UI.Droid.Features.Events.Attendees
{
    [NavigatableFragment(typeof(AttendeesViewModel))]
    public class AttendeesViewFragment : BaseViewModelFragment2<AttendeesViewModel>, INavigationItemHost
    {
        private TopBannerView banner;

        private Controls.SegmentedControl selector;

        private AttendeesCollectionFragment content;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // This is created in OnCreate because OnCreateView already calls content.SetHeader,
            // which needs content to exist.
            content = ChildFragmentManager.SetFragment<AttendeesCollectionFragment>(Resource.Id.content, false);
            content.SetCollection(ViewModel.Attendees);
            content.SetViewModel(ViewModel);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater,
            Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Inflated with no parent, so it is not attached here and its root's layout attributes
            // are not applied; the collection fragment receives it as its header.
            var fragmentView = inflater.Inflate(Resource.Layout.header_attendees_collection, null);
            content.SetHeader(fragmentView);

            banner = fragmentView.FindViewById<TopBannerView>(Resource.Id.banner);
            selector = fragmentView.FindViewById<Controls.SegmentedControl>(Resource.Id.selector);
            selector.TintColor = Android.Graphics.Color.ParseColor(UITheme.ColorSchema.StateSwitchBackground);

            // The container carries Resource.Id.content, the id the child fragment was placed into
            // in OnCreate.
            return new Android.Widget.RelativeLayout(Context)
            {
                Id = Resource.Id.content,
                LayoutParameters = new Android.Views.ViewGroup.LayoutParams(
                    Android.Views.ViewGroup.LayoutParams.MatchParent,
                    Android.Views.ViewGroup.LayoutParams.MatchParent)
            };
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(new Binding[]
            {
                this.SetBinding(() => ViewModel.Event)
                    .WhenSourceChanges(() => { banner.SetEvent(ViewModel.Event); }),
                this.SetBinding(() => ViewModel.Load.State)
                    .WhenSourceChanges(() => { View.ShowStateOf(ViewModel.Load, null); }),
                this.SetBinding(() => ViewModel.AttendeeTypes).WhenSourceChanges(() =>
                {
                    // Segments are labelled with each type's Name in list order, so a segment
                    // index matches an index into AttendeeTypes.
                    selector.SetSegments(ViewModel.AttendeeTypes.Select(t => t.Name).ToArray());
                }),
                this.SetBinding(() => ViewModel.SelectedTypeIndex).WhenSourceChanges(() =>
                {
                    selector.SelectedIndex = ViewModel.SelectedTypeIndex;
                })
            });

            selector.CheckedChange += Selector_CheckedChange;
        }

        private void Selector_CheckedChange(object sender, Android.Widget.RadioGroup.CheckedChangeEventArgs e)
        {
            // This is the reverse direction of the SelectedTypeIndex binding: a selection made in
            // the control is copied back to the view model.
            ViewModel.SelectedTypeIndex = selector.SelectedIndex;
        }

        /// <summary>
        /// Each fragment instance creates and exposes its own default NavigationItem for
        /// INavigationItemHost.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();
    }
}
