/*
 * Maps each touch point through the given function, then forwards the mapped point with the same
 * id and action.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class Project: ITouchPipeline
{
    private readonly Func<SKPoint, SKPoint> project;
    private readonly ITouchPipeline touch;

    public Project(Func<SKPoint, SKPoint> project, ITouchPipeline touch)
    {
        this.project = project;
        this.touch = touch;
    }

    public void Process(long id, SKPoint point, TouchActionType actionType)
    {
        touch.Process(id, project(point), actionType);
    }
}
