/*
 * Presentation row for one card in a list, filled in by the listing view model from a data-layer
 * item; setters are internal, so only code in this assembly builds or updates a row.
 */
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;

namespace Nornetix.Core.Presentation.Cards;

public class CardListItem : ObservableObject
{
	public string Id { get; internal set; }

	public ObjectLink Specialty { get; internal set; }

	public ObjectLink Topic { get; internal set; }

	public Level Complexity { get; internal set; }

	public EvidenceType Importance { get; internal set; }

	public SelfProgressModel Progress { get; internal set; }

	public RemoteProperty<bool> IsTagged { get; internal set; }

	/// <summary>
	/// Already formatted as a local-time MM/dd/yyyy string, or null when the card has no repetition
	/// date.
	/// </summary>
	public string LastRepetitionDate { get; internal set; }

	public UserResponseSummary ResponseSummary { get; internal set; }
}
