namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer
{
    using Android.Media;

    /// <summary>
    /// Points at the codec's current output buffer: its info, and whether the stream has ended.
    /// </summary>
    public interface IOutputPointerStream
    {
        MediaCodec.BufferInfo Info { get; }

        bool Completed { get; }
    }
}
