// Stand-in of Android for this project: android.view.View's text alignment, kept as set.
namespace Android.Views
{
    public partial class View
    {
        public virtual TextAlignment TextAlignment { get; set; } = TextAlignment.Gravity;
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6
    }
}
