/*
 * Starts the wrapped media muxer when applied and ignores the output stream passed in.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations
{
    using Android.Media;
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;

    public class StartMuxer : IBufferTransformation
    {
        private readonly MediaMuxer muxer;

        public StartMuxer(MediaMuxer muxer)
        {
            this.muxer = muxer;
        }

        public void Apply(IOutputPointerStream outputStream)
        {
            // MediaMuxer needs its tracks added before Start, and samples can only be written
            // after Start.
            this.muxer.Start();
        }
    }
}
