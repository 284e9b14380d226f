using System.Windows.Input;

namespace Nornetix.Core.Presentation.Account;

/// <summary>
/// One entry of the profile screen's menu.
/// </summary>
public class ProfileMenuItem
{
  public string Title { get; set; }
  public string Icon { get; set; }
  public ICommand Command { get; set; }
}
