/*
 * Host contract to show a modal image pager and report whether it will.
 */
namespace Nornetix.UI.Droid.Fragments.Interfaces
{
    public interface IModalImagePagerHost
    {
        void ShowImagePagerModal<T>(T parameters);
        bool ImagePagerlWillShow { get; }
    }
}
