/*
 * Turns a crop rectangle fixed at construction into an OpenGL matrix for any given video size, by
 * building a crop matrix from both and calling Cached() on it.
 */
using Nornetix.Core.Presentation.Skia.Math;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine.Math;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Features;

public class CropTransformation : ISurfaceTransformation
{
    private readonly IRect cropRect;
    
    public CropTransformation(IRect cropRect)
    {
        this.cropRect = cropRect;
    }
    
    public IOpenGlMatrix GetMatrix(IVideoSize origin)
    {
        return new CropTransformationMatrix(origin, cropRect).Cached();
    }
}
