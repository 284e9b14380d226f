/*
 * Wraps an Android MediaCodec set up as an H.264 ("video/avc") encoder from a supplied output
 * format. The constructor creates and configures the codec, Start begins encoding, and Dispose
 * stops and releases it. The implicit conversion lets an Encoder be passed wherever a MediaCodec
 * is expected.
 */
using System;
using Android.Media;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Session {
    public class Encoder : ICodec, IDisposable {
        public Encoder(Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.IOutputFormat format) {
            // outMime is a field initializer, so it is already set when this constructor body
            // runs.
            Value = MediaCodec.CreateEncoderByType(outMime);
            Value.Configure(format.Format, null, null, MediaCodecConfigFlags.Encode);
        }

        public MediaCodec Value { get; }

        public void Start() => Value.Start();

        public static implicit operator MediaCodec(Encoder encoder) => encoder.Value;

        public void Dispose() {
            Value?.Stop();
            Value?.Release();
        }

        private string outMime = "video/avc";
    }
}
