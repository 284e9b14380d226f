/*
 * Turns a nullable ObjectLink into a Speciality built from its Id and Title, and passes null
 * through.
 */
using Nornetix.Core.BusinessLogic.Topics.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;

namespace Nornetix.Core.BusinessLogic.Mapping;

public static class SpecialityConverter
{
    public static Speciality? AsSpeciality(this ObjectLink? contract)
    {
        if (contract == null) return null;

        return new Speciality(contract.Id, contract.Title);
    }
}
