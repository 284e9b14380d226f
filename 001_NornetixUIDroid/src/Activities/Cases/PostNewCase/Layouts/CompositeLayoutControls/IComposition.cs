using AndroidX.ConstraintLayout.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;

/// <summary>
/// One entry of a CompositeLayout: adds its view into the layout with the constraints placing it.
/// </summary>
public interface IComposition
{
    void AddInto(ConstraintLayout parent);
}
