/*
 * Wraps another buffer transformation and passes each output stream to it only when the stream's
 * buffer info reports some data.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations
{
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;

    public class CanBeRendered : IBufferTransformation
    {
        private readonly IBufferTransformation transformation;

        public CanBeRendered(IBufferTransformation transformation)
        {
            this.transformation = transformation;
        }

        public void Apply(IOutputPointerStream outputStream)
        {
            // A size of zero means there are no bytes to handle, so the inner transformation is
            // skipped.
            if (outputStream.Info.Size > 0)
            {
                this.transformation.Apply(outputStream);
            }
        }
    }
}
