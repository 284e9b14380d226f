/*
 * Holds one content section's display figures plus two level filters, importance and complexity,
 * each a LevelSelection of integer ids in which id 0 acts as an all marker. Commit copies both
 * current selections into a private snapshot, and Revert pushes that snapshot back, so a caller
 * can edit the filters and then keep or discard the edits. Revert does nothing before the first
 * Commit. LevelSelection keeps id 0 in step with the other options, and each change raises a
 * notification for Selected.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation.Common;
using System;

namespace Nornetix.Core.Presentation.Topics
{
    public class ContentTableSection : ObservableObject
    {
        private String itemsCount;
        private String timeTotal;
        private String timePerDay;

        public ContentTableSection(IList<EvidenceType> importanceLevels, IList<Level> complexityLevels)
        {
            // Only the Ids of the passed levels become options, and both selections start empty.
            Importance = new(importanceLevels.Select(l => l.Id).ToList());
            Complexity = new(complexityLevels.Select(l => l.Id).ToList());
        }

        public String Name { get; internal set; }
        public ItemType ContentType { get; internal set; }

        public String ItemsCount { get => itemsCount; set => SetAndRaiseIfChanged(ref itemsCount, value); }
        public String TimeTotal { get => timeTotal; set => SetAndRaiseIfChanged(ref timeTotal, value); }
        public String TimePerDay { get => timePerDay; set => SetAndRaiseIfChanged(ref timePerDay, value); }

        public LevelSelection Importance { get; }

        public LevelSelection Complexity { get; }

        private State committedState;

        public void Commit()
        {
            // The destination is cleared first, so the snapshot holds exactly the source set
            // rather than a union with an earlier commit.
            void Copy(ISet<Int32> source, ISet<Int32> destination)
            {
                destination.Clear();
                foreach (var id in source)
                    destination.Add(id);
            }

            // The snapshot is created on the first Commit, and later commits overwrite the same
            // instance.
            committedState ??= new();
            Copy(Importance.Selected, committedState.Importance);
            Copy(Complexity.Selected, committedState.Complexity);
        }

        public void Revert()
        {
            // Without a prior Commit there is nothing to restore, so the current selection stays
            // as it is.
            if (committedState == null)
                return;

            Importance.SetSelected(committedState.Importance);
            Complexity.SetSelected(committedState.Complexity);
        }

        private class State
        {
            public HashSet<Int32> Importance { get; } = new();
            public HashSet<Int32> Complexity { get; } = new();
        }
    }

    public class LevelSelection : ObservableObject
    {
        /// <summary>
        /// These are the ids that can be chosen; 0 is among them only if the caller passed it.
        /// </summary>
        private HashSet<Int32> _options;
        private HashSet<Int32> _selection;

        public LevelSelection(IList<Int32> options)
        {
            _options = new(options);
            _selection = new();
        }

        /// <summary>
        /// Returns the live set itself, so it reflects every later change.
        /// </summary>
        public ISet<Int32> Selected => _selection;

        public void SetSelected(Int32 id, Boolean selected)
        {
            // Id 0 toggles everything: with options {1,2,3}, SetSelected(0, true) gives {0,1,2,3},
            // and SetSelected(0, false) empties the set.
            if (id == 0)
            {
                if (selected)
                {
                    _selection.Add(id);
                    foreach (var option in _options)
                        _selection.Add(option);
                }
                else
                    _selection.Clear();
            }
            else
            {
                if (!selected)
                {
                    // Removing any single option also drops 0, because no longer every option is
                    // selected: {0,1,2,3} minus 2 gives {1,3}.
                    _selection.Remove(id);
                    _selection.Remove(0);
                }
                else
                {
                    _selection.Add(id);
                    // Adding the last missing option also adds 0: {1,3} plus 2 gives {0,1,2,3}.
                    // With no options, All is true, so any selection gains 0.
                    var everySelected = _options.All(o => _selection.Contains(o));
                    if (everySelected)
                        _selection.Add(0);
                }
            }

            OnPropertyChanged(nameof(Selected));
        }

        public void SetSelected(IEnumerable<Int32> ids)
        {
            _selection.Clear();
            foreach (var id in ids)
                _selection.Add(id);

            // A 0 in the input expands to every option; otherwise 0 is added when the input covers
            // all options. Ids that are not options are kept as given.
            if (_selection.Contains(0))
            {
                foreach (var option in _options)
                    _selection.Add(option);
            }
            else
            {
                var everySelected = _options.All(o => _selection.Contains(o));
                if (everySelected)
                    _selection.Add(0);
            }
            OnPropertyChanged(nameof(Selected));
        }
    }
}
