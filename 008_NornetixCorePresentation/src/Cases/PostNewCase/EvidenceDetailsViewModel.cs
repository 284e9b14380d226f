/*
 * Declares an empty view model that adds no members to ViewModel.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EvidenceDetailsViewModel : ViewModel
{
}
