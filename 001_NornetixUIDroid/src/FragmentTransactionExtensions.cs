/*
 * Applies enter, exit, pop-enter and pop-exit animations from a four-element array, or leaves the
 * transaction unchanged when null.
 */
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid;

public static class FragmentTransactionExtensions
{
    public static FragmentTransaction SetCustomAnimations(this FragmentTransaction transaction, int[] animations)
    {
        return animations == null ? transaction : transaction.SetCustomAnimations(animations[0], animations[1], animations[2], animations[3]);
    }
}
