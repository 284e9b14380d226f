namespace Nornetix.Core.BusinessLogic.Account;

/// <summary>
/// A country offered at sign-up; the request carries its code.
/// </summary>
public class Country
{
    public Country(string code, string name)
    {
        Code = code;
        Name = name;
    }

    public string Code { get; }

    public string Name { get; }
}
