/*
 * Checks the output format the video editor builds for a given source size on an H.264 encoder.
 * Output wraps the source size and a frame rate of 24 in a MediaFormat and hands it to
 * BufferApproachOutputFormat with the encoder, and SizeOf reads back the chosen width and height.
 */
using Android.Media;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// The video editor's output format for a source size, on the stand-in H.264 encoder (sides up to
/// 1920, frames up to 1920x1088 pixels, even sides).
/// </summary>
public class VideoEditorTests
{
    private static MediaFormat Output(int width, int height)
    {
        var input = MediaFormat.CreateVideoFormat("video/avc", width, height);
        input.SetInteger(MediaFormat.KeyFrameRate, 24);
        // The format read back is the one the encoder will be configured with. The other
        // properties asserted on it come from here too.
        return new BufferApproachOutputFormat(input, MediaCodec.CreateEncoderByType("video/avc")).Format;
    }

    private static (int, int) SizeOf(MediaFormat format) =>
        (format.GetInteger(MediaFormat.KeyWidth), format.GetInteger(MediaFormat.KeyHeight));

    [Fact]
    public void OutputFormatScalesALargeSourceDownToTheEncoderKeepingItsOrientation()
    {
        // 3840x2160 is halved to 1920x1080, keeping 16:9.
        var landscape = Output(3840, 2160);
        Assert.Equal((1920, 1080), SizeOf(landscape));
        Assert.Equal("video/avc", landscape.GetString(MediaFormat.KeyMime));
        Assert.Equal(2_000_000, landscape.GetInteger(MediaFormat.KeyBitRate));
        Assert.Equal(24, landscape.GetInteger(MediaFormat.KeyFrameRate));
        Assert.Equal(MediaCodecCapabilities.Formatsurface, landscape.GetInteger(MediaFormat.KeyColorFormat));

        // The portrait source keeps its orientation, with the same sides swapped.
        Assert.Equal((1080, 1920), SizeOf(Output(2160, 3840)));
        // A square is held to 1088 on each side by the frame limit rather than the 1920 side
        // limit.
        Assert.Equal((1088, 1088), SizeOf(Output(2000, 2000)));
    }

    [Fact]
    public void OutputFormatKeepsASupportedSourceSizeAndEvensAnOddOne()
    {
        Assert.Equal((1280, 720), SizeOf(Output(1280, 720)));
        // Each odd side is rounded up by one: 721 becomes 722 and 405 becomes 406.
        Assert.Equal((722, 406), SizeOf(Output(721, 405)));
    }
}
