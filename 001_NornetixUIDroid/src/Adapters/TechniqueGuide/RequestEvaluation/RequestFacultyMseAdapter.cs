/*
 * Builds the evaluation request form as a list with one row per option in the view model's first
 * option group. Each row shows the option's name and a spinner. Whenever the user selects a value,
 * the holder writes it back into the view model as the faculty member, the location or the date,
 * chosen by the type of the option's value. Row holders are kept in each view's Tag, so a recycled
 * view keeps its holder and is simply rebound.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skills.Evaluation;
using System.Linq;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.RequestEvaluation
{
    public class RequestFacultyMseAdapter : BaseAdapter
    {
        RequestSkillEvaluationViewModel viewModel;

        public RequestFacultyMseAdapter(RequestSkillEvaluationViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        /// <summary>
        /// Only the first option group becomes rows.
        /// </summary>
        public override int Count => viewModel.Options[0].Count;

        public override Java.Lang.Object GetItem(int position)
        {
            // Rows are built straight from the view model, so no item object is returned.
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            convertView = convertView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.request_faculty_mse_group_item, null);

            // The holder is created once per inflated view and found again through its Tag when
            // the view is recycled.
            var holder = convertView.Tag as RequestFacultyMseHeaderViewHolder;

            if (holder == null)
            {
                holder = new RequestFacultyMseHeaderViewHolder(convertView);
                convertView.Tag = holder;
            }

            holder.UpdateView(ref viewModel, position);

            return convertView;
        }
    }

    public class RequestFacultyMseHeaderViewHolder : Java.Lang.Object
    {
        private Android.Content.Context context;
        private RequestSkillEvaluationViewModel model;
        /// <summary>
        /// Filled by GetPickerValues for date options; SetCurrentValue maps a selected spinner
        /// position back through it.
        /// </summary>
        private System.DateTime[] dateValues;

        public RequestFacultyMseHeaderViewHolder(View itemView)
        {
            context = itemView.Context;

            view = itemView;
            title = view.FindViewById<TextView>(Resource.Id.faculty_mse_name);
            value = view.FindViewById<Spinner>(Resource.Id.faculty_mse_picker);
        }

        View view;
        TextView title;
        Spinner value;

        Nornetix.Core.Presentation.Common.Options.IViewModelOption option;

        /// <summary>
        /// The spinner adapter is picked from the option's value type. The first row then
        /// preselects entry 1.
        /// </summary>
        public void UpdateView(ref RequestSkillEvaluationViewModel model, int groupPosition)
        {
            this.model = model;

            option = model.Options[0][groupPosition];

            title.Text = option.OptionDisplayName;

            var optionValue = option.OptionValue;
            value.Adapter = GetAutoCompleteAdapter(optionValue);
            value.ItemSelected += Value_ItemSelected;

            if (groupPosition == 0)
            {
                value.SetSelection(1);
            }
        }

        private void Value_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            SetCurrentValue(e.Position);
        }

        /// <summary>
        /// The option's value type decides which model property to set. Member briefs are read from
        /// the picker's list, cast to List&lt;object&gt;. Locations come from the typed picker's
        /// values, and dates come from the array built for the spinner.
        /// </summary>
        private void SetCurrentValue(int position)
        {
            if (option.OptionValue is Nornetix.Core.Data.Groups.GroupMemberBrief)
            {
                model.Faculty = (option.Picker.ListValues as System.Collections.Generic.List<object>)[position] as Nornetix.Core.Data.Groups.GroupMemberBrief;
            }
            else if (option.OptionValue is Core.Data.Common.ObjectLink)
            {
                var picker = option.Picker as Nornetix.Core.Presentation.Common.Options.SimpleChoisePicker<Nornetix.Core.Data.Common.ObjectLink>;
                model.Location = picker.GetValues().ElementAt(position);
            }
            else if (option.OptionValue is System.DateTime)
            {
                model.Date = dateValues[position];
            }
        }

        /// <summary>
        /// Member-brief options get their own adapter. Every other type gets a string adapter
        /// filled by GetPickerValues.
        /// </summary>
        private BaseAdapter GetAutoCompleteAdapter(object optionvalue)
        {
            if (optionvalue is Nornetix.Core.Data.Groups.GroupMemberBrief)
            {
                var list = option.Picker.ListValues;
                var memberBriefs = list?.Select(x => x as Nornetix.Core.Data.Groups.GroupMemberBrief).ToArray();
                return new MemberBriefAdapter(memberBriefs);
            }

            return new MSEArraySpinnerAdapter(context, Resource.Layout.mse_dropdown_item, Resource.Id.spinner_text, GetPickerValues(optionvalue));
        }

        /// <summary>
        /// Location values are used as strings. Dates become four fixed choices, yesterday, today,
        /// tomorrow and the day after, formatted with ToDayString. Any other type shows "none" for
        /// each picker value. If the picker list is null, the result is a single "none".
        /// </summary>
        private string[] GetPickerValues(object optionvalue)
        {
            var converter = new System.Func<object, string>((x) => { return "none"; });
            if (optionvalue is Nornetix.Core.Data.Common.ObjectLink)
            {
                converter = (x) => { return x as string; };
            }
            else if (optionvalue is System.DateTime)
            {
                dateValues = new System.DateTime[] { System.DateTime.Now.AddDays(-1), System.DateTime.Now, System.DateTime.Now.AddDays(1), System.DateTime.Now.AddDays(2) };
                return dateValues.Select(x => x.ToDayString()).ToArray();
            }

            return option.Picker.ListValues?.Select(converter).ToArray() ?? new string[] { "none" };
        }
    }
}
