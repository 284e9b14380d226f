using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.UI.Droid.Maps;

namespace Nornetix.UI.Droid.Fragments.TechniqueGuide;

/// <summary>
/// A specialty's techniques: the shared specialty map screen over the technique guide's map.
/// </summary>
[NavigatableFragment(typeof(SpecialtyTechniqueMapViewModel))]
public class SpecialtyTechniqueMapFragment : SpecialtyItemsMapFragment<SpecialtyTechniqueMapViewModel>
{
    protected override SpecialtyItemsMapAdapter CreateAdapter(SpecialtyItemsMapAdapter.Options options) =>
        new SpecialtyItemsMapAdapter(ViewModel, options);

    protected override int SectionIcon => Resource.Drawable.technique_icon;
}
