// Stand-in of Android for this project: android.view.VelocityTracker, the speed of a touch from
// the first and last movements added.
namespace Android.Views
{
    public sealed class VelocityTracker : Java.Lang.Object
    {
        readonly List<(float X, float Y, long Time)> points = new();
        float xVelocity;
        float yVelocity;

        VelocityTracker()
        {
        }

        public static VelocityTracker Obtain() => new VelocityTracker();

        public void AddMovement(MotionEvent e) => points.Add((e.GetX(), e.GetY(), e.EventTime));

        public void Clear() => points.Clear();

        /// <summary>
        /// Only clears the points here; Android hands the tracker back to its pool.
        /// </summary>
        public void Recycle() => Clear();

        public void ComputeCurrentVelocity(int units) => ComputeCurrentVelocity(units, float.MaxValue);

        public void ComputeCurrentVelocity(int units, float maxVelocity)
        {
            if (points.Count < 2 || points[^1].Time == points[0].Time)
            {
                xVelocity = yVelocity = 0;
                return;
            }
            var time = (points[^1].Time - points[0].Time) / (float)units;
            xVelocity = Math.Clamp((points[^1].X - points[0].X) / time, -maxVelocity, maxVelocity);
            yVelocity = Math.Clamp((points[^1].Y - points[0].Y) / time, -maxVelocity, maxVelocity);
        }

        public float GetXVelocity() => xVelocity;

        public float GetYVelocity() => yVelocity;

        /// <summary>
        /// The pointer id is ignored here; Android gives the velocity of that pointer.
        /// </summary>
        public float GetXVelocity(int id) => xVelocity;

        public float GetYVelocity(int id) => yVelocity;

        public float XVelocity => xVelocity;

        public float YVelocity => yVelocity;
    }
}
