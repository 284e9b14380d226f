using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// A screen that can hand its view model helper a model instance it already has.
    /// </summary>
    public interface IViewModelProvider<T> where T : ViewModel
    {
        T GetModelInstance();
    }

    /// <summary>
    /// A screen showing a view model of type T, which can also create that model itself.
    /// </summary>
    public interface IViewModelHost<T> : IViewModelProvider<T> where T : ViewModel
    {
        T ViewModel { get; }

        T CreateModelInstance();
    }

    /// <summary>
    /// A screen that takes its parameters as an object in memory instead of serialized arguments.
    /// </summary>
    public interface IWithParametersByReference
    {
        void SetParametersReference(object reference);
    }
}
