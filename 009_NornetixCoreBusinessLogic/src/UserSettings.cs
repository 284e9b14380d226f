/*
 * Reads and writes one user's preferences through the shared settings store, prefixing every key
 * with the user id so that users do not share values. When no store is given, getters return the
 * defaults and setters do nothing. The flashcard preference also publishes its changes to
 * subscribers.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.BusinessLogic
{
    public sealed class UserSettings : IUserSettings
    {
        private readonly ISettings _settings;

        private readonly string SelectedFacultyKey;
        private readonly string FilterTargetSkillsKey;
        private readonly string SelectedSortOrderKey;
        private readonly string ShowFlashcardsKey;
        /// <summary>
        /// Emits only values written through CurrentShowFlashcardState that differ from the stored
        /// one.
        /// </summary>
        private readonly Subject<bool> showFlashcardState = new Subject<bool>();

        public UserSettings(ISettings settings, string userId)
        {
            _settings = settings;
            SelectedFacultyKey = userId + "_SelectedFacultyId";
            FilterTargetSkillsKey = userId + "_FilterTargetSkills";
            SelectedSortOrderKey = userId + "_SelectedSortOrder";
            ShowFlashcardsKey = userId + "_ShowFlashcardsKey";
        }

        public string SelectedSelectedFacultyId
        {
            get { return _settings?.Get(SelectedFacultyKey, null); }
            set { _settings?.Set(SelectedFacultyKey, value); }
        }

        public bool FilterTargetSkills
        {
            get { return _settings?.Get(FilterTargetSkillsKey, false) ?? false; }
            set { _settings?.Set(FilterTargetSkillsKey, value); }
        }

        public bool IsRecentOnBottom
        {
            // Defaults to true when nothing is stored, unlike the other flags, which default to
            // false.
            get { return _settings?.Get(SelectedSortOrderKey, true) ?? true; }
            set { _settings?.Set(SelectedSortOrderKey, value); }
        }

        public IObservable<bool> ShowFlashcardStateChanged => showFlashcardState;

        public bool CurrentShowFlashcardState
        {
            get { return _settings?.Get(ShowFlashcardsKey, false) ?? false; }
            set
            {
                var currentValue = _settings?.Get(ShowFlashcardsKey, false) ?? false;
                // Comparing with the stored value first means that setting the same value twice
                // writes and publishes nothing the second time.
                if (currentValue != value)
                {
                    _settings?.Set(ShowFlashcardsKey, value);
                    showFlashcardState.OnNext(value);
                }
            }
        }
    }
}
