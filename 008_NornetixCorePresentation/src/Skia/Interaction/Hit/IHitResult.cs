namespace Nornetix.Core.Presentation.Skia.Interaction.Hit;

/// <summary>
/// Where a point hit a shape: Inside, Outside or a Corner.
/// </summary>
public interface IHitResult
{
}
