using System.Globalization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// A JSON-like template whose $name placeholders are filled from the arguments set on it. Set gives
/// a new template with the arguments added; a later argument of the same name wins.
/// </summary>
public class Json : IJson
{
    private readonly string template;
    private readonly IJson inner;
    private readonly INamedArgument[] arguments = Array.Empty<INamedArgument>();

    public Json(string template)
    {
        this.template = template;
    }

    public Json(IJson inner)
    {
        this.inner = inner;
    }

    private Json(string template, INamedArgument[] arguments)
    {
        this.template = template;
        this.arguments = arguments;
    }

    public IJson Set(params INamedArgument[] arguments)
    {
        return inner != null
            ? inner.Set(arguments)
            : new Json(template, this.arguments.Concat(arguments).ToArray());
    }

    public override string ToString()
    {
        if (inner != null)
        {
            return inner.ToString();
        }

        var values = new Dictionary<string, INamedArgument>();
        foreach (var argument in arguments)
        {
            values[argument.Name] = argument;
        }

        // Longer names go first, so $legend does not eat the start of $legend_height.
        var result = template;
        foreach (var argument in values.Values.OrderByDescending(x => x.Name.Length))
        {
            result = result.Replace("$" + argument.Name, Format(argument.Value));
        }

        return result;
    }

    private static string Format(object value) => value switch
    {
        null => "null",
        bool b => b ? "true" : "false",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture)
    };
}

/// <summary>
/// A chart options template filled through Set.
/// </summary>
public class ParametrizedJson : Json
{
    public ParametrizedJson(string template) : base(template)
    {
    }
}
