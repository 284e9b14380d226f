// Stand-in of Android for this project: android.content.res.Configuration, the device's configuration.
namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;

        public float FontScale { get; set; } = 1f;
    }
}
