/*
 * Wraps a search hit as a selectable technique-guide reference for the picker. An Id that is
 * empty, whitespace or "0" means no value; otherwise the Id is parsed as the guide's integer id.
 * Undefined wraps an empty hit and serves as the picker's empty value.
 */
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

using CrossCutting.Extensions;
using static Infrastructure.Localization.Localizer;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public class TechniqueGuideReferenceViewModel : ILocalizable
{
    private readonly SearchHit hit;

    public TechniqueGuideReferenceViewModel(SearchHit hit)
    {
        this.hit = hit;
    }

    public static TechniqueGuideReferenceViewModel Undefined { get; } = new(new SearchHit());

    public bool HasValue => !this.HasNoValue;

    private bool HasNoValue => this.hit.Id.IsNullOrWhiteSpaceString() || this.hit.Id == "0";

    /// <summary>
    /// Id "42" gives 42; Id "0" or a blank Id gives null. int.Parse throws for any other
    /// non-numeric Id.
    /// </summary>
    public int? TechniqueGuideId => this.HasNoValue
        ? (int?) null
        : int.Parse(this.hit.Id);

    public string Description => this.hit.Title;

    public string ToLocalizedString()
    {
        if (!this.hit.Title.IsNullOrWhiteSpaceString())
        {
            return this.hit.Title;
        }

        return string.Empty;
    }

    /// <summary>
    /// Id "42" with Title "Suture" gives "[42] Suture"; a blank title gives "Undefined" even when
    /// an Id is present.
    /// </summary>
    public override string ToString()
    {
        if (!this.hit.Title.IsNullOrWhiteSpaceString())
        {
            return $"[{this.hit.Id}] {this.hit.Title}";
        }

        return "Undefined";
    }
}
