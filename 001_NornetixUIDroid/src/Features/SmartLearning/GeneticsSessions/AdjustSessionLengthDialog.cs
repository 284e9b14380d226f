/*
 * Shows the AdjustSessionLengthModal view model as a full-screen dialog. The dialog's own view is
 * an empty FrameLayout, and a private child fragment fills it. On first creation OnCreate builds
 * that child, copies the dialog's parameters onto it and commits it into the container id. The
 * child inflates its layout and caches its views. In OnViewStateRestored it sets the title once,
 * then registers bindings for loaded, load state, busy, message and two buttons.
 */
using System;
using System.Linq.Expressions;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.SmartLearning.GeneticSessions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.Shared.Helpers;

namespace Nornetix.UI.Droid.Features.SmartLearning.GeneticsSessions
{
    [NavigatableFragment(typeof(AdjustSessionLengthModal))]
    public class AdjustSessionLengthDialog : DialogFragment
    {
        /// <summary>
        /// The FrameLayout in OnCreateView gets this id and the Replace call targets it, so both
        /// uses must stay the same value.
        /// </summary>
        private const int ContainerId = 2131362516;

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The style is set before the dialog is built so the full-screen theme takes effect.
            SetStyle(StyleNormal, Resource.Style.AppTheme_FullScreenDialog);

            // After a restore the fragment manager brings the child back itself, so adding it here
            // again would stack a second copy.
            if (savedInstanceState == null)
            {
                var fragment = new AdjustSessionLengthFragment();
                // The child receives the same parameters the dialog was opened with.
                fragment.CopyParametersFrom(this);

                // CommitNow applies the replace immediately instead of queuing it.
                ChildFragmentManager.BeginTransaction()
                    .Replace(ContainerId, fragment)
                    .CommitNow();
            }
        }

        public override View? OnCreateView(LayoutInflater? inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            // The container carries only ContainerId; all visible content comes from the child
            // fragment.
            return new FrameLayout(Context!)
            {
                Id = ContainerId
            };
        }
        
        /// <summary>
        /// The fragment holds the layout and all bindings to the view model, so the dialog class
        /// stays a thin host.
        /// </summary>
        private class AdjustSessionLengthFragment : BaseViewModelFragment2<AdjustSessionLengthModal>
        {
            /// <summary>
            /// These fields are assigned in OnCreateView; null! only silences nullable warnings, so
            /// they must not be touched earlier.
            /// </summary>
            private TextView title = null!;
            private View content = null!;
            private TextView message = null!;
            private TextView keepButton = null!;
            private TextView adjustButton = null!;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
            {
                var view = inflater.Inflate(Resource.Layout.fragment_session_adjust_session_length, container, false)!;
                title = view.FindViewById<TextView>(Resource.Id.textView_title)!;
                content = view.FindViewById(Resource.Id.frameLayout_content)!;
                message = view.FindViewById<TextView>(Resource.Id.textView_message)!;
                keepButton = view.FindViewById<TextView>(Resource.Id.textView_keep)!;
                adjustButton = view.FindViewById<TextView>(Resource.Id.textView_adjust)!;
                return view;
            }

            public override void OnViewStateRestored(Bundle? savedInstanceState)
            {
                base.OnViewStateRestored(savedInstanceState);

                // Title is copied once rather than bound, so later changes to it will not show.
                title.Text = ViewModel.Title;

                // Load state is shown on the fragment's root View, while busy and visibility apply
                // only to the content frame.
                Bindings.Add(new Binding[]
                {
                    this.SetBinding(() => ViewModel.Loaded).WhenSourceChanges(Loaded_Changed),
                    this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
                    this.SetBinding(() => ViewModel.Busy).WhenSourceChanges(() => content.SetBusy(ViewModel.Busy)),
                    this.SetBinding(() => ViewModel.Message).WhenSourceChanges(Message_Changed)
                });

                // Each button gets a ButtonBinding so its title and command bindings are kept and
                // detached as one entry.
                Bindings.Add(new IBinding[]
                {
                    new ButtonBinding(keepButton, ViewModel.KeepButton),
                    new ButtonBinding(adjustButton, ViewModel.AdjustButton)
                });
            }
            
            private void Loaded_Changed() => content.SetVisible(ViewModel.Loaded);

            private void Message_Changed() => message.Text = ViewModel.Message;

            /// <summary>
            /// ButtonBinding bundles the two bindings for one button behind a single IBinding.
            /// </summary>
            private class ButtonBinding : IBinding
            {
                private readonly IBinding[] bindings;

                public ButtonBinding(TextView view, AdjustSessionLengthModal.Button model)
                {
                    View = view;
                    Model = model;

                    bindings = new IBinding[]
                    {
                        this.SetBinding(() => Model.Title, () => View.Text).Wrap(),
                        View.SetCommandEx(Model.Command)
                    };
                }

                public TextView View { get; }
                public AdjustSessionLengthModal.Button Model { get; }

                /// <summary>
                /// Detaches every inner binding, so both the title and the command stop tracking
                /// the model.
                /// </summary>
                public void Detach() => Array.ForEach(bindings, binding => binding.Detach());
            }
        }
    }
}
