/*
 * Builds the last step of the new-case flow. It shows a required author selection and a required
 * privacy selection, then footer buttons for the main action, saving to edit later and preview
 * mode, with a loading overlay on top. All controls bind to PostViewModel through Subscriptions,
 * and that view model comes from the parent PostNewCaseFragment's view model. Like the polls step,
 * it works only as a child page of that fragment.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.DatePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using static Android.Resource;
using Attribute = Android.Resource.Attribute;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    /// <summary>
    /// Created by StepsAdapter in PostNewCaseFragment for a PostViewModel step.
    /// </summary>
    public class PostFragment : BaseViewModelFragmentWithoutCleanup<PostViewModel>
    {
        /// <summary>
        /// Each selection is preceded by a FieldDescriptionView bound to the same view model field
        /// and styled as required input, and spacers of 4 dp and 30 dp separate the groups.
        /// </summary>
        public override View CreateView()
        {
            // Both captures run before any view is built, so controls created below can read them.
            CurrentContext.Capture(Context);
            // Unlike the polls step, this one also captures the Subscriptions collection.
            ReactiveContext.Capture(Subscriptions);

            // The footer's main button gets its text from the MainAction binding and is set to all
            // caps. The other two buttons get fixed localized labels, and the order of the
            // BindWith calls differs between them.
            return new LayeredLayout
            {
                Layers = new List<View>
                {
                    new ScreenLayout(Context)
                    {
                        // Keeps 16 dp of horizontal margin around header, body and footer.
                        HorizontalMargin = 16.Dp(),
                        Header = new Nothing(Context),
                        Body = new ScrollLayout(Context)
                        {
                            Item = new VerticalStackView(Context)
                            {
                                Items = new List<View>
                                {
                                    new FieldDescriptionView(Context, ViewModel.Author, Subscriptions)
                                        .WithStyle(FormItemStyle.RequiredInput),
                                    
                                    new SelectionView<PostViewModel.PostAuthor>(Context, ViewModel.Author, Subscriptions),
                                    
                                    4.Dp().OfSpace(Context),

                                    new FieldDescriptionView(Context, ViewModel.PrivacySetting, Subscriptions)
                                        .WithStyle(FormItemStyle.RequiredInput),

                                    new SelectionView<PrivacyLevel>(Context, ViewModel.PrivacySetting, Subscriptions),

                                    30.Dp().OfSpace(Context),
                                }
                            }
                        },
                        Footer = new VerticalStackView(Context)
                        {
                            Spacing = 8.Dp(),
                            Items = new List<View>
                            {
                                new AppCompatButton(Context)
                                    .ApplyStyle(ButtonStyle.Primary)
                                    .BindWith(ViewModel.MainAction, Subscriptions)
                                    .AllCaps(),
                                new AppCompatButton(Context)
                                    .ApplyStyle(ButtonStyle.Secondary)
                                    .BindWith(ViewModel.SaveAndEditLater, Subscriptions)
                                    .BindWith(Localizer.Localize("SAVE AND EDIT LATER")),
                                new AppCompatButton(Context)
                                    .ApplyStyle(ButtonStyle.White)
                                    .BindWith(Localizer.Localize("CASE PREVIEW MODE"))
                                    .BindWith(ViewModel.Preview, Subscriptions),
                                8.Dp().OfSpace(Context),
                            }
                        }
                    },
                    new FullScreenBlockLoadingView(Context, 0.3f)
                        .ShowIfInProgress(ViewModel, Subscriptions),
                }
            };
        }

        /// <summary>
        /// Reuses the parent's Post child view model, so values chosen here live in
        /// PostNewCaseViewModel.
        /// </summary>
        public override PostViewModel CreateModelInstance()
        {
            // If the parent is not a PostNewCaseFragment, the as cast gives null and reading
            // ViewModel throws a NullReferenceException.
            return (ParentFragment as PostNewCaseFragment).ViewModel.Post;
        }
    }
}
