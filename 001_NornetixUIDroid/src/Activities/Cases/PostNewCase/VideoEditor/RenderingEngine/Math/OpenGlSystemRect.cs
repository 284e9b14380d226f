/*
 * Maps a pixel rectangle inside a frame of size origin into OpenGL clip space, where x runs from
 * -1 to 1 going right and y runs from 1 to -1 going down. The mapping is recomputed on every
 * access.
 */
using Android.Util;
using Nornetix.Core.Presentation.Skia.Math;
using Nornetix.CrossCutting.Extensions;
using Rectangle = SkiaSharp.SKRect;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine.Math
{
    public class OpenGlSystemRect : IRect
    {
        private readonly IRect originRect;
        private readonly Size origin;

        public OpenGlSystemRect(IRect originRect, Size origin)
        {
            this.originRect = originRect;
            this.origin = origin;
        }

        public Rectangle Rect
        {
            get
            {
                var left = originRect.Rect.Left / origin.Width.ToFloat() * 2f - 1f;
                // Y is flipped because pixel rows grow downward while clip-space y grows upward.
                var top = 1f - originRect.Rect.Top / origin.Height.ToFloat() * 2f;

                var width = originRect.Rect.Width / origin.Width.ToFloat() * 2f;
                var height = originRect.Rect.Height / origin.Height.ToFloat() * 2f;
				var right = left + width;
				var bottom = top - height;

                // Example: a 1000x500 frame with a rect at (250, 125) sized 500x250 gives left
                // -0.5, top 0.5, right 0.5 and bottom -0.5.
                return new Rectangle(left, top, right, bottom);
            }
        }
    }
}
