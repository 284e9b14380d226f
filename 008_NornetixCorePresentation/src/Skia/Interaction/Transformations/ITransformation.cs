namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations;

/// <summary>
/// Marker interface with no members.
/// </summary>
public partial interface ITransformation
{
    
}
