/*
 * Side menu item types; Generic is the only member and therefore the default value.
 */
namespace Nornetix.Core.Presentation.SideMenu.MainMenu
{
    public enum SideMenuItemType
    { 
        Generic
    }
}
