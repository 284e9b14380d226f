/*
 * Comment popup that runs only inside a PollSliderFragment and adds a control for choosing whether
 * a comment attaches to the poll or to its case. OnCreate rejects any other parent before base
 * setup runs, so CreateInputView can cast the parent and read the current slide's model.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Polls;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Features.Polls.Slider;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Comments
{
	[Services.KeepModelAlive.KeepModelAlive]
	public class PollCommentsPopupFragment : CommentsPopupFragment
	{
		public override void OnCreate(Bundle savedInstanceState)
		{
			if (!(ParentFragment is PollSliderFragment))
				throw new InvalidOperationException("This comment popup is designed to work in context of poll, but currently it is attached into '" + ParentFragment.GetType().Name + "'.");
			base.OnCreate(savedInstanceState);
		}
		protected override MessageInputWithAttachmentsView CreateInputView(Context context)
		{
			// The model comes from whichever slide is current when the input view is built.
			var model = ParentFragment.CastTo<PollSliderFragment>().Slides.GetCurrent();
			// The link-style button takes its title and visibility from the switcher and runs it
			// on click. Its bindings join the fragment's Subscriptions, and it spans the parent's
			// width with 16 dp side margins.
			return new MessageInputWithAttachmentsView(context,
				new FormWithAttachmentsView(context,
					new VerticalStackView(context)
					{
						Items = new View[] {
							new AppCompatButton(context)
								.ApplyStyle(Core.Presentation.Common.Styles.ButtonStyle.Link)
								.CustomBehaviorFor(model.AttachToPollOrCaseSwitcher)
								.With<BindTitle>()
								.With<BindVisibility>()
								.With<ExecuteOnClick>()
								.Apply(Subscriptions)
								.WithFrame(x => x.WidthOfParent().HeightOfSelf()
									.HorizontalMargin(16.Dp()))
						}
					},
					null
				)
			);
		}
	}
}
