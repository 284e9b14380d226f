/*
 * Filter backed by a Selection<Option> with a distinguished "all" option, forwarding every
 * selection change to OnChange. Its value is null while "all" is selected and otherwise the array
 * of selected option values. Setting a value maps it back onto the matching items.
 */
using Nornetix.Core.Presentation.Common.Filterings;
using Nornetix.Core.Presentation.Common.Selections;
using System;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Common.Filterings
{
    public class SelectionContentFiltering : ContentFiltering
    {
        private readonly Option _all;

        public SelectionContentFiltering(Selection<Option> selection, Option all)
        {
            this._all = all;

            Selection = selection;
            Selection.Changed += (_, _) =>
            {
                OnChange?.Invoke();
            };
        }

        public Selection<Option> Selection { get; }

        public override ContentFilteringType Type => ContentFilteringType.Selection;

        public override object Model => Selection;

        public override object GetValue()
        {
            // With "all" selected this returns null even if other items are selected too.
            return Selection.IsSelected(_all) ? null : Selection.SelectedItems.Select(o => o.Value).ToArray();
        }

        public override void SetValue(object value)
        {
            // Anything that is not an object array, including null, becomes null and so selects
            // "all"; a string[] still passes because of array covariance.
            object[] selected = value as object[];

            SetSelected(selected);
        }

        public void SetSelected(object[] selected)
        {
            if (selected == null)
            {

                Selection.SetSelection(new[] { _all });
            }
            else
            {
                // Matching uses each option's Value with default equality, so duplicates collapse,
                // unknown values are ignored, and an empty array leaves nothing selected.
                HashSet<object> hash = new HashSet<object>(selected);

                Selection.SetSelection(Selection.Items.Where(x => hash.Contains(x.Value)));
            }
        }
    }
}
