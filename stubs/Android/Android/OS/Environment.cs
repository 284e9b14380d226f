// Stand-in of Android for this project: android.os.Environment (the project names it, and uses
// nothing of it).
namespace Android.OS
{
    public static class Environment
    {
    }
}
