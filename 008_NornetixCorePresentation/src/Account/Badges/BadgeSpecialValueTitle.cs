/*
 * Turns a BadgeSpecialValue into its display text through ToString: Top5 and Top10 give their
 * percentage labels, and any other value gives an empty string.
 */
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Account.Badges;

public class BadgeSpecialValueTitle : Nornetix.Core.Presentation.Cases.PostNewCase.IString
{
  private readonly BadgeSpecialValue value;

  public BadgeSpecialValueTitle(BadgeSpecialValue value)
  {
    this.value = value;
  }

  public override string ToString()
  {
    return value switch
    {
      BadgeSpecialValue.Top5 => "TOP 5%",
      BadgeSpecialValue.Top10 => "TOP 10%",
      _ => string.Empty,
    };
  }
}
