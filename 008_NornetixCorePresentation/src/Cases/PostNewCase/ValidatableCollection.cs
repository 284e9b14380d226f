/*
 * Checks a set of validatable fields as a group. Validate first runs each field's own check and
 * then revalidates each added rule that spans several fields. AreValid and ToString report only on
 * the fields.
 */
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class ValidatableCollection
{
    private readonly List<IMultifieldValidationRule> customRules = new();
    /// <summary>
    /// This may be a lazy sequence, which is enumerated again on each Validate, AreValid and
    /// ToString.
    /// </summary>
    private readonly IEnumerable<IValidatable>       fields;

    public ValidatableCollection(IEnumerable<IValidatable> fields)
    {
        this.fields = fields;
    }

    [UsedImplicitly]
    public ValidatableCollection(params IValidatable[] fields)
    {
        this.fields = fields;
    }

    public void Validate()
    {
        // The fields are validated before the rules spanning several fields. Those rules can then
        // read field states that are already up to date.
        fields.ToList()
            .ForEach(x => x.Validate());

        customRules.ForEach(x => x.Revalidate());
    }

    /// <summary>
    /// An empty collection counts as valid, and the results of the custom rules are not part of
    /// this check.
    /// </summary>
    public bool AreValid => fields.Any() ? fields.All(x => x.IsValid) : true;

    /// <summary>
    /// Joins the text of each field with "; ", for example "Fields: [a; b]" for two fields.
    /// </summary>
    public override string ToString() => fields.Any()
                                             ? "Fields: ["                                                       +
                                               fields.Select(x => x.ToString()).JoinStringsWithoutSkipping("; ") +
                                               "]"
                                             : "Empty fields collection.";

    public void AddRule(IMultifieldValidationRule rule)
    {
        customRules.Add(rule);
    }
}
