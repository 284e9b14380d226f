/*
 * Lists the user's CME groups, either the active ones or the completed ones, so a screen can
 * enumerate and index them. Initialize sets the title and the active or completed choice. It must
 * run before Load, because DoLoad reads _active to decide which service call to make. After a
 * successful load the items are kept, and later Load runs return at once, so changing Active
 * afterwards does not fetch again. Until loading finishes, Count is 0, the indexer throws and
 * enumeration throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Groups
{
    public class CmeMyExamsViewModel : ViewModel, IHasInitializer<CmeMyExamsViewModel.Params>,
        IEnumerable<CmeGroupShortInfo>, ITrackable, IScreen, ITitleProvider
    {
        private readonly ICmeService _cmeService;
        private readonly IAsyncOperation _load;

        /// <summary>
        /// Null until DoLoad finishes; Count, the indexer and both enumerators all treat null as
        /// not loaded.
        /// </summary>
        private List<CmeGroupShortInfo> _items;
        private bool _active;

        private string _title;

        public int Count => _items?.Count ?? 0;

        public bool Active => _active;

        public CmeGroupShortInfo this[int index]
        {
            get
            {
                // Checked against Count, so before loading every index, even 0, throws
                // IndexOutOfRangeException.
                if (index < 0 || index >= Count)
                {
                    throw new IndexOutOfRangeException();
                }

                return _items[index];
            }
        }

        public CmeMyExamsViewModel(ICmeService cmeService)
        {
            _cmeService = cmeService;

            _load = AsyncOperation.Create(DoLoad);
        }

        public string Title => _title;

        public IAsyncOperation Load => _load;

        public bool IsLoaded { get; private set; }

        private async Task DoLoad(CancellationToken ct)
        {
            // Once data is present, repeated Load executions do nothing; if the service call
            // throws, IsLoaded stays false and a later Load tries again.
            if (IsLoaded)
            {
                return;
            }

            // Active true calls GetMyCmeGroups; false calls GetMyCompletedCmeGroups.
            var items = _active
                ? await _cmeService.GetMyCmeGroups(ct)
                : await _cmeService.GetMyCompletedCmeGroups(ct);

            _items = items;

            IsLoaded = true;
            OnPropertyChanged(nameof(IsLoaded));
        }


        public IEnumerator<CmeGroupShortInfo> GetEnumerator()
        {
            // Enumerating before Load completes throws instead of yielding an empty sequence.
            if (_items == null)
            {
                throw new InvalidOperationException();
            }

            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            if (_items == null)
            {
                throw new InvalidOperationException();
            }

            return _items.GetEnumerator();
        }


        public Nornetix.Core.Infrastructure.Analytics.Screen GetScreenInfo()
        {
            // The analytics screen name follows the same active or completed split as the loaded
            // data.
            return new Nornetix.Core.Infrastructure.Analytics.Screen
            {
                Name = _active ? Nornetix.Core.Infrastructure.Resources.Analytics.MyActiveCme : Nornetix.Core.Infrastructure.Resources.Analytics.MyCompletedCme,
            };
        }

        public class Params
        {
            public string Title { get; set; }
            public bool Active { get; set; }
        }

        public void Initialize(Params parameters)
        {
            _title = parameters.Title;
            _active = parameters.Active;
        }

        public void Initialize(object parameters)
        {
            // Casts without a check, so an argument that is not a Params throws
            // InvalidCastException.
            Initialize((Params)parameters);
        }

    }
}
