/*
 * Describes when an operation happens relative to procedures: before all of them, or before or
 * after a numbered one. Each instance carries a localized label for display and an
 * OperationTypeInfo key. Equality and hashing use only the key, so instances whose keys compare
 * equal with == count as the same even when their labels differ.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;

public class OperationType : ILocalizable
{
    /// <summary>
    /// Has neither a key nor a label set.
    /// </summary>
    public static readonly OperationType Undefined = new();

    public static readonly OperationType Preoperative = new()
    {
        LocalizedValue = Localizer.Localize("Pre-procedure"),
        Key = new OperationTypeInfo
        {
            TimeReference = TimeReference.BeforeAll,
            ProcedureNumber = 1
        }
    };

    /// <summary>
    /// FormatWith fills the {0} in the localized template with the procedure number; for example, 2
    /// gives the label for Intra-procedure P2, keyed as Before procedure 2.
    /// </summary>
    public static OperationType Intra(CaseProcedure caseProcedure, int procedureNumber) =>
        new()
        {
            LocalizedValue = Localizer
                .Localize("Intra-procedure P{0}")
                .FormatWith(procedureNumber),
            Key = new OperationTypeInfo
            {
                TimeReference = TimeReference.Before,
                ProcedureNumber = procedureNumber
            }
        };

    public static OperationType Post(CaseProcedure caseProcedure, int procedureNumber) =>
        new()
        {
            LocalizedValue = Localizer
                .Localize("Post-procedure P{0}")
                .FormatWith(procedureNumber),
            Key = new OperationTypeInfo
            {
                TimeReference = TimeReference.After,
                ProcedureNumber = procedureNumber
            }
        };

    protected bool EqualsTo(OperationType other) =>
        Key == other.Key;

    public override bool Equals(object obj) =>
        this.EqualsGeneric(obj, (a, b) => a.EqualsTo(b));

    public override int GetHashCode() =>
        Key.GetHashCode();

    public OperationTypeInfo Key { get; init; }

    public string LocalizedValue { get; init; }

    public override string ToString() =>
        LocalizedValue;

    public string ToLocalizedString() =>
        LocalizedValue;
}
