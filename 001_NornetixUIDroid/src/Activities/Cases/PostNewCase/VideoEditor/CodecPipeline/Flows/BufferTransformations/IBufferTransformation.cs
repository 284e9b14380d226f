namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations
{
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;

    /// <summary>
    /// One step applied to each buffer a codec hands out.
    /// </summary>
    public interface IBufferTransformation
    {
        void Apply(IOutputPointerStream outputStream);
    }
}
