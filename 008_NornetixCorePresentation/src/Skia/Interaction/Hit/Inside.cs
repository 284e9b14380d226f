/*
 * Hit result with no data; its type alone is the result.
 */
namespace Nornetix.Core.Presentation.Skia.Interaction.Hit;

public class Inside: IHitResult
{
    
}
