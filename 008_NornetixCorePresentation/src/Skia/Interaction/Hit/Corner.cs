/*
 * Hit result that carries the corner index given at creation.
 */
namespace Nornetix.Core.Presentation.Skia.Interaction.Hit;

public class Corner : IHitResult
{
    public int Index { get; }

    public Corner(int index)
    {
        Index = index;
    }
}
