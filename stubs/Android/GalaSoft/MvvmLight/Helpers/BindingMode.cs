// Stand-in of the MvvmLight Android bindings for this project: how a binding passes values.
namespace GalaSoft.MvvmLight.Helpers
{
    public enum BindingMode
    {
        Default = 0,
        OneTime = 1,
        OneWay = 2,
        TwoWay = 3,
    }
}
