namespace Nornetix.Core.Data.Users;

/// <summary>
/// The user's primary practice. State is the state's name and Country the country code.
/// </summary>
public class UserPracticeInfo
{
    public string? Name { get; set; }

    public string? Phone { get; set; }

    public string? Email { get; set; }

    public string? Website { get; set; }

    public string? Fax { get; set; }

    public string? Address1 { get; set; }

    public string? Address2 { get; set; }

    public string? City { get; set; }

    public string? ZipCode { get; set; }

    public string? State { get; set; }

    public string? Country { get; set; }
}
