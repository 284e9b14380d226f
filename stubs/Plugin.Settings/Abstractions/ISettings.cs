// Stand-in of Xam.Plugins.Settings for this project, written from its callers: the settings
// service type 013 binds. No caller reads or writes through it, so it declares no members.
namespace Plugin.Settings.Abstractions;

public interface ISettings
{
}
