/*
 * Builds the section, chapter and item tree of the technique guide map for the current specialty
 * and opens the chosen item. LoadMap fills the base class's Map from the sub-speciality whose id
 * matches Specialty.Id. ExecuteShowItem reads back the IsTopic flag each item was given there to
 * choose between topic and guide navigation.
 */
namespace Nornetix.Core.Presentation.TechniqueGuide;

using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common.Network;
using Nornetix.Core.Presentation.Common.OfflineContent;
using Nornetix.Core.Presentation.Maps;
using Nornetix.Core.Presentation.PassPeak;

public class SpecialtyTechniqueMapViewModel : SpecialtyItemsMapViewModel, IScreen, ITrackable
{
    private readonly ITechniqueGuideService _tgservice;
    private readonly INavigationService _navigation;

    public SpecialtyTechniqueMapViewModel(ITechniqueGuideService tgservice, INavigationService navigation, IPassPeakService passPeak, IInternetConnectionMonitor internetConnectionMonitor, IOfflineContentProcessService offlineContentProcessService) : 
        base(passPeak, internetConnectionMonitor, offlineContentProcessService)
    {
        _tgservice = tgservice;
        _navigation = navigation;
        
        // Medical knowledge is shown as a full panel, patient care as a preview.
        MedicalKnowlege.Preview = false;
        PatientCare.Preview = true;
    }

    protected override async Task LoadMap(Map map)
    {
       var reqMap = _tgservice.GetMap().ConfigureAwait(false);


        // A missing sub-speciality makes the ?. chain null, which is handed to SelfOrEmpty.
        foreach (var section in ((await reqMap).SubSpecialities
            .FirstOrDefault(x => x.SubSpeciality.Id == Specialty.Id)
            ?.Sections).SelfOrEmpty())
        {
            var mapSection = new Section
            {
                Title = section.Name
            };
            map.AddSection(mapSection);
            foreach (var chapter in section.Chapters)
            {
                // Chapters start collapsed; their panel containers exist only when the base class
                // flags ask for that panel, otherwise they stay null.
                var mapChapter = new Chapter
                {
                    Title = chapter.Name,
                    Expanded = false,
                    MedicalKnowledge = _showMedicalKnowledge ? new() : null,
                    PatientCare = _showPatientCare ? new PatientCare() : null
                };

                // Chapters and items are added under the indices of the section and chapter just
                // added.
                map.AddChapter(mapSection.SectionIndex, mapChapter);

                foreach (var topic in chapter.Topics)
                {
                    var item = new Item
                    {
                        Id = topic.Id,
                        Title = topic.Title,
                        MedicalKnowledge = _showMedicalKnowledge ? new() : null,
                        PatientCare = _showPatientCare ? new PatientCare() : null,

                    };
                    // Stored so ExecuteShowItem can route approach topics to the topic screen and
                    // the rest to the guide.
                    item.SetProperty("IsTopic", topic.IsApproach);

                    map.AddItem(mapSection.SectionIndex, mapChapter.ChapterIndex, item);
                }
            }
        }
    }

    protected override void ExecuteShowItem(Item item)
    {
        // The link carries the item's id and title to whichever screen opens.
        var link = new ObjectLink(item.Id, item.Title);

        if (item.GetProperty<bool>("IsTopic"))
        {
            _navigation.ShowTopic(link);
        }
        else
        {
            _navigation.ShowTechniqueGuide(link);
        }
    }
    
    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Analytics.TechniqueGuideSpecialtyListScreen
        };
    }
}
