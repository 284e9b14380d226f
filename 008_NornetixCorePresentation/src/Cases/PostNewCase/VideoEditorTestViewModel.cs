/*
 * Empty reactive view model that adds no members of its own.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class VideoEditorTestViewModel : ReactiveViewModel
{
}
