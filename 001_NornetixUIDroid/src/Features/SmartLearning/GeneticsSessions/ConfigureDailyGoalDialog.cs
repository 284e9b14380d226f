/*
 * Shows the ConfigureDailyGoalModal view model as a full-screen dialog. The dialog creates only an
 * empty FrameLayout and places a private child fragment in it on first creation, after passing its
 * parameters to the child. The child inflates the daily goal layout and caches its views. In
 * OnViewStateRestored it fixes the texts, hooks the time drop-down to TimePerDay, binds loaded,
 * message, busy and load state, and attaches the cancel and save commands.
 */
using System;
using System.Linq.Expressions;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.SmartLearning.GeneticSessions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Shared.Helpers;

namespace Nornetix.UI.Droid.Features.SmartLearning.GeneticsSessions
{
    [NavigatableFragment(typeof(ConfigureDailyGoalModal))]
    public class ConfigureDailyGoalDialog : DialogFragment
    {
        /// <summary>
        /// The same id is given to the FrameLayout in OnCreateView and used as the Replace target.
        /// </summary>
        private const int ContainerId = 2131362516;

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle(StyleNormal, Resource.Style.AppTheme_FullScreenDialog);

            // Only when there is no saved state, because a restored dialog already gets its child
            // back from the fragment manager.
            if (savedInstanceState == null)
            {
                var fragment = new ConfigureWeaklyGoalFragment();
                fragment.CopyParametersFrom(this);

                // CommitNow applies the replace at once rather than queuing it.
                ChildFragmentManager.BeginTransaction()
                    .Replace(ContainerId, fragment)
                    .CommitNow();
            }
        }

        public override View? OnCreateView(LayoutInflater? inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            return new FrameLayout(Context!)
            {
                Id = ContainerId
            };
        }

        /// <summary>
        /// All layout and view-model binding for the dialog lives here.
        /// </summary>
        private class ConfigureWeaklyGoalFragment : BaseViewModelFragment2<ConfigureDailyGoalModal>
        {
            /// <summary>
            /// Assigned in OnCreateView; null! defers the nullable check, so none of these may be
            /// used before then.
            /// </summary>
            private TextView title = null!;
            private View content = null!;
            private View contentFrame = null!;
            private TextView message = null!;
            private DropDownFieldView timeSelector = null!;

            private TextView negativeButton = null!;
            private TextView positiveButton = null!;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
            {
                var view = inflater.Inflate(Resource.Layout.fragment_session_configure_daily_goal, container, false)!;
                title = view.FindViewById<TextView>(Resource.Id.textView_title)!;
                content = view.FindViewById(Resource.Id.frameLayout_content)!;
                contentFrame = view.FindViewById(Resource.Id.frameLayout_contentFrame)!;
                negativeButton = view.FindViewById<TextView>(Resource.Id.textView_negative)!;
                positiveButton = view.FindViewById<TextView>(Resource.Id.textView_positive)!;
                message = view.FindViewById<TextView>(Resource.Id.textView_message)!;
                timeSelector = view.FindViewById<DropDownFieldView>(Resource.Id.timeSelector)!;
                return view;
            }

            public override void OnViewStateRestored(Bundle? savedInstanceState)
            {
                base.OnViewStateRestored(savedInstanceState);

                // Title is read once and not bound, while the button labels are fixed strings.
                title.Text = ViewModel.Title;
                negativeButton.Text = "Cancel";
                positiveButton.Text = "Save";

                // The drop-down is tied to TimePerDay using the view's scope and the parent
                // fragment manager.
                timeSelector.BindWith(ViewModel.TimePerDay, ViewScope, ParentFragmentManager);

                // Visibility is toggled on content, while busy and load-state display go to
                // contentFrame, an inner frame.
                Bindings.Add(new Binding[]
                {
                    this.SetBinding(() => ViewModel.Loaded).WhenSourceChanges(Loaded_Changed),
                    this.SetBinding(() => ViewModel.Message).WhenSourceChanges(Message_Changed),
                    this.SetBinding(() => ViewModel.Busy).WhenSourceChanges(() => contentFrame.SetBusy(ViewModel.Busy)),
                    this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => contentFrame.ShowStateOf(ViewModel.Load))
                });

                // Cancel and save are plain command bindings on the two text views.
                Bindings.Add(new IBinding[]
                {
                    negativeButton.SetCommandEx(ViewModel.CancelCommand),
                    positiveButton.SetCommandEx(ViewModel.SaveCommand)
                });
            }

            private void Loaded_Changed() => content.SetVisible(ViewModel.Loaded);

            private void Message_Changed() => message.Text = ViewModel.Message;
        }
    }
}
