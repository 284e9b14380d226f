using System.Windows.Input;

namespace Nornetix.Core.Presentation.Account;

/// <summary>
/// The profile screen's membership banner; colours are hex RGB without '#'.
/// </summary>
public class ProfileProductTier
{
  public bool Visible { get; set; }
  public string Icon { get; set; }
  public string StatusText { get; set; }
  public string SubStatusText { get; set; }
  public string StatusExtraText { get; set; }
  public string BackgroundColor { get; set; }
  public string BackgroundExtraColor { get; set; }
  public ICommand Command { get; set; }
}
