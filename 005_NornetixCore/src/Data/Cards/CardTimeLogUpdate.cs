/*
 * Carries an array of time intervals spent, which stays null until assigned.
 */
using Nornetix.Core.Data.SmartLearning;

namespace Nornetix.Core.Data.Cards;

public class CardTimeLogUpdate
{
	public TimeInterval[] TimeSpent { get; set; }
}
