/*
 * Observable style for the navigation bar. The toolkit's ObservableProperty attribute generates a
 * notifying Color property from the color field, and Default reads the theme's navigation bar
 * background color.
 */
using Nornetix.CrossCutting.Colors;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation
{
    public partial class NavigationBarStyle : ObservableObject
    {
        [ObservableProperty]
        private Color color;

        public static NavigationBarStyle Default()
        {
            return new NavigationBarStyle
            {
                Color = Color.FromHexString(Common.UITheme.ColorSchema.NavigationBarBackground)
            };
        }
    }
}
