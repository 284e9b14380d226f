namespace Nornetix.UI.Droid
{
    /// <summary>Helper class that provides easy access to compile time constants in the resource designer class</summary>
    public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant { }
}
