/*
 * Builds the sharing step of the new-case flow. A scrolling body holds three tabs: share with a
 * person found by search, with a group picked from a drop-down, or by typed emails with a tip and
 * a note. Below the tabs come the list of sharing records and a required comment limited to 250
 * characters. The footer has Share and Complete buttons, and a loading layer is shown while the
 * view model is in progress. Picking a tab writes it to the view model's SelectedSubtab, and all
 * bindings go into the fragment's Subscriptions.
 */
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Collections.Generic;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Android.Graphics.Drawables;
using Android.Widget;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using AndroidX.Core.Content;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    public class ShareFragment : BaseViewModelFragmentWithoutCleanup<Core.Presentation.Cases.PostNewCase.ShareViewModel>
    {
        /// <summary>
        /// The current tab value is cast straight to ShareViewModel.SubTab. The order of the Tabs
        /// array (person, group, email) therefore decides which sub-tab the view model sees, and
        /// reordering the tabs changes that mapping. On the email tab, the outer FieldView and the
        /// inner EditTextFieldView are both bound to EmailsReference. Each sharing record is shown
        /// as its localized string, and the button captions come from Localizer and are shown in
        /// capitals.
        /// </summary>
        public override View CreateView()
        {
            // This class derives from BaseViewModelFragmentWithoutCleanup, not ReactiveFragment,
            // so it makes the same two captures itself, before any control below is constructed.
            CurrentContext.Capture(Context);
            ReactiveContext.Capture(Subscriptions);
            // The layered layout has two layers: the screen layout first, then the loading view
            // created with 0.3f and shown only while the view model is in progress.
            return new LayeredLayout
            {
                Layers = new List<View>
                {
                    new ScreenLayout(Context)
                    {
                        // The 16 dp margin is set on the whole screen layout. Header is a Nothing
                        // view, so the body and the footer make up the visible content.
                        HorizontalMargin = 16.Dp(),
                        Header = new Nothing(Context),
                        Body = new ScrollLayout(Context)
                        {
                            Item = new VerticalStackView(Context)
                            {
                                Items = new List<Android.Views.View>
                                {
                                    Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), Context),
                                    new PredefinedTabsLayout(Resource.String.share_tabs_name, Context, Subscriptions, true)
                                    {
                                        Tabs = new []
                                        {
                                            ITab.New(ViewModel.ShareWithPerson,
                                                (c) => new VerticalStackView(Context)
                                                {
                                                    Items = new List<Android.Views.View>
                                                    {
                                                        new SearchFieldView(Context)
                                                            .WithStyle(LabelWithPlaceholderStyle.Default)
                                                            .BindWith(ViewModel.UserReference, Subscriptions)
                                                            .BindHintWithTitle(ViewModel.UserReference)
                                                    }
                                                }),
                                            ITab.New(ViewModel.ShareWithGroup,
                                                (c) => new VerticalStackView(Context)
                                                {
                                                    Items = new List<Android.Views.View>
                                                    {
                                                        new DropDownFieldView(Context, iconAlignment: Alignment.LeadingToTrailing)
                                                            .BindWith<SharingGroup>(ViewModel.GroupReference, Subscriptions, Activity.SupportFragmentManager)
                                                    }
                                                }),
                                            ITab.New(ViewModel.ShareByEmail,
                                                (c) => new VerticalStackView(Context)
                                                {
                                                    Items = new List<Android.Views.View>
                                                    {
                                                        new FieldView(Context)
                                                            .BindWith(ViewModel.EmailsReference, Subscriptions)
                                                            .SetStyle(FormItemStyle.RequiredInput.Input)
                                                            .SetContent(new EditTextFieldView(Context)
                                                                .WithStyle(FormItemStyle.RequiredInput.Input)
                                                                .BindWith(ViewModel.EmailsReference, Subscriptions)
                                                                .BindHintWith(ViewModel.EmailsReference, Subscriptions)),
                                                        Layouts.LinearLayoutExtensions.OfSpace(4.Dp(), Context),
                                                        new AppCompatTextView(Context).Make(x =>
                                                        {
                                                            // Text is assigned once, when the email tab's
                                                            // content is built; it is not bound. A later change
                                                            // to EmailsReference.Tip does not appear until this
                                                            // content is built again.
                                                            x.Text = ViewModel.EmailsReference.Tip;
                                                            // The tip and the note below share one label style.
                                                            x.ApplyStyle(LabelStyle.ShareByEmailTipAndNote);
                                                        }),
                                                        Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), Context),
                                                        new AppCompatTextView(Context).Make(x =>
                                                        {
                                                            // Like the tip, the note is read once at build time
                                                            // rather than kept in sync.
                                                            x.Text = ViewModel.ShareByEmailNote;
                                                            // Same style as the tip above, so both read as one
                                                            // block of guidance.
                                                            x.ApplyStyle(LabelStyle.ShareByEmailTipAndNote);
                                                        }),
                                                        Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), Context),
                                                    }
                                                }),
                                        }
                                    }
                                    .Make(tabs => tabs.CurrentTab
                                        .Subscribe(tab => ViewModel.SelectedSubtab = (ShareViewModel.SubTab)tab)
                                        .InScopeOf(Subscriptions)),
                                    Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), Context),
                                    new VerticalStackView(Context)
                                        .BindWith(ViewModel.SharingRecords,
                                            (vm, s) => new AppCompatTextView(Context)
                                                .ApplyStyle(LabelStyle.SharingRecord)
                                                .BindWith(vm.ToLocalizedString()),
                                            Subscriptions),
                                    Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), Context),
                                    new EditTextMultilineWithDescriptionView( Context, ViewModel.Comment, FormItemStyle.RequiredInput, Subscriptions, 250),
                                }
                            }
                        },
                        Footer = new VerticalStackView(Context)
                        {
                            Spacing = 8.Dp(),
                            Items = new List<Android.Views.View>
                            {
                                new AppCompatButton(Context).ApplyStyle(ButtonStyle.Secondary)
                                    .BindWith(ViewModel.Share, Subscriptions)
                                    .BindWith(Core.Infrastructure.Localization.Localizer.Localize("Share"))
                                    .AllCaps(),
                                new AppCompatButton(Context).ApplyStyle(ButtonStyle.Primary)
                                    .BindWith(ViewModel.Complete, Subscriptions)
                                    .BindWith(Core.Infrastructure.Localization.Localizer.Localize("Complete"))
                                    .AllCaps(),
                                Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), Context),
                            },
                        },
                    },
                    new FullScreenBlockLoadingView(Context, 0.3f).ShowIfInProgress(ViewModel, Subscriptions),
                }
            };
        }
        
        /// <summary>
        /// The view model is the parent PostNewCaseFragment's Share. If there is no such parent,
        /// the as cast gives null and this throws NullReferenceException. If Share is of another
        /// type, the cast throws InvalidCastException.
        /// </summary>
        public override ShareViewModel CreateModelInstance() => (ShareViewModel)((ParentFragment as PostNewCaseFragment).ViewModel.Share);
    }
}
