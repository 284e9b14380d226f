/*
 * Exposes the ColorGuide color used to mark invalid fields on case screens.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles
{
    public static class CaseStyles
    {
        public static Color InvalidStateColor => ColorGuide.Bittersweet;
    }
}
