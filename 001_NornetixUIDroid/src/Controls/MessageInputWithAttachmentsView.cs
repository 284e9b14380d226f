/*
 * Hosts a comment form with attachments and slides it in or out whenever a view model's active
 * state changes. BehaviorFor wires up the form's own behaviors and turns a tap on the inactive
 * form into activation. It also handles the close button, asking before discarding content in
 * pop-up mode, and calls SetActive for each distinct IsActive value. After ShowIn, activation adds
 * this view to the given root and deactivation removes it. Otherwise the view stays where AttachTo
 * placed it.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.AppCompat.App;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Services;
using Nornetix.UI.Droid.Extensions;
using static Android.Views.Animations.Animation;

namespace Nornetix.UI.Droid.Controls
{
    public class MessageInputWithAttachmentsView : FrameLayout
    {
        readonly FormWithAttachmentsView form;
        ViewGroup parent;

        public MessageInputWithAttachmentsView(Context context, FormWithAttachmentsView content = null) : base(context)
        {
            Background = new ColorDrawable(Color.Transparent);

            // Without supplied content, a form with no attachments is created.
            form = content ?? new FormWithAttachmentsView(context, attachments: null);
            form.Clickable = true;
            // The form a tap starts is told apart from its field (disabled until then).
            form.ContentDescription = context.GetString(Resource.String.comment_form);
            form.AddInto(this, x => x.WidthOfParent().HeightOfParent());

            // The view starts inactive: focus leaves the form and it slides out. The parent is
            // still null here, so nothing is removed.
            SetActive(false);
        }

        void SetActive(bool isActive)
        {
            if (isActive)
            {
                if (PopUpMode)
                {
                    // The view is detached first, because Android refuses to add a view that
                    // already has a parent. It then fills the pop-up root.
                    this.RemoveFromParent();
                    parent.AddView(this, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
                    var animation = AnimationUtils.LoadAnimation(parent.Context, Resource.Animation.ani_popup_slide_in_up);
                    // The platform's short animation time overrides the duration defined in the
                    // animation resource.
                    animation.Duration = parent.Context.Resources.GetInteger(Android.Resource.Integer.ConfigShortAnimTime);
                    // Focus and the Active flag wait until the slide-in ends, so the form only
                    // becomes active once it is fully shown.
                    animation.AnimationEnd += (sender, args) =>
                    {
                        form.Focus();
                        form.Active = true;
                    };
                    StartAnimation(animation);
                }
                else
                {
                    // Outside pop-up mode, the same slide-in plays in place without moving the
                    // view.
                    var animation = AnimationUtils.LoadAnimation(Context, Resource.Animation.ani_popup_slide_in_up);
                    animation.Duration = Context.Resources.GetInteger(Android.Resource.Integer.ConfigShortAnimTime);
                    animation.AnimationEnd += (sender, args) =>
                    {
                        form.Focus();
                        form.Active = true;
                    };
                    StartAnimation(animation);
                }
            }
            else
            {
                // Focus is dropped at once. Clearing the Active flag and the pop-up removal wait
                // until the slide-out ends.
                form.LeaveFocus();

                var animation = AnimationUtils.LoadAnimation(Context, Resource.Animation.ani_popup_slide_out_down);
                animation.Duration = Context.Resources.GetInteger(Android.Resource.Integer.ConfigShortAnimTime);
                animation.AnimationEnd += (sender, args) =>
                {
                    ClearFocus();

                    if (PopUpMode)
                    {
                        this.RemoveFromParent();
                    }
                    form.Active = false;
                };
                StartAnimation(animation);
            }
        }

        public int MinHeight => 60;
        /// <summary>
        /// Pop-up mode depends only on whether ShowIn has stored a non-null root.
        /// </summary>
        public bool PopUpMode => parent != null;

        /// <summary>
        /// This only stores the root. The view is added to it the next time it becomes active.
        /// </summary>
        public void ShowIn(ViewGroup root)
        {
            parent = root; 
        }

        /// <summary>
        /// This moves the view into the given root to fill it, without changing PopUpMode.
        /// </summary>
        public void AttachTo(ViewGroup root)
        {
            this.RemoveFromParent();
            root.AddView(this, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        }

        /// <summary>
        /// Returning false leaves touches on this container unconsumed, so they reach the views
        /// beneath it. The form handles its own clicks.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public BehaviorSet<CommentInputForm, MessageInputWithAttachmentsView> BehaviorFor(CommentInputForm viewModel) =>
            new BehaviorSet<CommentInputForm, MessageInputWithAttachmentsView>(viewModel, this)
            .With(x =>
            {
                // The form's own subscriptions share this scope, so they end together with the
                // ones below.
                x.View.form.BehaviorFor(x.ViewModel).Apply(x.Subscriptions);
                // The form takes touches (Clickable): a tap on it while inactive starts a comment
                // on the thread itself, with no reply path, as a comment's Reply starts one on it.
                x.View.form.ObserveClick().Where(_ => !x.ViewModel.Active).Subscribe(_ =>
                {
                    x.ViewModel.Active = true;
                }).InScopeOf(x.Subscriptions);
                // In pop-up mode with content, a dialog asks before discarding. Without content,
                // or when the form is inline, close deactivates without clearing.
                x.View.form.Close.ObserveClick().Subscribe(a =>
                {
                    if (x.View.PopUpMode)
                    {
                        if (x.ViewModel.AnyContent)
                        {
                            new AlertDialog.Builder(Context, Resource.Style.MB_AlertDialog)
                                .SetTitle("Discard comment?")
                                .SetPositiveButton("Discard", (_, _) =>
                                {
                                    // The content is cleared before deactivation, so the form
                                    // closes empty.
                                    x.ViewModel.Clear();
                                    x.ViewModel.Active = false;
                                })
                                .SetNegativeButton("Keep typing", (_, _) => { })
                                .Create()
                                .Show();
                        }
                        else
                        {
                            x.ViewModel.Active = false;
                        }
                    }
                    else
                    {
                        x.ViewModel.Active = false;
                    }
                }).InScopeOf(x.Subscriptions);
                // DistinctUntilChanged stops repeated equal values from replaying the slide
                // animation.
                x.ViewModel.IsActive.DistinctUntilChanged().Subscribe(isActive =>
                {
                    x.View.SetActive(isActive);
                }).InScopeOf(x.Subscriptions);
            }
        );
    }
}
