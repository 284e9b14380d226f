/*
 * Base for screens that list a specialty's sections, chapters and topics as a tree. Starting the
 * screen runs PreLoad, which calls PreFetch once and records IsPreFilled and IsPreLoaded, then
 * starts Load, which calls Fetch once and sets IsLoaded. Each flag is raised through
 * OnPropertyChanged after it is set. Subclasses supply the data through the abstract members, and
 * the ITree members forward to those.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Maps;

namespace Nornetix.Core.Presentation.Common
{
    [Obsolete]
    public abstract class SpecialtyListViewModel<Spec, Sec, Chap> : ViewModel, IScreen, ITrackable, ITree<Sec, Chap, ObjectLink>
    {
        string _title;

        protected SpecialtyListViewModel()
        {
            // The lambda reads Load when it runs, not when it is built, so assigning Load further
            // down in the constructor is fine.
            PreLoad = new AsyncOperation(async ct =>
            {
                if (!IsPreLoaded)
                {
                    IsPreFilled = await PreFetch();
                    OnPropertyChanged(nameof(IsPreFilled));
                    IsPreLoaded = true;
                    OnPropertyChanged(nameof(IsPreLoaded));
                }

                // Runs on every PreLoad, even when already preloaded; the IsLoaded check inside
                // Load limits Fetch to one successful run, and if Fetch throws, IsLoaded stays
                // false and the next Load calls Fetch again.
                Load.ExecuteIfNotRunning();
            });

            Load = new AsyncOperation(async ct =>
            {
                if (!IsLoaded)
                {
                    await Fetch();
                    IsLoaded = true;
                    OnPropertyChanged(nameof(IsLoaded));
                }
            });
        }

        /// <summary>
        /// Sets Specialty and Title together; SpecialityId depends on this having run first,
        /// because it reads Specialty.Id.
        /// </summary>
        protected void SetSpecialty(ObjectLink speciality)
        {
            Specialty = speciality;
            Title = speciality.Title;
        }

        protected abstract string ScreenName { get; }

        protected abstract Task Fetch();

        public abstract Spec Speciality { get; }

        public abstract List<Sec> Sections { get; }

        public abstract List<Chap> GetChapters(Sec section);

        public abstract List<ObjectLink> GetTopics(Chap chapter);

        public abstract ObjectLink GetChapterLink(Chap chapter);

        public abstract string GetSectionTitle(Sec section);

        public abstract string GetChapterTitle(Chap chapter);

        public ObjectLink Specialty { get; private set; }

        public string SpecialityId => Specialty.Id;

        public string Title
        {
            get => _title;
            protected set => SetAndRaiseIfChanged(ref _title, value);
        }

        public bool IsPreLoaded { get; private set; } = false;

        public bool IsPreFilled { get; private set; } = false;

        public bool IsLoaded { get; private set; } = false;

        // Should be called when screen starts.
        // Loads basic information required by screen.
        public IAsyncOperation PreLoad { get; }

        public IAsyncOperation Load { get; }

        /// <summary>
        /// The default does no work and returns false, so IsPreFilled stays false unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual Task<bool> PreFetch() => Task.FromResult(false);

        public IReadOnlyList<Sec> TreeSections => Sections;

        protected override void OnStart()
        {
            PreLoad.ExecuteIfNotRunning();
        }

        public Screen GetScreenInfo() => new Screen { Name = ScreenName };

        public virtual IReadOnlyList<Chap> TreeGetChapters(Sec section) => GetChapters(section);

        public virtual IReadOnlyList<ObjectLink> TreeGetItems(Chap chapter) => GetTopics(chapter);
    }
}
