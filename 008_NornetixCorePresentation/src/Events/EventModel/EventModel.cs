/*
 * Turns a loaded Event into the ordered list of sections shown on the event page. Header, details,
 * the course chairs label and faculty items are added in that order for every event; a location
 * section is appended last only when a map URL is present. GetChairs resolves each chair against
 * the event team by Id and builds the label's children.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Events.EventModel.EventItems.Impl;
using Nornetix.Core.Presentation.Events.EventModel.EventItems.Interface;

namespace Nornetix.Core.Presentation.Events.EventModel;

public class EventModel
{
    public List<BaseEventItem> Items;

    public EventModel(Event value)
    {
        Color color = default;
        // An unparsable or missing hex string gives Color.Clear rather than failing the whole
        // model.
        var headerColor = Color.TryParseHtmlColorHexString(value.BackgroundColor, out color)
            ? color
            : Color.Clear;

        Items = new List<BaseEventItem>
        {
            new HeaderEventItem
            {
                BackgroundColor = headerColor,
                BackgroundUrl = value.BackgroundUrl,
                LogoUrl = value.LogoUrl,
                Title = value.Name,
                DateFrom = value.StartDate,
                DateTo = value.EndDate,
                Location = value.Location,
                RegistrationLink = value.RegistrationUrl
            },
            new DetailsEventItem
            {
                Location = value.Location,
                Description = value.Description
            },
            new LabelEventItem(GetChairs(value))
            {
                Name = "COURSE CHAIRS"
            },
            new FacultyAndModeratorsEventItem()
        };

        // Null or empty map URL means no location section at all.
        if (!string.IsNullOrEmpty(value.LocationMapUrl))
        {
            Items.Add(new LocationEventItem
            {
                Location = value.Location,
                LocationMapUrl = value.LocationMapUrl
            });
        }
    }

    private IList<IEventItem> GetChairs(Data.Events.Event value)
    {
        // The lookup is keyed by team member Id; a chair whose Id is absent gets an empty group,
        // so FirstOrDefault yields null and the Where drops it. Example: Chairs [A, B] with only A
        // on the team gives one CourseChairItem. Output order follows Chairs.
        var team = value.Team
            .ToLookup(u => u.Id);

        return value.Chairs
            .Select(c => team[c.Id].FirstOrDefault())
            .Where(c => c != null)
            .Select(c => new CourseChairItem
            {
                FullName = c.GetNameWithTitle(),
                Specialty = c.Specialty,
                City = c.City,
                PhotoUrl = c.ProfilePicture,
                UserId = c.Id
            })
            .Cast<IEventItem>()
            .ToList();
    }
}
