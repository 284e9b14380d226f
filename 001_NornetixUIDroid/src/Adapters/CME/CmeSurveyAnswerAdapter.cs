/*
 * Lists the answer options of one survey question as rows with a radio button. The question is
 * picked by the index given at construction, and its option data is read through the view model on
 * every call.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Groups;

namespace Nornetix.UI.Droid.Adapters.CME
{
	public class CmeSurveyAnswerAdapter : BaseAdapter
	{
		private readonly Activity context;

		private readonly CmeSurveyViewModel viewModel;


		private readonly int questionPosition;

		public CmeSurveyAnswerAdapter(CmeSurveyViewModel viewModel, int positin, Activity context)
		{
			questionPosition = positin;
			this.viewModel = viewModel;
			this.context = context;
		}

		/// <summary>
		/// Evaluated on each access, so Count and GetView follow whatever the view model returns
		/// for that index at the time.
		/// </summary>
		Core.BusinessLogic.Groups.CmeSurveyQuestion Question => viewModel[questionPosition];

		public override int Count => Question.Options.Count;

		public override Java.Lang.Object GetItem(int position)
		{
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var option = Question.Options[position];

			if (convertView == null)
			{
				convertView = context.LayoutInflater.Inflate(Resource.Layout.cme_survey_answer_item, parent, false);
			}

			var viewHolder = convertView.Tag as CmeSurveyAnswerViewHolder;

			if (viewHolder == null)
			{
				viewHolder = new CmeSurveyAnswerViewHolder(convertView);
				convertView.Tag = viewHolder;
			}

			// The two-index indexer yields a string for this option's selection. Only an exact
			// match with bool.TrueString ("True") checks the radio button, and any other string or
			// null leaves it unchecked.
			var selected = viewModel[questionPosition, position];

			viewHolder.Update(option, bool.TrueString == selected);

			return convertView;
		}
	}
}
