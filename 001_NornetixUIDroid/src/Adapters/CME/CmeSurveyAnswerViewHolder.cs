/*
 * Binds one survey answer row by setting the caption text, exposing the option's Id through
 * OptionId and setting the radio button to the given selection state.
 */
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.Groups;

namespace Nornetix.UI.Droid.Adapters.CME
{
	public class CmeSurveyAnswerViewHolder : RecyclerView.ViewHolder
	{
		private readonly TextView answerRow;

		private readonly AppCompatRadioButton answerRadioBtn;

		/// <summary>
		/// Holds the id of the last option bound, so it changes when the row view is reused for
		/// another option.
		/// </summary>
		public int OptionId { get; private set; }

		public CmeSurveyAnswerViewHolder(Android.Views.View view)
			: base(view)
		{
			answerRow = view.FindViewById<TextView>(Resource.Id.answerRow);
			answerRadioBtn = view.FindViewById<AppCompatRadioButton>(Resource.Id.answerRadioBtn);
		}

		public void Update(CmeSurveyQuestionOption option, bool isSelected)
		{
			answerRow.Text = option.Caption;
			OptionId = option.Id;
			Check(isSelected);
		}

		private void Check(bool isChecked)
		{
			answerRadioBtn.Checked = isChecked;
		}
	}
}
