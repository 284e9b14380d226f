using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Fragments.Base
{
    /// <summary>
    /// Base of the app's dialog fragments, each shown under its own tag.
    /// </summary>
    public abstract class BaseDialogFragment : DialogFragment
    {
        public abstract string FragmentTag { get; }

    }
}
