/*
 * Describes one pickable entry: a title, an untyped value and whether it can be chosen. All is one
 * shared entry with a localized title and a null Value.
 */
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Common.Selections
{
    public class Option
    {
        public static readonly Option All = new Option
        {
            Title = Localizer.Localize("All")
        };

        public string Title { get; internal set; }

        public object Value { get; internal set; }

        public bool Selectable { get; internal set; } = true;
    }
}
