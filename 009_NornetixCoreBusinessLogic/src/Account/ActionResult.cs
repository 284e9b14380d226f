/*
 * Reports whether an account action succeeded, with error messages grouped under string keys.
 */
namespace Nornetix.Core.BusinessLogic.Account;

public class ActionResult
{
    public bool Success { get; internal set; }

    public IDictionary<string, IList<string>> Errors { get; internal set; }
}
