using System;
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// A tab known by its key among the items of a select field.
    /// </summary>
    public interface ITab<T>
    {
        T Key { get; }

        static ITabWithFragment<T> New(T key, Func<Fragment> content)
            => new TabWithFragment<T>(key, content);
    }

    /// <summary>
    /// A tab whose content is a fragment, made anew each time Content is called.
    /// </summary>
    public interface ITabWithFragment<T> : ITab<T>
    {
        Func<Fragment> Content { get; }
    }

    public class TabWithFragment<T> : ITabWithFragment<T>
    {
        public TabWithFragment(T key, Func<Fragment> content)
        {
            Key = key;
            Content = content;
        }

        public T Key { get; }

        public Func<Fragment> Content { get; }
    }
}
