/*
 * Turns a search hit, or any item with an id and a title, into a localizable entry that keeps that
 * id and shows that title. Parse maps a null item to one shared Undefined instance rather than
 * building a new one.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class LocalizableSearchHitViewModel : ILocalizable
{
    /// <summary>
    /// A single shared placeholder. It shows "N/A" and its Id is left null.
    /// </summary>
    public static LocalizableSearchHitViewModel Undefined { get; }
        = new LocalizableSearchHitViewModel();

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    /// <summary>
    /// The "N/A" default stays only for the parameterless constructor, since both other
    /// constructors overwrite it.
    /// </summary>
    private readonly string title = "N/A";

    public LocalizableSearchHitViewModel()
    { }

    public LocalizableSearchHitViewModel(SearchHit hit)
    {
        title = hit.Title;
        Id    = hit.Id;

        logger.Debug(hit.Id);
    }

    public LocalizableSearchHitViewModel(IIdWithTitle hit)
    {
        title = hit.Title;
        // IIdWithTitle gives a non-string id, so it is turned into a string to fit the string Id.
        Id    = hit.Id.ToString();

        logger.Debug(hit.Id.ToString());
    }

    /// <summary>
    ///     SearchInfrastructure specific value (url).
    /// </summary>
    public string Id { get; }

    /// <summary>
    /// Both this method and ToString return the raw title without localizing it.
    /// </summary>
    public string ToLocalizedString()
    {
        return title;
    }

    public override string ToString()
    {
        return title;
    }

    public static LocalizableSearchHitViewModel Parse(IIdWithTitle item)
    {
        // A null item gives the shared Undefined instance, so callers can compare against
        // Undefined instead of checking for null.
        if(item is null)
            return Undefined;

        return new(item);
    }
}
