/*
 * Keeps a two-stage set of keyword-search filter options. Each option has a Selected flag that the
 * Change methods toggle and an Applied flag that only ApplySelectedFilters sets, by copying the
 * current selection after clearing every Applied flag. Options live in per-section dictionaries
 * built once in the constructor, plus single objects for the start date, end date and tagged
 * state. GetSelectedFilters and GetAppliedFilters flatten the flags into label-to-section maps,
 * and ApplySelectedFilters and Get match those labels back to entries. Get turns the applied
 * options into URL parameter names, each with a list of values.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters
{
    /// <summary>
    /// Get reflects new choices only after ApplySelectedFilters runs, because it reads Applied
    /// flags alone. The Clear methods reset both flags at once and need no apply step.
    /// </summary>
    public class CustomFilter
    {
        /// <summary>
        /// These parameter names become the keys of the dictionary that Get returns, one per
        /// FilterSection. DateRangeFrom and DateRangeTo get separate names so both ends can be sent
        /// together.
        /// </summary>
        private const string SubpecialtyUrlParamName = "s";
        private const string ImportanceUrlParamName = "i";
        private const string QualityRatingUrlParamName = "qr";
        private const string TierParamName = "tier";
        private const string StartDateParamName = "fdate";
        private const string EndDateParamName = "tdate";
        private const string TaggedParamName = "tagged";
        private const string SortByComplexityParamName = "complexity";
        private const string SortByMasteryParamName = "mastery";

        /// <summary>
        /// Each table maps a key to its option object. For enum-keyed tables, Get emits the key's
        /// number. The option's Name or Level name is the label used in the selected and applied
        /// maps.
        /// </summary>
        private readonly Dictionary<Enums.SubspecialtyFilters, SubspecialtyFilter> _subspecialtyFilters;
        private readonly Dictionary<Enums.TierFilters, TierFilter> _tierFilters;
        /// <summary>
        /// Keyed by the rating value itself, 1 to 5, so as built the key and the Rating property
        /// match.
        /// </summary>
        private readonly Dictionary<int, RatingFilter> _ratingFilters;
        /// <summary>
        /// Keyed by percentage in steps of 20 from 0 to 100. Labels add a percent sign, as in 40%.
        /// </summary>
        private readonly Dictionary<int, MasteryFilter> _masteryFilters;
        private readonly Dictionary<EvidenceTypeEnum, ImportanceFilter> _importanceFilters;
        private readonly Dictionary<Enums.ComplexityFilters, ComplexityFilter> _complexityFilters;
        /// <summary>
        /// These are single objects rather than tables. ClearDateFromFilter, ClearDateToFilter and
        /// ChangeTaggedFilter(null) swap in new instances, which also resets the stored date or
        /// Tagged value.
        /// </summary>
        private DateFromFilter? _dateTimeFromFilter;
        private DateToFilter? _dateTimeToFilter;
        private TaggedFilter? _taggedFilter; // can be null if there's no filter

        /// <summary>
        /// These display names are the strings that ChangeSubspecialtyFilter expects back.
        /// </summary>
        public string[] SubspecialtyNames => _subspecialtyFilters.Select(n => n.Value.Name).ToArray();

        /// <summary>
        /// Keys are the enum values that ChangeImportanceFilter takes; values are the display
        /// labels used in the selected and applied maps.
        /// </summary>
        public Dictionary<EvidenceTypeEnum, string> ImportanceNames =>
            _importanceFilters.ToDictionary(k => k.Key, v => v.Value.Name);

        /// <summary>
        /// Gives the keys 0 through 100 that ChangeMasteryFilter accepts.
        /// </summary>
        public int[] MasteryValues => _masteryFilters.Select(n => n.Key).ToArray();

        public string[] TierNames => _tierFilters.Select(n => n.Value.Name).ToArray();
        
        /// <summary>
        /// Complexity is exposed as Level objects, and ChangeComplexityFilter matches only on a
        /// Level's Id.
        /// </summary>
        public Level[] ComplexityLevels => _complexityFilters.Select(n => n.Value.ComplexityLevel).ToArray();

        /// <summary>
        /// The count of rating entries, 5 as built. This equals the highest rating because the keys
        /// run from 1 without gaps.
        /// </summary>
        public int MaxRating => _ratingFilters.Count;

        /// <summary>
        /// True when any option is applied or any is selected. ApplySelectedFilters leaves Selected
        /// set, so this stays true after applying until the filters are cleared; after ClearFilters
        /// it is false.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                var appliedFilters = GetAppliedFilters();
                var selectedFilters = GetSelectedFilters();
                return appliedFilters.Any() || selectedFilters.Any();
            }
        }

        /// <summary>
        /// Shared flags for every option: Selected marks a choice made through the Change methods,
        /// and Applied marks what the last ApplySelectedFilters committed. No Equals override
        /// exists here, so the Union in ResetApplyFilters compares options by reference.
        /// </summary>
        private abstract class FilterState
        {
            public bool Selected { get; set; }
            public bool Applied { get; set; }
        }

        public CustomFilter()
        {
            // Every option starts with both flags false. The tables are filled only here, so the
            // set of labels is fixed for the object's life.
            _tierFilters = new Dictionary<Enums.TierFilters, TierFilter>
            {
                { Enums.TierFilters.Free, new TierFilter { Name = "Free", Selected = false } },
                { Enums.TierFilters.Peak, new TierFilter { Name = "Peak", Selected = false } },
                { Enums.TierFilters.Web, new TierFilter { Name = "Web", Selected = false } },
            };

            // Name is both the label and the lookup key. ChangeSubspecialtyFilter,
            // ApplySelectedFilters and Get find entries by comparing Name, so names must stay
            // unique within this table.
            _subspecialtyFilters = new Dictionary<Enums.SubspecialtyFilters, SubspecialtyFilter>
            {
                { Enums.SubspecialtyFilters.Trauma, new SubspecialtyFilter { Name = "Trauma", Selected = false } },
                { Enums.SubspecialtyFilters.Spine, new SubspecialtyFilter { Name = "Spine", Selected = false } },
                { Enums.SubspecialtyFilters.ShoulderAndElbow, new SubspecialtyFilter { Name = "Shoulder & Elbow", Selected = false } },
                { Enums.SubspecialtyFilters.KneeAndSports, new SubspecialtyFilter { Name = "Knee & Sports", Selected = false } },
                { Enums.SubspecialtyFilters.Pediatrics, new SubspecialtyFilter { Name = "Pediatrics", Selected = false } },
                { Enums.SubspecialtyFilters.Recon, new SubspecialtyFilter { Name = "Recon", Selected = false } },
                { Enums.SubspecialtyFilters.Hand, new SubspecialtyFilter { Name = "Hand", Selected = false } },
                { Enums.SubspecialtyFilters.FootAndAnkle, new SubspecialtyFilter { Name = "Foot & Ankle", Selected = false } },
                { Enums.SubspecialtyFilters.Pathology, new SubspecialtyFilter { Name = "Pathology", Selected = false } },
                { Enums.SubspecialtyFilters.BasicScience, new SubspecialtyFilter { Name = "Basic Science", Selected = false } },
                { Enums.SubspecialtyFilters.Anatomy, new SubspecialtyFilter { Name = "Anatomy", Selected = false } },
            };

            _importanceFilters = new Dictionary<EvidenceTypeEnum, ImportanceFilter>
            {
                { EvidenceTypeEnum.Critical, new ImportanceFilter { Name = "Critical", Selected = false } },
                { EvidenceTypeEnum.Essential, new ImportanceFilter { Name = "Essential", Selected = false } },
                { EvidenceTypeEnum.Core, new ImportanceFilter { Name = "Core", Selected = false } },
                { EvidenceTypeEnum.Tested, new ImportanceFilter { Name = "Tested", Selected = false } },
                { EvidenceTypeEnum.Community, new ImportanceFilter { Name = "Community", Selected = false } },
            };

            // Complexity labels come from Level.Name, such as Level 3, while
            // ChangeComplexityFilter matches by Level.Id.
            _complexityFilters = new Dictionary<Enums.ComplexityFilters, ComplexityFilter>
            {
                { Enums.ComplexityFilters.Level1, new ComplexityFilter { ComplexityLevel = new Level { Id = 1, Name = "Level 1", ShortName = "L 1" }, Selected = false } },
                { Enums.ComplexityFilters.Level2, new ComplexityFilter { ComplexityLevel = new Level { Id = 2, Name = "Level 2", ShortName = "L 2" }, Selected = false } },
                { Enums.ComplexityFilters.Level3, new ComplexityFilter { ComplexityLevel = new Level { Id = 3, Name = "Level 3", ShortName = "L 3" }, Selected = false } },
                { Enums.ComplexityFilters.Level4, new ComplexityFilter { ComplexityLevel = new Level { Id = 4, Name = "Level 4", ShortName = "L 4" }, Selected = false } },
                { Enums.ComplexityFilters.Level5, new ComplexityFilter { ComplexityLevel = new Level { Id = 5, Name = "Level 5", ShortName = "L 5" }, Selected = false } },
            };

            _ratingFilters = new Dictionary<int, RatingFilter>
            {
                { 1, new RatingFilter { Rating = 1, Applied = false, Selected = false } },
                { 2, new RatingFilter { Rating = 2, Applied = false, Selected = false } },
                { 3, new RatingFilter { Rating = 3, Applied = false, Selected = false } },
                { 4, new RatingFilter { Rating = 4, Applied = false, Selected = false } },
                { 5, new RatingFilter { Rating = 5, Applied = false, Selected = false } },
            };

            // The entry at key 0 is a real option, the 0% mastery level, and not a placeholder.
            _masteryFilters = new Dictionary<int, MasteryFilter>
            {
                { 0, new MasteryFilter { Mastery = 0, Applied = false, Selected = false } },
                { 20, new MasteryFilter { Mastery = 20, Applied = false, Selected = false } },
                { 40, new MasteryFilter { Mastery = 40, Applied = false, Selected = false } },
                { 60, new MasteryFilter { Mastery = 60, Applied = false, Selected = false } },
                { 80, new MasteryFilter { Mastery = 80, Applied = false, Selected = false } },
                { 100, new MasteryFilter { Mastery = 100, Applied = false, Selected = false } },
            };


            // DateFrom and DateTo start at default(DateTime). They appear in the label maps only
            // once a flag is set.
            _dateTimeFromFilter = new DateFromFilter { Applied = false, Selected = false };
            _dateTimeToFilter = new DateToFilter { Applied = false, Selected= false };
            _taggedFilter = new TaggedFilter { Tagged = false, Applied = false, Selected = false };
        }

        public void ChangeSubspecialtyFilter(string subspecialtyName)
        {
            // FirstOrDefault on a dictionary returns a default KeyValuePair when no Name matches,
            // so an unknown name yields the enum's default key. The indexer then toggles the entry
            // stored under that key, or throws KeyNotFoundException if there is none.
            var subspecialtyFilter =
                _subspecialtyFilters.FirstOrDefault(i => i.Value.Name == subspecialtyName)
                    .Key;
            _subspecialtyFilters[subspecialtyFilter].Selected = !_subspecialtyFilters[subspecialtyFilter].Selected;
        }

        public void ChangeImportanceFilter(EvidenceTypeEnum importance)
        {
            // The direct index means an importance outside the five built entries throws
            // KeyNotFoundException. Each call flips Selected, so two calls restore the previous
            // state.
            _importanceFilters[importance].Selected = !_importanceFilters[importance].Selected;
        }

        public void ChangeComplexityFilter(Level level)
        {
            // Each enum key is cast to int and compared with level.Id. A Level with Id 3 finds the
            // key whose numeric value is 3, whatever the Level's Name says.
            var complexityFilter = _complexityFilters.FirstOrDefault(f => (int)f.Key == level.Id).Key;
            _complexityFilters[complexityFilter].Selected = !_complexityFilters[complexityFilter].Selected;
        }

        public Dictionary<string, List<string>> Get()
        {
            // Groups the applied label-to-section pairs by section and names each group by its
            // parameter constant, then turns labels back into values. Enum-keyed sections look the
            // entry up by label and write its key's number in decimal. Ratings stay as they are,
            // dates lose the trailing space that marks an end date equal to the start, mastery
            // drops the percent sign, and Tagged gives True or False. Example: applied Trauma, 3
            // and 60% give s with Trauma's key number, qr with 3 and mastery with 60.
            return GetAppliedFilters()
                .GroupBy(r => r.Value)
                .ToDictionary(
                    k => k.Key switch
                    {
                        Enums.FilterSection.Subspecialty => SubpecialtyUrlParamName,
                        Enums.FilterSection.Importance => ImportanceUrlParamName,
                        Enums.FilterSection.Complexity => SortByComplexityParamName,
                        Enums.FilterSection.Tier => TierParamName,
                        Enums.FilterSection.Rating => QualityRatingUrlParamName,
                        Enums.FilterSection.DateRangeFrom => StartDateParamName,
                        Enums.FilterSection.DateRangeTo => EndDateParamName,
                        Enums.FilterSection.Mastery => SortByMasteryParamName,
                        Enums.FilterSection.Tagged => TaggedParamName,

                        _ => string.Empty
                    },
                    v => v
                        .Select(k => k.Value switch
                        {
                            Enums.FilterSection.Subspecialty => ((int)_subspecialtyFilters.FirstOrDefault(i => i.Value.Name == k.Key).Key).ToString("d"),
                            Enums.FilterSection.Importance => ((int)_importanceFilters.FirstOrDefault(i => i.Value.Name == k.Key).Key).ToString("d"),
                            Enums.FilterSection.Complexity => ((int)_complexityFilters.FirstOrDefault(i => i.Value.ComplexityLevel.Name == k.Key).Key).ToString("d"),
                            Enums.FilterSection.Tier => ((int)_tierFilters.FirstOrDefault(i => i.Value.Name == k.Key).Key).ToString("d"),
                            Enums.FilterSection.Rating => k.Key,
                            Enums.FilterSection.DateRangeFrom or Enums.FilterSection.DateRangeTo => k.Key.Trim(),
                            Enums.FilterSection.Mastery => k.Key.Substring(0, k.Key.Length - 1),
                            Enums.FilterSection.Tagged => (k.Key == "Tagged").ToString(),
                            _ => string.Empty
                        })
                        .ToList());
        }

        public void ChangeTierFilter(string tierFilterName)
        {
            // Uses the same name lookup as ChangeSubspecialtyFilter, against the names Free, Peak
            // and Web.
            var tierFilter = _tierFilters.FirstOrDefault(i => i.Value.Name == tierFilterName).Key;
            _tierFilters[tierFilter].Selected = !_tierFilters[tierFilter].Selected;
        }

        public void ChangeRatingFilter(int rating)
        {
            // Keys equal the rating, so this search finds the pair directly. A value outside 1 to
            // 5 leaves Key at 0, which is not a key, and the indexer throws KeyNotFoundException.
            var filterPair = _ratingFilters.FirstOrDefault(f => f.Key == rating);

            var ratingFilter = filterPair.Key;
            _ratingFilters[ratingFilter].Selected = !_ratingFilters[ratingFilter].Selected;
        }

        public void ChangeMasteryFilter(int mastery)
        {
            // Only the six values 0, 20, 40, 60, 80 and 100 name entries, and the pair's Key then
            // indexes the table.
            var masteryFilterPair = _masteryFilters.FirstOrDefault(f => f.Key == mastery);

            var masteryFilter = masteryFilterPair.Key;
            _masteryFilters[masteryFilter].Selected = !_masteryFilters[masteryFilter].Selected;
        }

        /// <summary>
        /// Each date that is not null replaces the stored value and sets that end's Selected
        /// flag. A null argument leaves that end of the range unchanged.
        /// </summary>
        public void ChangeDataRangeFilter(DateTime? dateTimeFromFilter, DateTime? dateTimeToFilter)
        {
            // The selected and applied labels read the same DateFrom. If this end is already
            // applied, GetAppliedFilters and Get therefore report the new date at once, before
            // ApplySelectedFilters runs.
            if (dateTimeFromFilter != null)
            {
                _dateTimeFromFilter.DateFrom = (DateTime)dateTimeFromFilter;
                _dateTimeFromFilter.Selected = true;
            }

            if (dateTimeToFilter != null)
            {
                _dateTimeToFilter.DateTo = (DateTime)dateTimeToFilter;
                _dateTimeToFilter.Selected = true;
            }
        }

        /// <summary>
        /// Replacing the object also resets DateFrom to default(DateTime).
        /// </summary>
        public void ClearDateFromFilter()
        {
            // A fresh unselected filter makes the selected and applied lists skip the start date.
            _dateTimeFromFilter = new DateFromFilter { Applied = false, Selected = false };
        }

        /// <summary>
        /// Replacing the object resets DateTo to default(DateTime) along with both flags.
        /// </summary>
        public void ClearDateToFilter()
        {
            _dateTimeToFilter = new DateToFilter { Applied = false, Selected = false };
        }
        
        /// <summary>
        /// A value selects the filter and sets Tagged to it, false meaning untagged items. Null
        /// replaces the tagged filter with an unselected, unapplied one, so later reads skip it.
        /// </summary>
        public void ChangeTaggedFilter(bool? tagged)
        {
            if (tagged.HasValue)
            {
                // The selected and applied labels share this Tagged value. If the filter is
                // already applied, the applied label and Get change at once.
                _taggedFilter.Tagged = tagged.Value;
                _taggedFilter.Selected = true;
            }
            else
            {
                _taggedFilter = new TaggedFilter { Tagged = false, Applied = false, Selected = false };
            }
        }

        /// <summary>
        /// Resets Selected and Applied everywhere, after which HasPendingChanges is false and Get
        /// returns an empty dictionary. The date and tagged objects keep their stored values,
        /// because their Clear methods touch only flags.
        /// </summary>
        public void ClearFilters()
        {
            ClearSubspecialtyFilter();
            ClearImportanceFilter();
            ClearComplexityFilter();
            ClearTierFilter();
            ClearRatingFilter();
            ClearDateRangeFilter();
            ClearMasteryFilter();
            ClearTaggedFilter();
        }

        /// <summary>
        /// Builds a map from display label to section for every selected option, walking the
        /// sections in FilterSection value order. Labels are the Name for subspecialty, importance
        /// and tier; Level.Name for complexity; the number for rating; ToShortDateString in the
        /// current culture for dates; n% for mastery; and Tagged or Not tagged. As built, the
        /// labels never overlap across sections. The ToDictionary calls rely on this, since
        /// ToDictionary throws ArgumentException on a repeated key.
        /// </summary>
        public Dictionary<string, Enums.FilterSection> GetSelectedFilters()
        {
            var filter = new Dictionary<string, Enums.FilterSection>();

            foreach (Enums.FilterSection filterSection in Enum.GetValues(typeof(Enums.FilterSection)))
            {
                switch (filterSection)
                {
                    case Enums.FilterSection.Subspecialty:
                        // Union keeps the pairs already gathered and appends this section's pairs.
                        // Union returns a sequence, so the result is rebuilt into a Dictionary.
                        filter = filter.Union(_subspecialtyFilters.Where(f => f.Value.Selected)
                                .ToDictionary(kvp => kvp.Value.Name, kvp => Enums.FilterSection.Subspecialty))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Importance:
                        filter = filter.Union(_importanceFilters.Where(f => f.Value.Selected)
                                .ToDictionary(kvp => kvp.Value.Name, kvp => Enums.FilterSection.Importance))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Complexity:
                        filter = filter.Union(_complexityFilters.Where(f => f.Value.Selected)
                                .ToDictionary(kvp => kvp.Value.ComplexityLevel.Name, kvp => Enums.FilterSection.Complexity))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Tier:
                        filter = filter.Union(_tierFilters.Where(f => f.Value.Selected)
                                .ToDictionary(kvp => kvp.Value.Name, kvp => Enums.FilterSection.Tier))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Rating:
                        filter = filter.Union(_ratingFilters.Where(f => f.Value.Selected)
                                .ToDictionary(kvp => kvp.Key.ToString(), kvp => Enums.FilterSection.Rating))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.DateRangeFrom:
                        if (_dateTimeFromFilter != null && _dateTimeFromFilter.Selected)
                        {
                            filter.Add(_dateTimeFromFilter.DateFrom.ToShortDateString(), Enums.FilterSection.DateRangeFrom);
                        }

                        break;
                    case Enums.FilterSection.DateRangeTo:
                        if (_dateTimeToFilter != null && _dateTimeToFilter.Selected)
                        {
                            var dateToLabel = _dateTimeToFilter.DateTo.ToShortDateString();
                            // When both ends fall on the same day, their labels would collide and
                            // Add would throw. The end label therefore gets a trailing space, so
                            // the two keys differ only by that space, and Get trims it off again.
                            filter.Add(filter.ContainsKey(dateToLabel) ? dateToLabel + " " : dateToLabel, Enums.FilterSection.DateRangeTo);
                        }

                        break;
                    case Enums.FilterSection.Mastery:
                        filter = filter.Union(_masteryFilters.Where(f => f.Value.Selected)
                                .ToDictionary(kvp => $"{kvp.Key}%", kvp => Enums.FilterSection.Mastery))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Tagged:
                        if (_taggedFilter != null && _taggedFilter.Selected)
                        {
                            // False shows as Not tagged, so choosing untagged items still produces
                            // a label.
                            filter.Add(_taggedFilter.Tagged ? "Tagged" : "Not tagged", Enums.FilterSection.Tagged);
                        }
                        break;

                    default:
                        break;
                }
            }

            return filter;
        }

        /// <summary>
        /// Reads Applied where GetSelectedFilters reads Selected, and feeds HasPendingChanges and
        /// Get. The label rules must match GetSelectedFilters exactly, because Get and
        /// ApplySelectedFilters parse these labels back.
        /// </summary>
        public Dictionary<string, Enums.FilterSection> GetAppliedFilters()
        {
            var filter = new Dictionary<string, Enums.FilterSection>();

            foreach (Enums.FilterSection filterSection in Enum.GetValues(typeof(Enums.FilterSection)))
            {
                switch (filterSection)
                {
                    case Enums.FilterSection.Subspecialty:
                        filter = filter.Union(_subspecialtyFilters.Where(f => f.Value.Applied)
                                .ToDictionary(kvp => kvp.Value.Name, kvp => Enums.FilterSection.Subspecialty))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Importance:
                        filter = filter.Union(_importanceFilters.Where(f => f.Value.Applied)
                                .ToDictionary(kvp => kvp.Value.Name, kvp => Enums.FilterSection.Importance))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Complexity:
                        filter = filter.Union(_complexityFilters.Where(f => f.Value.Applied)
                                .ToDictionary(kvp => kvp.Value.ComplexityLevel.Name, kvp => Enums.FilterSection.Complexity))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Tier:
                        filter = filter.Union(_tierFilters.Where(f => f.Value.Applied)
                                .ToDictionary(kvp => kvp.Value.Name, kvp => Enums.FilterSection.Tier))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Rating:
                        filter = filter.Union(_ratingFilters.Where(f => f.Value.Applied)
                                .ToDictionary(kvp => kvp.Key.ToString(), kvp => Enums.FilterSection.Rating))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.DateRangeFrom:
                        if (_dateTimeFromFilter != null && _dateTimeFromFilter.Applied)
                        {
                            filter.Add(_dateTimeFromFilter.DateFrom.ToShortDateString(), Enums.FilterSection.DateRangeFrom);
                        }

                        break;
                    case Enums.FilterSection.DateRangeTo:
                        if (_dateTimeToFilter != null && _dateTimeToFilter.Applied)
                        {
                            var dateToLabel = _dateTimeToFilter.DateTo.ToShortDateString();
                            // This follows the same trailing-space rule as the selected map, so
                            // Trim in Get restores the date text.
                            filter.Add(filter.ContainsKey(dateToLabel) ? dateToLabel + " " : dateToLabel, Enums.FilterSection.DateRangeTo);
                        }

                        break;
                    case Enums.FilterSection.Mastery:
                        filter = filter.Union(_masteryFilters.Where(f => f.Value.Applied)
                                .ToDictionary(kvp => $"{kvp.Key}%", kvp => Enums.FilterSection.Mastery))
                            .ToDictionary(k => k.Key, v => v.Value);
                        break;
                    case Enums.FilterSection.Tagged:
                        if (_taggedFilter != null && _taggedFilter.Applied)
                        {
                            filter.Add(_taggedFilter.Tagged ? "Tagged" : "Not tagged", Enums.FilterSection.Tagged);
                        }
                        break;

                    default:
                        break;
                }
            }

            return filter;
        }

        /// <summary>
        /// Clears both flags on every subspecialty and leaves the names and keys untouched.
        /// </summary>
        public void ClearSubspecialtyFilter()
        {
            foreach (var subspecialtyFilter in _subspecialtyFilters)
            {
                subspecialtyFilter.Value.Selected = false;
                subspecialtyFilter.Value.Applied = false;
            }
        }

        public void ClearImportanceFilter()
        {
            foreach (var importanceFilter in _importanceFilters)
            {
                importanceFilter.Value.Selected = false;
                importanceFilter.Value.Applied = false;
            }
        }
        
        public void ClearComplexityFilter()
        {
            foreach (var complexityFilter in _complexityFilters)
            {
                complexityFilter.Value.Selected = false;
                complexityFilter.Value.Applied = false;
            }
        }

        public void ClearTierFilter()
        {
            foreach (var tierFilter in _tierFilters)
            {
                tierFilter.Value.Selected = false;
                tierFilter.Value.Applied = false;
            }
        }

        public void ClearRatingFilter()
        {
            foreach (var ratingFilter in _ratingFilters)
            {
                ratingFilter.Value.Selected = false;
                ratingFilter.Value.Applied = false;
            }
        }

        /// <summary>
        /// Only the flags are reset. The stored dates remain, unlike with ClearDateFromFilter and
        /// ClearDateToFilter.
        /// </summary>
        public void ClearDateRangeFilter()
        {
            _dateTimeFromFilter.Selected = false;
            _dateTimeFromFilter.Applied = false;
            _dateTimeToFilter.Selected = false;
            _dateTimeToFilter.Applied = false;
        }

        public void ClearMasteryFilter()
        {
            foreach (var masteryFilter in _masteryFilters)
            {
                masteryFilter.Value.Selected = false;
                masteryFilter.Value.Applied = false;
            }
        }

        /// <summary>
        /// The Tagged value stays as it was; ChangeTaggedFilter(null) is the path that also resets
        /// it to false.
        /// </summary>
        public void ClearTaggedFilter()
        {
            _taggedFilter.Selected = false;
            _taggedFilter.Applied = false;
        }

        /// <summary>
        /// Commits the current selection. Afterwards Applied is true for exactly the options whose
        /// Selected is true, and Selected stays on. Example: if Trauma and rating 3 are selected
        /// and Spine was applied before, Spine loses Applied while Trauma and 3 gain it.
        /// </summary>
        public void ApplySelectedFilters()
        {
            // The selection is read before the reset. ResetApplyFilters changes only Applied, so
            // the snapshot still matches the live Selected flags.
            var selectedFilters = GetSelectedFilters();
            ResetApplyFilters();

            foreach (var filter in selectedFilters)
            {
                switch (filter.Value)
                {
                    case Enums.FilterSection.Subspecialty:
                        // Labels from GetSelectedFilters come from existing entries, so this
                        // lookup finds a real pair rather than a default one.
                        _subspecialtyFilters.FirstOrDefault(i => i.Value.Name == filter.Key).Value.Applied = true;
                        break;
                    case Enums.FilterSection.Importance:
                        _importanceFilters.FirstOrDefault(i => i.Value.Name == filter.Key).Value.Applied = true;
                        break;
                    case Enums.FilterSection.Complexity:
                        _complexityFilters.FirstOrDefault(i => i.Value.ComplexityLevel.Name == filter.Key).Value.Applied = true;
                        break;
                    case Enums.FilterSection.Tier:
                        _tierFilters.FirstOrDefault(i => i.Value.Name == filter.Key).Value.Applied = true;
                        break;
                    case Enums.FilterSection.Rating:
                        // The rating label is the number itself, so Convert.ToInt32 turns 3 back
                        // into 3.
                        _ratingFilters.FirstOrDefault(i => i.Value.Rating == Convert.ToInt32(filter.Key)).Value
                            .Applied = true;
                        break;
                    case Enums.FilterSection.DateRangeFrom:
                        // The date and tagged sections each hold one object, so the label is not
                        // parsed; the stored date or Tagged value is what gets applied.
                        _dateTimeFromFilter.Applied = true;
                        break;
                    case Enums.FilterSection.DateRangeTo:
                        _dateTimeToFilter.Applied = true;
                        break;
                    case Enums.FilterSection.Mastery:
                        // filter.Key[..^1] drops the final percent sign, so 80% gives 80 and the
                        // 80 entry is applied.
                        _masteryFilters
                            .FirstOrDefault(i => i.Value.Mastery == Convert.ToInt32(filter.Key[..^1])).Value
                            .Applied = true;
                        break;
                    case Enums.FilterSection.Tagged:
                        _taggedFilter.Applied = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Gathers every option object as FilterState and clears Applied. Union over FilterState
        /// compares by reference, so each option object appears once in the list.
        /// </summary>
        private void ResetApplyFilters()
        {
            var allFilters = _subspecialtyFilters.Values.ToList<FilterState>()
                .Union(_subspecialtyFilters.Values.ToList())
                .Union(_importanceFilters.Values.ToList())
                .Union(_complexityFilters.Values.ToList())
                .Union(_masteryFilters.Values.ToList())
                .Union(_ratingFilters.Values.ToList())
                .Union(_tierFilters.Values.ToList()).ToList();

            // The date and tagged objects are added separately because no table holds them.
            allFilters.AddRange(new List<FilterState> { _taggedFilter, _dateTimeFromFilter, _dateTimeToFilter });

            foreach (var filter in allFilters)
            {
                filter.Applied = false;
            }
        }

        /// <summary>
        /// Name is both the label and the lookup key for this option.
        /// </summary>
        private class SubspecialtyFilter : FilterState
        {
            public string Name { get; set; }
        }

        private class ImportanceFilter : FilterState
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// The label uses ComplexityLevel.Name, while ChangeComplexityFilter matches on
        /// ComplexityLevel.Id.
        /// </summary>
        private class ComplexityFilter : FilterState
        {
            public Level ComplexityLevel { get; set; }
        }

        private class TierFilter : FilterState
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Rating repeats the table key, and ApplySelectedFilters matches on this property rather
        /// than on the key.
        /// </summary>
        private class RatingFilter : FilterState
        {
            public int Rating { get; set; }
        }

        /// <summary>
        /// Mastery repeats the table key, and ApplySelectedFilters matches on this property after
        /// stripping the percent sign from the label.
        /// </summary>
        private class MasteryFilter : FilterState
        {
            public int Mastery { get; set; }
        }
        
        /// <summary>
        /// True selects tagged items and false untagged ones. The value matters only while Selected
        /// or Applied is set.
        /// </summary>
        private class TaggedFilter : FilterState
        {
            public bool Tagged { get; set; }
        }

        /// <summary>
        /// DateFrom survives ClearDateRangeFilter; only a new instance resets it.
        /// </summary>
        private class DateFromFilter : FilterState
        {
            public DateTime DateFrom { get; set; }
        }

        private class DateToFilter : FilterState
        {
            public DateTime DateTo { get; set; }
        }
    }
}
