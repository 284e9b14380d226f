namespace Nornetix.Core.BusinessLogic.Account;

/// <summary>
/// Sign-up form sent to the server; a year not asked for the chosen position stays null.
/// </summary>
public class RegistrationRequest
{
    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Title { get; set; }

    public DateTime DateOfBirth { get; set; }

    public string Email { get; set; }

    public string Password { get; set; }

    public string Country { get; set; }

    public string Location { get; set; }

    public string Position { get; set; }

    public int? PracticeStartYear { get; set; }

    public int? ResidencyStartYear { get; set; }

    public string Specialty { get; set; }

    public string MedicalSchool { get; set; }

    public int? GraduationYear { get; set; }
}
