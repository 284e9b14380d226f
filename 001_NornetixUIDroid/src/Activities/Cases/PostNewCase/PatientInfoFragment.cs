/*
 * Builds the Android patient-information form for posting a new case, with each field view bound
 * to a property of a PatientInfoViewModel taken from the parent PostNewCaseFragment. Every binding
 * and subscription is added to the fragment's Subscriptions collection, so they can all be
 * disposed together. The date-of-birth/age choice is a two-tab layout, and the selected tab index
 * is written back to the view model as SetAgeWay. Below the fields, a procedure history section
 * shows one item view per procedure, or a "Procedure pending" label when there are none. A loading
 * overlay is layered over the screen while the view model reports progress.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase {
	/// <summary>
	/// This fragment does not build its own view model. It borrows one from the parent fragment, so
	/// the parent and this page share a single PatientInfoViewModel instance.
	/// </summary>
	public class PatientInfoFragment : BaseViewModelFragmentWithoutCleanup<PatientInfoViewModel> {
		public override View CreateView() {
			// Called first, before the layout tree is built, because several views below
			// (ScreenLayout, EditTextFieldView, the stack views) are created without a Context
			// argument.
			Utils.CurrentContext.Capture(Context);
			// The field stack, procedure history and the add-procedure button sit inside the
			// ScrollLayout body. The save button is placed in Footer, outside the scrolled
			// content.
			return new LayeredLayout{
				Layers = new List<View>{
					new ScreenLayout{
						Header = new Nothing(),
						Body = new ScrollLayout{
							Item = new VerticalStackView{
								Items = new View[]{
									new VerticalStackView{
										Spacing = 8.Dp(),
										HorizontalMargin = 16.Dp(),
										Items = new View[]{
											new EditTextWithDescriptionView(Context, ViewModel.Diagnosis, FormItemStyle.RequiredInput, Subscriptions),
											new EditTextMultilineWithDescriptionView(Context, ViewModel.Identifier, FormItemStyle.OptionalInput, Subscriptions),
											new SearchFieldWithDescriptionView<LocalizableSearchHitViewModel>(Context, ViewModel.Topic, FormItemStyle.OptionalInput, Subscriptions),
											new PredefinedTabsLayout(Resource.Id.tab_layout){
												SwipeEnabled = true,
												Header = (context, models) => new TabsHeaderView(context, models, Subscriptions),
												Tabs = new []{
													ITab.New(
														new FieldViewModel<string>{
															Title = "Date of Birth",
															ValidationRules = { new FieldIsRequiredRule() }
														},
														c => new EquallyDistributedHorizontalStackView{
															Spacing = 8.Dp(),
															Items = new View[]{
																new EditTextFieldView()
																	.WithFullStyle(FormItemStyle.RequiredInput.Input)
																	.NextFocusIs(FocusSearchDirection.Right)
																	.BehaviorFor(ViewModel.MonthOfBirth)
																	.Without<TitleAsPlaceholder>()
																	.With<TipAsPlaceholder>()
																	.With<MakeNextFieldActiveWhenFilled>()
																	.Apply(Subscriptions),
																new EditTextFieldView()
																	.WithFullStyle(FormItemStyle.RequiredInput.Input)
																	.NextFocusIs(FocusSearchDirection.Right)
																	.BehaviorFor(ViewModel.DayOfBirth)
																	.Without<TitleAsPlaceholder>()
																	.With<TipAsPlaceholder>()
																	.With<MakeNextFieldActiveWhenFilled>()
																	.Apply(Subscriptions),
																new EditTextFieldView()
																	.WithFullStyle(FormItemStyle.RequiredInput.Input)
																	.NextFocusIs(FocusSearchDirection.Down)
																	.BehaviorFor(ViewModel.YearOfBirth)
																	.Without<TitleAsPlaceholder>()
																	.With<TipAsPlaceholder>()
																	.With<MakeNextFieldActiveWhenFilled>()
																	.Apply(Subscriptions)
															}
														}
													),
													ITab.New(
														new FieldViewModel<string>{
															Title = "Age",
															ValidationRules = { new FieldIsRequiredRule() }
														},
														c => new EditTextFieldView()
															.WithFullStyle(FormItemStyle.RequiredInput.Input)
															.BehaviorFor(ViewModel.Age)
															.Without<TitleAsPlaceholder>()
															.With<TipAsPlaceholder>()
															.Apply(Subscriptions)
													)
												}
											}.Make(tabs => {
												// The tab index is cast straight to WayToSetAge, so
												// the enum's integer order must match the Tabs
												// array. Index 0 is the "Date of Birth" tab and
												// index 1 is the "Age" tab. Reordering either side
												// would make the view model record the wrong way of
												// entering age.
												tabs.CurrentTab.Subscribe(tabIndex => ViewModel.SetAgeWay = (PatientInfoViewModel.WayToSetAge)tabIndex).InScopeOf(Subscriptions);
											}),
											new SelectGenderWithDescriptionView(Context, ViewModel.Gender, FormItemStyle.RequiredView, Subscriptions),
											new EditTextMultilineWithDescriptionView(Context, ViewModel.ChiefComplaint, FormItemStyle.RequiredInput, Subscriptions),
											new EditTextMultilineWithDescriptionView(Context, ViewModel.HistoryOfPresentedIllness, FormItemStyle.OptionalInput, Subscriptions),
											new EditTextMultilineWithDescriptionView(Context, ViewModel.PastMedicalHistory, FormItemStyle.OptionalInput, Subscriptions, 250, 
												new EditTextMultilineView(Context,
													new EditTextWithAutocompleteView(Context)
														.BehaviorFor(ViewModel.PastMedicalHistory)
														.With<DisplaySuggestedValueWhenFocusReceived>()
														.Apply(Subscriptions)
													)
												),
											new EditTextMultilineWithDescriptionView(Context, ViewModel.PhysicalExam, FormItemStyle.OptionalInput, Subscriptions)
										}
									},
									new ProcedureHistoryView(Context, ViewModel.ProceduresTitle, ViewModel.Procedures, Subscriptions),
									new AppCompatButton(Context).ApplyStyle(ButtonStyle.BoldLink).BindWith(ViewModel.AddProcedure, Subscriptions)
								}
							}
						},
						Footer = new AppCompatButton(Context)
							.ApplyStyle(ButtonStyle.Primary)
							.BindWith(ViewModel.SaveAndContinueButton, Subscriptions)
							.WithFrame(x => x
								.WidthOfParent()
								.Height(40.Dp())
								.HorizontalMargin(16.Dp())
								.MarginTop(8.Dp())
								.MarginBottom(8.Dp())
							)
					}.InScopeOf(Subscriptions),
					new FullScreenBlockLoadingView(Context, 0.3f).ShowIfInProgress(ViewModel, Subscriptions)
				}
			};
		}

		public override PatientInfoViewModel CreateModelInstance() {
			// This requires the fragment to be hosted inside a PostNewCaseFragment. Under any
			// other parent the `as` cast yields null and reading ViewModel throws a
			// NullReferenceException.
			return (ParentFragment as PostNewCaseFragment).ViewModel.PatientInfo;
		}

		public class ProcedureHistoryView : LinearLayout {
			/// <summary>
			/// The view takes the subscriptions collection from its owner, so its bindings and its
			/// items' bindings are disposed with the owning screen.
			/// </summary>
			public ProcedureHistoryView(Context context, LabelFieldViewModel title, IReactiveEnumerable<ProcedureViewModel> procedures, CompositeDisposable subscriptions, ProcedureHistorySectionStyle customStyle = null) : base(context) {
				// Passing null for customStyle falls back to ProcedureHistorySectionStyle.Default.
				var style = customStyle ?? ProcedureHistorySectionStyle.Default;
				Orientation = Orientation.Vertical;
				new FieldDescriptionView(context, title, subscriptions)
					.WithStyle(style.Header)
					.AddInto(this, x => x
						.WidthOfParent()
						.HeightOfSelf()
						.MarginHorizontal(16.Dp())
					);
				// Each ProcedureViewModel in the reactive collection gets its own
				// ProcedureHistoryItemView. The item receives the binding's per-item scope `s`
				// rather than the section's subscriptions.
				var items = new VerticalStackView(context){Spacing = 8.Dp()}
					.BindWith(
						(vm, s) => new ProcedureHistoryItemView(context, vm, s, style.Item), 
						procedures, subscriptions
					)
					.AddInto(this, x => x
						.WidthOfParent()
						.HeightOfSelf()
						.MarginTop(3.Dp())
					);
				
				// The `with` expression copies the pending-procedure input's DisableState style
				// record and overrides only the text colour and font size with the field-subtitle
				// values.
				var textField = new TitledFieldView(context)
					.WithStyle(style.ProcedurePending.Input.DisableState with{ TextColor = FormItemStyle.FieldSubtitle.TextColor, FontSize = FormItemStyle.FieldSubtitle.FontSize })
					.BindWith(Localizer.Localize("Procedure pending"))
					.AddInto(this, x => x
						.WidthOfParent()
						.HeightOfSelf()
						.MarginTop(3.Dp())
						.MarginHorizontal(16.Dp())
					);
				// This handler and the one below keep the list and the pending label mutually
				// exclusive. With zero procedures the list is Gone and the label is Visible. With
				// one or more procedures the list is Visible and the label is Gone.
				procedures.ObserveChanged().SubscribeAndInitialize(() => {
					items.Visibility = procedures.Any() ? ViewStates.Visible : ViewStates.Gone;
				}).InScopeOf(subscriptions);
				// This handler runs from a separate subscription on the same change stream, and is
				// also scoped to the section's subscriptions.
				procedures.ObserveChanged().SubscribeAndInitialize(() => {
					textField.Visibility = procedures.Any() ? ViewStates.Gone : ViewStates.Visible;
				}).InScopeOf(subscriptions);
			}

			public class ProcedureHistoryItemView : RelativeLayout {
				/// <summary>
				/// customStyle is optional; null uses ProcedureItemStyle.Default. The style is
				/// applied to the item container before any children are added.
				/// </summary>
				public ProcedureHistoryItemView(Context context, ProcedureViewModel vm, CompositeDisposable subscriptions, ProcedureItemStyle customStyle = null) : base(context) {
					var style = customStyle ?? ProcedureItemStyle.Default;
					this.ApplyStyle(style);

					// The title text follows vm.Title.Value, and each new value replaces the text.
					// The title is anchored 16dp from the left and 13dp from the top.
					var title = new AppCompatTextView(context)
						.ApplyStyle(style.ProcedureTitleStyle)
						.Make(title => vm.Title.Value.Subscribe(x => title.Text = x).InScopeOf(subscriptions))
						.AddInto(this, x => x
							.WidthOfSelf()
							.HeightOfSelf()
							.AtLeftOfParent(16.Dp())
							.AtTopOfParent(13.Dp())
						);
					
					// The check icon starts hidden. It is sized 18x18dp, vertically centred on the
					// title by matching top and bottom edges, and placed 8dp to the title's right.
					// It is tinted with the title's text colour.
					var tag = new AppCompatImageView(context)
						.Make(x => x.SetScaleType(ImageView.ScaleType.FitCenter))
						.Make(x => x.SetImageResource(Resource.Drawable.ic_siemens_done_2))
						.Make(x => x.SetColorFilter(style.ProcedureTitleStyle.TextColor.AndroidColor()))
						.Make(x => x.Visibility = ViewStates.Gone)
						.AddInto(this, x => x
							.Width(18.Dp())
							.Height(18.Dp())
							.TopToTopOf(title)
							.BottomToBottomOf(title)
							.LeftToRightOf(title, 8.Dp())
						);
					// The icon is visible only while vm.Tags contains at least one entry. It is
					// re-evaluated on every change to the tag collection.
					vm.Tags.ObserveChanged().SubscribeAndInitialize(() => {
						tag.Visibility = vm.Tags.Any() ? ViewStates.Visible : ViewStates.Gone;
					}).InScopeOf(subscriptions);
					
					// The description is capped at three lines and spans the parent width minus
					// 16dp on each side. It sits 8dp below the title.
					var description = new AppCompatTextView(context)
						.ApplyStyle(style.ProcedureDescriptionStyle)
						.Make(x => x.SetMaxLines(3))
						.Make(description => vm.Description.Value.Subscribe(x => description.Text = x).InScopeOf(subscriptions))
						.AddInto(this, x => x
							.WidthOfParent()
							.HeightOfSelf()
							.Below(title, 8.Dp())
							.HorizontalMargin(16.Dp())
						);
					
					// An empty 1dp-wide view reserves 25dp of height below the description, which
					// is where the bottom-anchored edit icon is placed.
					new View(context)
						.AddInto(this, x => x
							.Width(1.Dp())
							.Height(25.Dp())
							.Below(description)
						);
					
					// A null date shows an empty string. Otherwise the date is formatted with
					// ToShortDateString, which uses the current culture's short date pattern. The
					// date's baseline is aligned with the title at the right edge.
					var date = new AppCompatTextView(context)
						.ApplyStyle(style.ProcedureDateStyle)
						.Make(x => x.SetMaxLines(1))
						.Make(date => vm.Date.Value.Subscribe(x => date.Text = x == null ? string.Empty : x.Value.ToShortDateString()).InScopeOf(subscriptions))
						.AddInto(this, x => x
							.WidthOfSelf()
							.HeightOfSelf()
							.BaseLineTo(title)
							.AtRightOfParent(16.Dp())
						);
					
					// The edit icon has no click handler of its own, so a tap on it is handled by
					// the item-wide click below.
					new EditIconView(context)
						.AddInto(this, x => x
							.WidthOfSelf()
							.HeightOfSelf()
							.AtRightOfParent(16.Dp())
							.AtBottomOfParent(16.Dp())
						);

					// A tap anywhere on the item executes vm.Edit. The subscription lives in the
					// per-item scope passed in by the list binding.
					this.ObserveClick().ExecuteWhenRaised(vm.Edit).InScopeOf(subscriptions);
				}
			}
		}

	}
}
