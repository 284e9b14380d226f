/*
 * Paints a media bar with the theme toolbar color and decides whether the bar shows for a
 * question. ToogleMediaBar can install a media adapter on the pager, passing it the
 * response-expanded flag. It then counts the body and response images and videos to choose the
 * bar's visibility.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using AndroidX.RecyclerView.Widget;
using AA=Android.Animation;
using AndroidX.Lifecycle;
using ARecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using Android.App;
using Android.OS;
using Android.Content.Res;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.Presentation.Common;
using AndroidX.ViewPager.Widget;
using Nornetix.UI.Droid.Adapters.QBank.TestExecution;
using Android.Graphics.Drawables;
using Android;

namespace Nornetix.UI.Droid.Helpers.ViewHelpers
{
	public class MediaBarHelper
	{
		View mediaBar;
		QuestionViewModel questionViewModel;

		public MediaBarHelper(View mediaBar, QuestionViewModel questionViewModel)
		{
			this.mediaBar = mediaBar;
			this.mediaBar.SetBackgroundColor(Color.ParseColor(Core.Presentation.Common.UITheme.ColorSchema.ToolBarBackground));
			this.questionViewModel = questionViewModel;

		}

		public void ToogleMediaBar(MediaPagerAdapter mediaAdapter, ViewPager viewPager, bool disableAnimation = false)
		{


			if (mediaAdapter != null)
			{
				mediaAdapter.ResponseExpand = questionViewModel.ResponseExpanded.Value;
				viewPager.Adapter = mediaAdapter;
			}
			// Missing arrays count as zero, so a question with no media lists hides the bar.
			var respImgCount = questionViewModel.Question.ResponseImages?.Length ?? 0;
			var imagesCount = questionViewModel.Question.Body.Images?.Length ?? 0;
			var videosCount = questionViewModel.Question.Body.Videos?.Length ?? 0;
			var respVideoCount = questionViewModel.Question.ResponseVideos?.Length ?? 0;

			if (imagesCount + videosCount > 0)
			{
				mediaBar.Visibility = ViewStates.Visible;
			}
			else
			{
				// With no body media, the bar shows only for response media while the response is
				// expanded. For example, 0 body items and 2 response images give Visible when
				// expanded is true and Gone when it is false.
				if (questionViewModel.ResponseExpanded.Value && respImgCount + respVideoCount > 0 && imagesCount + videosCount == 0)
				{
					mediaBar.Visibility = ViewStates.Visible;
				}
				else
				{
					if (!questionViewModel.ResponseExpanded.Value &&  respImgCount + respVideoCount > 0 && imagesCount + videosCount == 0)
					{
						mediaBar.Visibility = ViewStates.Gone;
					}
					else
					{
						mediaBar.Visibility = ViewStates.Gone;
					}
				}
			}
		}
	}
}
