/*
 * JSON-like object whose Set takes named arguments and returns an IJson, which allows chained
 * calls.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts
{
    public interface IJson
    {
        string ToString();
        IJson Set(params INamedArgument[] arguments);
    }
}
