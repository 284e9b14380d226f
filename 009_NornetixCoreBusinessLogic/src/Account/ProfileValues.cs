namespace Nornetix.Core.BusinessLogic.Account;

/// <summary>
/// Fixed choices of the sign-up form. The positions are those the sign-up screen asks a start
/// year for; the specialties are the orthopaedic subspecialties the search filters name.
/// </summary>
public static class ProfileValues
{
    public static readonly string[] Titles = { "MD" };

    public static readonly Country[] All = { new Country("US", "United States") };

    public static readonly string[] Positions =
    {
        "Orthopaedic Resident - PGY1",
        "Orthopaedic Resident - PGY2",
        "Orthopaedic Resident - PGY3",
        "Orthopaedic Resident - PGY4",
        "Orthopaedic Resident - PGY5",
        "Orthopaedic Fellow",
        "Orthopaedic Surgeon - Private",
        "Orthopaedic Surgeon - Academic",
        "Orthopaedic Surgeon - Hospital",
        "Orthopaedic Researcher - PhD",
    };

    public static readonly string[] Specialties =
    {
        "Trauma", "Spine", "Shoulder & Elbow", "Knee & Sports", "Pediatrics", "Recon", "Hand", "Foot & Ankle", "Pathology",
    };
}
