/*
 * Wraps the output side of one MediaCodec. MoveNext dequeues into the shared Info and stores the
 * returned index. Buffer, Completed and Release then read the index that the last MoveNext stored.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer
{
    using Android.Media;

    /// <summary>
    /// Walks a codec's output buffers; completed at the buffer that ends the stream.
    /// </summary>
    public class CodecOutputPointerStream : IOutputPointerStream
    {
        private readonly MediaCodec codec;

        public CodecOutputPointerStream(MediaCodec codec)
        {
            this.codec = codec;
        }

        public MediaCodec.BufferInfo Info { get; } = new MediaCodec.BufferInfo();

        /// <summary>
        /// Starts at TryAgainLater, a negative status code, so Completed reads false before the
        /// first MoveNext.
        /// </summary>
        public int Index { get; private set; } = MediaCodecInfoState.TryAgainLater;

        /// <summary>
        /// Negative indexes are status codes, not buffers, so Info's flags count only when Index
        /// names a real buffer.
        /// </summary>
        public bool Completed => Index >= 0 && Info.Flags.HasFlag(MediaCodecBufferFlags.EndOfStream);

        public Java.Nio.ByteBuffer Buffer => this.codec.GetOutputBuffer(Index);

        /// <summary>
        /// The next buffer's index, or TryAgainLater / OutputFormatChanged.
        /// </summary>
        public int MoveNext(long timeoutUs)
        {
            return Index = this.codec.DequeueOutputBuffer(Info, timeoutUs);
        }

        public void Release(bool render)
        {
            this.codec.ReleaseOutputBuffer(Index, render);
        }

        public override string ToString()
        {
            return $"{this.codec.Type} output";
        }
    }
}
