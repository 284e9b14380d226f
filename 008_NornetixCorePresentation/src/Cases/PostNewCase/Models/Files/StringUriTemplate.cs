/*
 * Replaces {Name} placeholders in a template with argument values and parses the result as a Uri.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

/// <inheritdoc/>
public class StringUriTemplate : IUriTemplate
{
    private readonly string templateWithMustaches;

    /// <inheritdoc />
    public StringUriTemplate(string templateWithMustaches)
    {
        this.templateWithMustaches = templateWithMustaches;
    }

    /// <inheritdoc />
    public Uri Resolve(params NamedArgument[] args)
    {
        var resolved = templateWithMustaches;

        foreach (var arg in args)
        {
            // For example, {id} with value 42 becomes 42. Placeholders that get no argument stay
            // as written.
            resolved = resolved.Replace("{" + arg.Name + "}", arg.Value.ToString());
        }

        return new Uri(resolved);
    }
}
