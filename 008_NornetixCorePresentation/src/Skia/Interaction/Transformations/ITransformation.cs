namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations;

/// <summary>
/// A touch transformation; its one member, Matrix, is in ITransformation.Matrix.cs.
/// </summary>
public partial interface ITransformation
{
    
}
