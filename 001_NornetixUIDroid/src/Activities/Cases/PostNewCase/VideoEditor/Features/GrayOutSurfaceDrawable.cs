/*
 * For each video size, produces an OpenGL drawable by converting the rectangle given at
 * construction into an OpenGL system rectangle relative to that size and wrapping it in a
 * GrayOutBox.
 */
using Nornetix.Core.Presentation.Skia.Math;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine.Math;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Features;

public class GrayOutSurfaceDrawable : ISurfaceDrawable
{
    private IRect rect;

    public GrayOutSurfaceDrawable(IRect rect)
    {
        this.rect = rect;
    }

    public IOpenGlDrawable GetOpenGlDrawable(IVideoSize origin)
    {
        return new GrayOutBox(new OpenGlSystemRect(rect, origin.Size));
    }
}
