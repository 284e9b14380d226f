/*
 * Acts as one buffer transformation step that draws a frame through the shared OpenGL engine: it
 * refreshes the engine's texture image, draws the drawables with the stored matrix into a viewport
 * of the stored size, then presents the result stamped with the output buffer's presentation time.
 */
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine.Math;
using Size = Android.Util.Size;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine
{
    public class RenderTexture : IBufferTransformation
    {
        private readonly OpenGlEngine engine;
        private readonly IOpenGlDrawable[] drawables;
        private readonly IOpenGlMatrix transformation;
        private readonly int width;
        private readonly int height;

        public RenderTexture(
            OpenGlEngine engine,
            Size viewportSize,
            IOpenGlMatrix? transformation = null,
            IOpenGlDrawable[]? drawables = null)
        {
            this.engine = engine;
            // Null arguments become an empty array and a NoTransformationsMatrix, so Apply always
            // passes non-null values to Draw.
            this.drawables = drawables ?? new IOpenGlDrawable[] { };
            this.transformation = transformation ?? new NoTransformationsMatrix();

            this.width = viewportSize.Width;
            this.height = viewportSize.Height;
        }

        public void Apply(IOutputPointerStream outputStream)
        {
            // The texture is refreshed before Draw reads it, and PresentFrame comes after drawing
            // so the presented frame holds this step's output.
            engine.Texture.UpdateTexImage();
            engine.Draw(width, height, transformation, drawables);
            engine.PresentFrame(outputStream.Info.PresentationTimeUs);
        }
    }
}
