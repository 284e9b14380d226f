using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Adapters.Case;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Cases
{
    /// <summary>
    /// The case screen: the state of loading the case, its code and diagnosis, its description rows
    /// and the comments button. The comments tab opens the case's comments popup over the screen
    /// (CaseCommentsPopupFragment, which reads this screen's view model); closing it closes the tab.
    /// </summary>
    [NavigatableFragment(typeof(CaseViewModel))]
    public class CaseDetailsFragment : BaseViewModelFragment2<CaseViewModel>, INavigationItemHost, ICommentsPopupHost
    {
        private TextView title;
        private TextView diagnosis;
        private ListView description;
        private AppCompatButton commentsButton;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_case_details, container, false);
            title = view.FindViewById<TextView>(Resource.Id.title);
            diagnosis = view.FindViewById<TextView>(Resource.Id.case_diagnosis);
            description = view.FindViewById<ListView>(Resource.Id.case_description);
            commentsButton = view.FindViewById<AppCompatButton>(Resource.Id.case_comments_button);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            commentsButton
                .CustomBehaviorFor(ViewModel.CommentsButton)
                .With<BindTitle>()
                .With<BindVisibility>()
                .With<ExecuteOnClick>()
                .Apply(Subscriptions);

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
            Bindings.Add(this.SetBinding(() => ViewModel.Title)
                .WhenSourceChanges(() =>
                {
                    title.Text = ViewModel.Title;
                    NavigationItem.Title = ViewModel.Title;
                }));
            Bindings.Add(this.SetBinding(() => ViewModel.Case)
                .WhenSourceChanges(() =>
                {
                    // The description rows are built from the case once it is loaded.
                    if (ViewModel.Case == null)
                        return;

                    diagnosis.Text = ViewModel.Case.Diagnosis;
                    description.Adapter = new DescriptionSectionAdapter(Context, ViewModel.Case);
                }));
            Bindings.Add(this.SetBinding(() => ViewModel.ActiveTab.Value)
                .WhenSourceChanges(() => ShowComments(ViewModel.ActiveTab.Value == CaseTab.Comments)));
        }

        /// <summary>
        /// Opens the comments popup in its container over the screen, or removes it.
        /// </summary>
        private void ShowComments(bool show)
        {
            var popup = ChildFragmentManager.FindFragmentById(Resource.Id.case_comments_popup);
            if (show)
            {
                if (popup is not CaseCommentsPopupFragment)
                    ChildFragmentManager.SetFragment<CaseCommentsPopupFragment>(Resource.Id.case_comments_popup);
            }
            else if (popup != null)
            {
                ChildFragmentManager.BeginTransaction().Remove(popup).Commit();
            }
        }

        public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;
    }
}
