/*
 * Reports whether a poll editor is blank: true only when the question and all options are null or
 * whitespace.
 */
using System.Linq;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class IsPollEmpty : IScalar<bool>
{
    private readonly EditablePollViewModel vm;

    public IsPollEmpty(EditablePollViewModel vm)
    {
        this.vm = vm;
    }

    public bool Value
    {
        get
        {
            // A filled question returns false without checking the options.
            if (this.vm.Question.CurrentValue.IsNullOrWhiteSpaceString())
            {
                return this.vm.Options.All(x => x.CurrentValue.IsNullOrWhiteSpaceString());
            }

            return false;
        }
    }
}
