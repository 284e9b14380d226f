using System;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// Names the view model a fragment shows, so navigation to that view model opens this fragment;
    /// with HostInActivity it opens in its own host activity instead of the current one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class NavigatableFragmentAttribute : Attribute
    {
        public NavigatableFragmentAttribute(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }

        public bool HostInActivity { get; set; }
    }

    /// <summary>
    /// Names the view model an activity shows, so navigation to that view model starts this activity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class NavigatableActivityAttribute : Attribute
    {
        public NavigatableActivityAttribute(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }
    }
}
