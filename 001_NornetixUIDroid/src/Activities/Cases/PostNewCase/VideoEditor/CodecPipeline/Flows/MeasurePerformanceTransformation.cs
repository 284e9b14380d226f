/*
 * Wraps another buffer transformation, times each Apply call with a stopwatch and logs the elapsed
 * milliseconds at debug level next to the inner transformation's text.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows
{
    using System.Diagnostics;
    using Nornetix.CrossCutting.Logging;
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations;
    using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;

    public class MeasurePerformanceTransformation : IBufferTransformation
    {
        private readonly IBufferTransformation inner;

        public MeasurePerformanceTransformation(IBufferTransformation inner)
        {
            this.inner = inner;
        }

        public void Apply(IOutputPointerStream outputStream)
        {
            var sw = new Stopwatch();
            sw.Start();

            this.inner.Apply(outputStream);

            // The time is read after the inner call returns, so only that call is measured. The N
            // format adds group separators and two decimals, so 1234 becomes 1,234.00 under an
            // English culture.
            CurrentLogger.Instance.Debug($"{this.inner}: {sw.ElapsedMilliseconds:N}ms");
        }
    }
}
