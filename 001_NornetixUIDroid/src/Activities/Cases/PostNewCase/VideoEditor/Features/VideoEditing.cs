/*
 * Re-encodes the first video track of a file as H.264 at a size computed from its input format and
 * writes the result as an MP4. Invoke runs one loop over three stages that share an extractor, a
 * decoder, an encoder and a muxer: the extractor feeds samples to the decoder, the decoder renders
 * frames onto the encoder's input surface, and encoded buffers go to the muxer once the encoder
 * reports its format. EnableDiagnostic wraps each buffer step for timing, and TrackProgressIn
 * wraps Invoke so that progress and errors reach a view.
 */
using System;
using System.Linq;
using Android.Media;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Session;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Features
{
    /// <summary>
    /// One edit of a video: the input's video track is decoded onto the encoder's input surface and
    /// encoded at the edit's size into the output file. Drawing the edit on the frames is the
    /// OpenGL engine's part, which no file holds.
    /// </summary>
    public class VideoEditing : IMethod
    {
        /// <summary>
        /// The value is in microseconds, so each dequeue waits at most 10 ms and the loop keeps
        /// cycling between stages instead of blocking on one.
        /// </summary>
        private const long TimeoutUs = 10_000;
        private const string Mime = "video/avc";

        private readonly EditVideoOperation operation;
        private readonly Func<MediaFormat, IVideoSize> outputSize;
        private bool diagnostic;
        private Action<Percentage> progress = _ => { };

        public VideoEditing(EditVideoOperation operation, Func<MediaFormat, IVideoSize> outputSize)
        {
            this.operation = operation;
            this.outputSize = outputSize;
        }

        /// <summary>
        /// Logs the time each buffer step takes.
        /// </summary>
        public VideoEditing EnableDiagnostic()
        {
            diagnostic = true;
            return this;
        }

        /// <summary>
        /// Shows the view over the screen while the edit runs, with its progress; a failure is shown
        /// for two seconds and passed on.
        /// </summary>
        public IMethod TrackProgressIn(VideoProcessingProgressBarView view)
        {
            return IMethod.Create(() =>
            {
                // Progress updates and view changes all go through Post, so they run on the view's
                // UI thread whichever thread runs the method.
                progress = value => view.Post(() => view.Progress = value);
                view.Post(() =>
                {
                    view.Progress = new Percentage(0f);
                    view.Visibility = ViewStates.Visible;
                });
                try
                {
                    Invoke();
                    view.Post(() => view.Visibility = ViewStates.Gone);
                }
                catch (Exception e)
                {
                    view.Post(() => view.ShowError(e));
                    view.PostDelayed(() => view.Visibility = ViewStates.Gone, 2000);
                    // The error is rethrown after it is shown, so the caller still sees the
                    // failure; the view is hidden 2000 ms later.
                    throw;
                }
            });
        }

        public void Invoke()
        {
            var extractor = new MediaExtractor();
            extractor.SetDataSource(operation.Input);
            // FirstOrDefault with -1 as its default gives the index of the first track whose MIME
            // type starts with video/, or -1 when there is none, as in an audio-only file.
            var track = Enumerable.Range(0, extractor.TrackCount)
                .FirstOrDefault(i => extractor.GetTrackFormat(i).GetString(MediaFormat.KeyMime)?.StartsWith("video/") == true, -1);
            if (track < 0)
            {
                extractor.Release();
                throw new InvalidOperationException($"No video track in {operation.Input}.");
            }
            extractor.SelectTrack(track);
            var inputFormat = extractor.GetTrackFormat(track);
            var duration = inputFormat.ContainsKey(MediaFormat.KeyDuration) ? inputFormat.GetLong(MediaFormat.KeyDuration) : 0;

            var size = outputSize(inputFormat).Size;
            var editedFormat = MediaFormat.CreateVideoFormat(Mime, size.Width, size.Height);
            editedFormat.SetInteger(MediaFormat.KeyFrameRate, inputFormat.GetInteger(MediaFormat.KeyFrameRate));
            // The encoder created here only serves to build the output format and is released
            // right away; the encoder that actually runs is created from that format below.
            var probe = MediaCodec.CreateEncoderByType(Mime);
            var format = new BufferApproachOutputFormat(editedFormat, probe);
            probe.Release();

            var decoder = MediaCodec.CreateDecoderByType(inputFormat.GetString(MediaFormat.KeyMime));
            var muxer = new MediaMuxer(operation.Output, MuxerOutputType.Mpeg4);
            using (var encoder = new Encoder(format))
            {
                // The input surface is taken before the encoder starts, as MediaCodec requires, so
                // decoded frames reach the encoder without being copied through managed buffers.
                var surface = encoder.Value.CreateInputSurface();
                encoder.Start();
                decoder.Configure(inputFormat, surface, null, MediaCodecConfigFlags.None);
                decoder.Start();

                var decoded = new CodecOutputPointerStream(decoder);
                var encoded = new CodecOutputPointerStream(encoder);
                var muxerTrack = -1;
                var inputDone = false;
                var decodedDone = false;
                // The loop ends only when the encoder's output completes, so the end of stream has
                // to travel from the extractor through the decoder to the encoder.
                while (!encoded.Completed)
                {
                    if (!inputDone)
                    {
                        inputDone = QueueNextSample(extractor, decoder);
                    }

                    if (!decodedDone && decoded.MoveNext(TimeoutUs) >= 0)
                    {
                        // The argument is true only when the decoded buffer holds bytes; an empty
                        // buffer, such as one carrying only the end of stream, gets false.
                        decoded.Release(decoded.Info.Size > 0);
                        Step(new TryToSignalEndOfStream(encoder)).Apply(decoded);
                        decodedDone = decoded.Completed;
                    }

                    var status = encoded.MoveNext(TimeoutUs);
                    // The muxer can only add the track once the encoder has reported its actual
                    // output format, and the muxer has to be started before any sample is written.
                    if (status == MediaCodecInfoState.OutputFormatChanged)
                    {
                        muxerTrack = muxer.AddTrack(encoder.Value.OutputFormat);
                        Step(new StartMuxer(muxer)).Apply(encoded);
                    }
                    else if (status >= 0)
                    {
                        Step(new CanBeRendered(new WriteSampleData(muxer, muxerTrack, encoded.Buffer))).Apply(encoded);
                        encoded.Release(false);
                        // This is skipped when the input had no duration; otherwise a buffer at
                        // 5,000,000 µs of a 10,000,000 µs video, for example, is passed to
                        // Percentage as those two numbers.
                        if (duration > 0)
                        {
                            progress(new Percentage(encoded.Info.PresentationTimeUs, duration));
                        }
                    }
                }

                muxer.Stop();
                muxer.Release();
                decoder.Stop();
                decoder.Release();
                surface.Release();
            }
            extractor.Release();
        }

        /// <summary>
        /// Hands the decoder the next sample, or the end of the stream; true once the end is sent.
        /// </summary>
        private static bool QueueNextSample(MediaExtractor extractor, MediaCodec decoder)
        {
            // A negative index means no input buffer was free within the timeout; returning false
            // makes the loop try again on its next turn.
            var index = decoder.DequeueInputBuffer(TimeoutUs);
            if (index < 0)
            {
                return false;
            }

            var size = extractor.ReadSampleData(decoder.GetInputBuffer(index), 0);
            // A negative size means the extractor has no samples left, so an empty buffer flagged
            // EndOfStream is queued instead.
            if (size < 0)
            {
                decoder.QueueInputBuffer(index, 0, 0, 0, MediaCodecBufferFlags.EndOfStream);
                return true;
            }

            decoder.QueueInputBuffer(index, 0, size, extractor.SampleTime, MediaCodecBufferFlags.None);
            extractor.Advance();
            return false;
        }

        private IBufferTransformation Step(IBufferTransformation transformation)
        {
            return diagnostic ? new MeasurePerformanceTransformation(transformation) : transformation;
        }
    }
}
