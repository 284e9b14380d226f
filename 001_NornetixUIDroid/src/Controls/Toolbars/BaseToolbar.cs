using Nornetix.UI.Droid.Framework;

namespace Nornetix.UI.Droid.Controls.Toolbars;

/// <summary>
/// Base of the app's toolbar helpers: keeps the toolbar view and sizes it to the app bar height.
/// </summary>
public abstract class BaseToolbar
{
    /// <summary>
    /// Height of the app bar in dp.
    /// </summary>
    protected const float ToolbarHeightDp = 56;

    protected BaseToolbar(AndroidX.AppCompat.Widget.Toolbar toolbar)
    {
        Toolbar = toolbar;
    }

    public AndroidX.AppCompat.Widget.Toolbar Toolbar { get; }

    protected void UpdateToolbarHeight()
    {
        var layoutParameters = Toolbar?.LayoutParameters;
        if (layoutParameters == null)
        {
            return;
        }

        layoutParameters.Height = Toolbar.Context.GetPx(ToolbarHeightDp);
        Toolbar.RequestLayout();
    }
}
