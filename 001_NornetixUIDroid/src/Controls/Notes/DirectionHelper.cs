using System;

namespace Nornetix.UI.Droid.Controls.Notes
{
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// The main direction of a move from (x1, y1) to (x2, y2): horizontal when it went further
    /// across than up or down.
    /// </summary>
    public static class DirectionHelper
    {
        public static Direction GetDirection(float x1, float y1, float x2, float y2)
        {
            float dx = x2 - x1;
            float dy = y2 - y1;
            if (Math.Abs(dx) > Math.Abs(dy))
                return dx > 0 ? Direction.Right : Direction.Left;
            return dy > 0 ? Direction.Down : Direction.Up;
        }
    }
}
