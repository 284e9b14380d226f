/*
 * Maps a user-info data contract onto the User model field by field through an extension method; a
 * null contract yields null rather than throwing.
 */
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.DataContracts.Converters;

public static class AccountConverter
{
	public static User AsUser(this UserInfo contract)
	{
		if (contract is null)
		{
			return null;
		}

		return new User(
			id: contract.Id,
			firstName: contract.FirstName,
			lastName: contract.LastName,
			profilePicture: contract.ProfilePicture,
			title: contract.Title,
			city: contract.City,
			country: contract.Country,
			specialty: contract.Specialty,
			position: contract.Position,
			level: contract.Level,
			professionalLevel: contract.ProfessionalLevel);
	}
}
