/*
 * Builds the H.264 ("video/avc") encoder output format from a decoded input format. It reads the
 * input's width and height, gets a size from SupportedVideoSize for this encoder, and sets the
 * colour format, bit rate, frame rate and key-frame interval. The result is exposed once through
 * Format.
 */
using Android.Media;
using Android.Util;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat
{
    public class BufferApproachOutputFormat : IOutputFormat
    {
        private string outMime = "video/avc";

        public BufferApproachOutputFormat(MediaFormat inputFormat, MediaCodec encoder)
        {
            var origin = new Size(
                inputFormat.GetInteger(MediaFormat.KeyWidth), 
                inputFormat.GetInteger(MediaFormat.KeyHeight));

            var size = new SupportedVideoSize(encoder, origin).Size;

            var format = MediaFormat.CreateVideoFormat(outMime, size.Width, size.Height);

            int colorFormat = new ColorFormatFromCodecCapabilities(encoder).Format;
            format.SetInteger(MediaFormat.KeyColorFormat, colorFormat);
            // The bit rate is fixed at 2,000,000 bits per second whatever the size. The frame rate
            // is copied from the input, so the input must carry that key.
            format.SetInteger(MediaFormat.KeyBitRate, 2_000_000);
            format.SetInteger(MediaFormat.KeyFrameRate, inputFormat.GetInteger(MediaFormat.KeyFrameRate));
            format.SetInteger(MediaFormat.KeyIFrameInterval, 15);

            format.SetString(MediaFormat.KeyMime, outMime);

            Format = format;
        }

        public MediaFormat Format { get; }
    }
}
