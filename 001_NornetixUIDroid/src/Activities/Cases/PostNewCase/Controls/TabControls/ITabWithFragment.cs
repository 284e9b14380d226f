using System;
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// A tab known by its key (the value that selects it).
    /// </summary>
    public interface ITab<T>
    {
        T Key { get; }

        /// <summary>
        /// A tab whose page is a fragment, made by create when the page is first shown.
        /// </summary>
        static ITabWithFragment<T> New(T key, Func<Fragment> create)
            => new TabWithFragment<T>(key, create);
    }

    /// <summary>
    /// A tab whose page is a fragment.
    /// </summary>
    public interface ITabWithFragment<T> : ITab<T>
    {
        Fragment CreateFragment();
    }

    public class TabWithFragment<T> : ITabWithFragment<T>
    {
        private readonly Func<Fragment> create;

        public TabWithFragment(T key, Func<Fragment> create)
        {
            Key = key;
            this.create = create;
        }

        public T Key { get; }

        public Fragment CreateFragment() => create();
    }
}
