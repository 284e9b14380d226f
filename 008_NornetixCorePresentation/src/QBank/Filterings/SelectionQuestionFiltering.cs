/*
 * Adapts a Selection of options to a question filter whose value is null when the all option is
 * selected, and otherwise an array of the selected options' Value objects.
 */
using System.Linq;
using Nornetix.Core.Presentation.Common.Selections;

namespace Nornetix.Core.Presentation.QBank.Filterings
{
    public class SelectionQuestionFiltering : QuestionFiltering
    {
        private readonly Option _all;

        public SelectionQuestionFiltering(Selection<Option> selection, Option all)
        {
            _all = all;
            Selection = selection;
            // OnChange is read when the event fires, so it may be assigned after construction.
            Selection.Changed += (a, b) => OnChange?.Invoke();
        }

        public Selection<Option> Selection { get; }

        public override QuestionFilteringType Type => QuestionFilteringType.Selection;

        public override object Model => Selection;

        public override object GetValue() => Selection.IsSelected(_all) 
            ? null 
            : Selection.SelectedItems
                .Select(o => o.Value)
                .ToArray();

        public override void SetValue(object value)
        {
            // Only items whose Value is in the array are selected. Any other input, including
            // null, selects just the all option.
            if (value is object[] values)
            {
                var hash = new System.Collections.Generic.HashSet<object>(values);
                Selection.SetSelection(Selection.Items.Where(x => hash.Contains(x.Value)));
            }
            else
            {
                Selection.SetSelection(new[] { _all });
            }
        }
    }
}
