/*
 * Carries the allowed values a registration form can offer: text choices as string arrays, year
 * choices as integer arrays, and Country entries.
 */
namespace Nornetix.Core.BusinessLogic.Account;

public class RegistrationRequestOptions
{
    public string[] Titles { get; set; }

    public Country[] Countries { get; set; }

    public string[] Positions { get; set; }

    public int[] ResidencyStartYears { get; set; }

    public int[] PracticeStartYears { get; set; }

    public string[] Specialties { get; set; }

    public int[] GraduationYears { get; set; }
}
