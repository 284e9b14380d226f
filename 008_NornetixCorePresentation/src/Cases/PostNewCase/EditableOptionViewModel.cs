/*
 * A single text field for one poll answer, starting without a value and titled with the localized
 * Option label.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EditableOptionViewModel : FieldViewModel<string>
{
    public EditableOptionViewModel(int index) : base((string)null)
    {
        // The index is shown as given; AddOption passes the option count plus one.
        Title = Localizer.Localize("Option {0}").FormatWith(index);
    }

    public override string ToString() => $"[{Title}]-[{CurrentValue}]";
}
