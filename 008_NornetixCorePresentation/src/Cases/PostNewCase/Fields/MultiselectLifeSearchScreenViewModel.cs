/*
 * Screen view model that exposes only the multiselect field it was built with, so the screen binds
 * to that field's state.
 */
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class MultiselectLifeSearchScreenViewModel<T> : ViewModel
    {
        public MultiselectLifeSearchScreenViewModel(
            MultiselectLifeSearchFieldViewModel<T> field)
        {
            this.Field = field;
        }

        public MultiselectLifeSearchFieldViewModel<T> Field { get; }
    }
}
