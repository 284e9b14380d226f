/*
 * Empty hit result, told apart from the others only by its type.
 */
namespace Nornetix.Core.Presentation.Skia.Interaction.Hit;

public class Outside: IHitResult
{
    
}
