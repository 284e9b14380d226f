/*
 * Mutable holder pairing a conference link with its moderators, both set by the caller after
 * construction.
 */
using Nornetix.Core.Data.Common;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.StudyPlans;

public class ConferenceModeratorsModel
{
    public ObjectLink ConferenceLink { get; set; }

    public IList<Data.UserBrief> Moderators { get; set; }

    public ConferenceModeratorsModel()
    {

    }
}
