/*
 * Blends two colors linearly: GetColor clamps progress to 0..1 and interpolates R, G, B and A
 * separately between From and To.
 */
using System;

namespace Nornetix.CrossCutting.Colors
{
    public class ColorTransition
    {
        public ColorTransition(Color from, Color to)
        {
            From = from;
            To = to;
        }

        public Color From { get; }
        public Color To { get; }

        /// <param name="progress">from 0 to 1</param>
        public Color GetColor(float progress)
        {
            // Clamping keeps each channel between its two end values, so the byte cast cannot
            // wrap; a progress of 1.5 acts as 1.
            progress = System.Math.Max(0, progress);
            progress = System.Math.Min(progress, 1);

            var r = GetInterimValue(
                from: From.R,
                to: To.R,
                progress
            );

            var g = GetInterimValue(
                from: From.G,
                to: To.G,
                progress 
            );

            var b = GetInterimValue(
                from: From.B,
                to: To.B,
                progress 
            );

            var a = GetInterimValue(
                from: From.A,
                to: To.A,
                progress 
            );

            return new Color(r, g, b, a);
        }

        private static byte GetInterimValue(
            byte from, 
            byte to, 
            float progress)
        {
            // The cast truncates rather than rounds: 0 to 255 at 0.5 gives 127.5, stored as 127.
            // Because to - from is an int, falling channels also work: 200 to 100 at 0.25 gives
            // 175.
            return (byte) (from + (to - from) * progress);
        }

    }
}
