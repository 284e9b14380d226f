/*
 * Contract for one profile entry, tagged with its section kind.
 */
namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface
{
    public interface IProfileItem
    {
        public ProfileObjects SectionType { get; set; }
    }
}
