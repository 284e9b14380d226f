/*
 * Binds one article row of a RecyclerView list. Create inflates the row layout and can wrap it in
 * a padded container, and the private constructor looks up each child view once. Bind then fills
 * those views from an ArticleListItem: it picks which vote, value and response views to show from
 * the evidence vote state, and colours a progress bar from the article's progress.
 */
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Formatting;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Helpers;
using EvidenceType = Nornetix.Core.Data.Articles.PostType;

namespace Nornetix.UI.Droid.Features.Articles
{
	public class ArticleItemViewHolder : RecyclerView.ViewHolder
	{
		/// <summary>
		/// Private, so instances come only through Create; FindViewById searches descendants, so
		/// these lookups still succeed when Create has wrapped the row in a spacing container.
		/// </summary>
		private ArticleItemViewHolder(View itemView)
			: base(itemView)
		{
			Title = itemView.FindViewById<TextView>(Resource.Id.title);
			Authors = itemView.FindViewById<TextView>(Resource.Id.authors);
			Source = itemView.FindViewById<TextView>(Resource.Id.source);
			JournalCover = itemView.FindViewById<ImageView>(Resource.Id.journal_cover);
			Type = itemView.FindViewById<TextView>(Resource.Id.type);
			Level = itemView.FindViewById<TextView>(Resource.Id.level);
			Pdf = itemView.FindViewById<View>(Resource.Id.pdf);
			VoteButton = itemView.FindViewById<TextView>(Resource.Id.vote);
			Responses = itemView.FindViewById<TextView>(Resource.Id.responses);
			Value = itemView.FindViewById<TextView>(Resource.Id.value);
			Progress = itemView.FindViewById<View>(Resource.Id.progress);
		}

		public TextView Title { get; }

		public TextView Authors { get; }

		public TextView Source { get; }

		public ImageView JournalCover { get; }

		public TextView Type { get; }

		public TextView Level { get; }

		public View Pdf { get; }

		public TextView VoteButton { get; }

		public TextView Responses { get; }

		public TextView Value { get; }

		public View Progress { get; }

		/// <summary>
		/// Row views are recycled, so each call sets the visibility of every optional view
		/// explicitly instead of relying on whatever an earlier article left behind.
		/// </summary>
		public void Bind(ArticleListItem article)
		{
			Title.Text = article.Title;
			Authors.Text = article.JournalPostAuthors;
			Source.Text = article.JournalName;
			JournalCover.GetImageBitmapFromUrl(article.JournalClub?.JournalCoverUrl);
			Type.ApplyAppearance(EvidenceTypeAppearance.Of(article));
			Level.ApplyLevel(article.Level);

			Pdf.Visibility = article.HasPdf ? ViewStates.Visible : ViewStates.Gone;
			// These start hidden and only the evidence branch below turns them back on, so
			// articles without evidence never show them.
			VoteButton.Visibility = ViewStates.Gone;
			Responses.Visibility = ViewStates.Gone;
			Value.Visibility = ViewStates.Gone;

			if (article.Evidence != null)
			{
				var evidence = article.Evidence;
				// NotVote shows the localized "Vote" label and NotVoteHasCme shows "VoteCME"; the
				// other states leave the button hidden.
				if (evidence.VoteState is EvidenceUserVoteState.NotVote or EvidenceUserVoteState.NotVoteHasCme)
				{
					VoteButton.Visibility = ViewStates.Visible;
					VoteButton.Text = evidence.VoteState == EvidenceUserVoteState.NotVoteHasCme
						? Localizer.Localize("VoteCME")
						: Localizer.Localize("Vote");
				}

				if (evidence.VoteState == EvidenceUserVoteState.VoteOk)
				{
					Value.Visibility = ViewStates.Visible;
					// A missing footprint is formatted as a value of 0.
					Value.Text = EvidenceValueFormatter.Format(evidence.Footprint?.EvidenceValue ?? 0);
				}

				if (evidence.VoteState == EvidenceUserVoteState.VoteOk)
				{
					Responses.Visibility = ViewStates.Visible;
					// With no footprint the count interpolates as empty, leaving only a space and
					// the localized label.
					Responses.Text = $"{evidence.Footprint?.VotesCount} {Localizer.Localize("PostResponses")}";
				}
				else if (evidence.VoteState == EvidenceUserVoteState.VoteLessNeeded)
				{
					// VoteLessNeeded shows the pending text instead of a count; any other state
					// keeps Responses hidden.
					Responses.Visibility = ViewStates.Visible;
					Responses.Text = Localizer.Localize("VotePending");
				}
			}

			Progress.Visibility = article.Progress.HasValue ? ViewStates.Visible : ViewStates.Gone;
			// The colour is set even when the bar is hidden, using progress 0 when none is
			// present.
			Progress.SetBackgroundColor(ProgressColors.Evidence.GetProgressColor(article.Progress ?? 0).HexAsColor());
		}

		public static ArticleItemViewHolder Create(ViewGroup parent, bool spacing = false)
		{
			var context = parent.Context;
			var view = LayoutInflater.From(context)
				.Inflate(Resource.Layout.article_item, parent, false);

			// With spacing, the row is nested in a full-width RelativeLayout padded by
			// context.GetPx(5) above and below, and that wrapper becomes the holder's item view.
			if (spacing)
			{
				var px = context.GetPx(5);
				var verticalSpacing = new RelativeLayout(context)
				{
					LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
				};

				verticalSpacing.SetPadding(0, px, 0, px);
				verticalSpacing.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

				view = verticalSpacing;
			}

			return new ArticleItemViewHolder(view);
		}
	}
}
