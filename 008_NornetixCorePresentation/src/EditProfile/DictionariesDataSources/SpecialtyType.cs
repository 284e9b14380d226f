namespace Nornetix.Core.Presentation.EditProfile.DictionariesDataSources;

/// <summary>
/// Plain id-and-name pair for a specialty.
/// </summary>
public class SpecialtyType
{
    public int Id { get; set; }
    public string Name { get; set; }
}
