namespace Nornetix.Core.BusinessLogic;

/// <summary>
/// Per-user preferences.
/// </summary>
public interface IUserSettings
{
    string SelectedSelectedFacultyId { get; set; }

    bool FilterTargetSkills { get; set; }

    bool IsRecentOnBottom { get; set; }

    /// <summary>
    /// Identifies whether flashcards are opened immediately or on demand when 'Show'
    /// button is pressed.
    /// </summary>
    IObservable<bool> ShowFlashcardStateChanged { get; }

    /// <summary>
    /// Gets or sets a state of flashcard visibility settings.
    /// </summary>
    bool CurrentShowFlashcardState { get; set; }
}
