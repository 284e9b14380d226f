/*
 * Tells the encoder that input has ended once the output stream it is applied to reports
 * completion. Otherwise it does nothing.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations
{
    using Android.Media;
    using Nornetix.CrossCutting.Logging;
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;

    public class TryToSignalEndOfStream : IBufferTransformation
    {
        private readonly MediaCodec encoder;

        public TryToSignalEndOfStream(MediaCodec encoder)
        {
            this.encoder = encoder;
        }

        public void Apply(IOutputPointerStream outputStream)
        {
            if (outputStream.Completed)
            {
                // SignalEndOfInputStream is the MediaCodec call for encoders fed through an input
                // surface. After it, the codec drains its pending output and marks the last buffer
                // as end of stream.
                this.encoder
                    .SignalEndOfInputStream();

                CurrentLogger.Instance
                    .Debug($"{outputStream} is completed, write EoF to encoder.");
            }
        }
    }
}
