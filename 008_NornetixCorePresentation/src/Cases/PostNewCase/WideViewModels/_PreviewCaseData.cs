/*
 * Defines the colored categories that label case preview data, each pairing a localization key
 * with a color, plus a plain text holder. The constructor is private, so categories come only from
 * the static members. The fixed ones are shared singletons, while Topic builds a new category on
 * each call with a color chosen per subspecialty.
 */
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels
{
    public class Category : ILocalizable
    {
        public static Category Topic(int subspecialtyId, Models.SubspecialtyColorsModels.ISubspecialtyColors colors = null)
        {
            // Colors may be null, and the call passes through the SelfOrResolve extension before
            // the lookup. When TryGetBy finds no color for the id, DarkBlue is used.
            var color = colors.SelfOrResolve().TryGetBy(subspecialtyId) ?? ColorGuide.DarkBlue;
            return new Category("Topic", color);
        }

        public static readonly Category State    = new Category("State",    ColorGuide.DirtyBlue);
        public static readonly Category Date     = new Category("Date",     ColorGuide.Magenta);
        public static readonly Category Privacy  = new Category("Privacy",  ColorGuide.BrightBlue);
        public static readonly Category Postop   = new Category("Postop",   ColorGuide.DesaturatedCyan);
        /// <summary>
        /// The key differs from the field name: this category is localized with the key
        /// CommentsCase.
        /// </summary>
        public static readonly Category Comments = new Category("CommentsCase", ColorGuide.SoftYellow);
        public static readonly Category Votes    = new Category("Votes",    ColorGuide.LimeGreen);
        public static readonly Category Articles = new Category("Articles", ColorGuide.SoftBlue);
        public static readonly Category Videos   = new Category("Videos",   ColorGuide.SoftOrange);
        
        private readonly string localizationKey;
        
        private Category(string localizationKey, Color color)
        {
            Color                = color;
            this.localizationKey = localizationKey;
        }

        public Color Color { get; }

        /// <summary>
        /// Only the key is stored. The text is looked up again on every call; a text made to take a
        /// number ("Comments {0}") names the column, so its place is left empty.
        /// </summary>
        public string ToLocalizedString() => string.Format(Localizer.Localize(localizationKey), string.Empty).Trim();
    }

    /// <summary>
    /// Holds plain text for a preview and serves both content interfaces through its single Text
    /// property.
    /// </summary>
    public class TextContent : ITextContent, IContent
    {
        public string Text { get; set; }
    }
}
