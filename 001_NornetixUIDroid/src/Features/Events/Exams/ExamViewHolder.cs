/*
 * Holds one row of the exam list. The constructor looks up the row's views once and attaches a
 * single tap handler. UpdateData fills those views from a Test and keeps that Test as Model.
 * Create inflates the row layout and wraps it in a new holder.
 */
using System;

using Android.Graphics;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.UI.Droid.Features.QBank;

namespace Nornetix.UI.Droid.Features.Events.Exams
{
    public class ExamViewHolder : RecyclerView.ViewHolder
    {
        public ExamViewHolder(View itemView)
            : base(itemView)
        {
            TestName = itemView.FindViewById<TextView>(Resource.Id.exam_ugprade_info_exam_name);
            TestCode = itemView.FindViewById<TextView>(Resource.Id.exam_upgrade_code_text);
            TestDate = itemView.FindViewById<TextView>(Resource.Id.exam_upgrade_date_text);
            TestCompletionPercentage = itemView.FindViewById<TextView>(Resource.Id.exam_upgrade_score);
            TestCompletionImage = itemView.FindViewById<ImageView>(Resource.Id.exam_upgrade_check_image);
            HorizontalLine = itemView.FindViewById<View>(Resource.Id.upgrade_exam_horizontal_line);
            // The lambda reads OnClick when the tap happens, so assigning a new OnClick to a
            // reused row redirects later taps, and a null OnClick ignores them.
            ItemView.Click += (sender, args) => OnClick?.Invoke();
        }

        public Action OnClick { get; set; }
        public Test Model { get; set; }

        public TextView TestName { get; }
        public TextView TestCode { get; }
        public TextView TestDate { get; }
        public TextView TestCompletionPercentage { get; }
        public ImageView TestCompletionImage { get; }
        public View HorizontalLine { get; set; }

        public void UpdateData(Test test, Color? color = null)
        {
            Model = test;
            TestName.Text = test.DisplayName;
            TestCode.Text = test.TestCode;
            // Left blank when CompletedOn has no value.
            TestDate.Text = test.CompletedOn?.ToShortDateString();
            // The "0" format rounds to a whole number, so 87.6 shows as "88%". A test that is not
            // completed gets an empty string, which also clears a score left over from a previous
            // bind.
            TestCompletionPercentage.Text = test.IsCompleted ? $"{test.Summary.PercentCorrect:0}%" : string.Empty;

            TestCompletionImage.SetTestIcon(test.Kind, test.StateSnapshot.State);

            // With no color passed, the divider falls back to white.
            HorizontalLine.SetBackgroundColor(color ?? Color.White);
        }

        public static ExamViewHolder Create(ViewGroup parent)
        {
            // Passing the parent with attachToRoot false gives the row its layout params, and the
            // RecyclerView adds the view itself.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.upgrade_exam_cell, parent, false);
            return new ExamViewHolder(view);
        }
    }
}
