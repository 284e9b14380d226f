/*
 * A pipeline step that passes the encoded buffer given at construction to
 * MediaMuxer.WriteSampleData for the given muxer track, together with the buffer info of the
 * output stream it is applied to.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations
{
    using Android.Media;
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;

    /// <summary>
    /// Writes an encoded buffer into the muxer's track.
    /// </summary>
    public class WriteSampleData : IBufferTransformation
    {
        private readonly MediaMuxer muxer;
        private readonly int track;
        private readonly Java.Nio.ByteBuffer buffer;

        public WriteSampleData(MediaMuxer muxer, int track, Java.Nio.ByteBuffer buffer)
        {
            this.muxer = muxer;
            this.track = track;
            this.buffer = buffer;
        }

        public void Apply(IOutputPointerStream outputStream)
        {
            // The track must be an index that the muxer returned from AddTrack.
            this.muxer.WriteSampleData(this.track, this.buffer, outputStream.Info);
        }
    }
}
