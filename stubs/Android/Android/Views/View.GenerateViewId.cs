// Stand-in of Android for this project: View.generateViewId, fresh ids for views built in code
// (counting up from 1).
using System.Threading;

namespace Android.Views
{
    public partial class View
    {
        static int lastGeneratedId;

        public static int GenerateViewId() => Interlocked.Increment(ref lastGeneratedId);
    }
}
