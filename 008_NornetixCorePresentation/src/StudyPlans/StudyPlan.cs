/*
 * Wraps a loaded user study plan. It answers day, day-group, specialty and colour lookups by
 * zero-based day index, and publishes per-day progress. `RefreshProgress` fetches completion from
 * the API, stores each value in a per-day cache and pushes it through a subject. `GetProgress`
 * combines that subject with the cached value, so a subscriber receives the current value and
 * every later change. Progress data numbers days from one, so it is shifted to the zero-based
 * index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.UITheme;

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class StudyPlan
    {
        private readonly UserStudyPlan data;
        private readonly IApiService api;
        private readonly string tenant;
        private readonly string id;
        private readonly bool customized;
        private readonly Subject<DayProgressShort> updates;
        /// <summary>
        /// One slot per plan day, indexed by zero-based day index. A slot stays null until a
        /// refresh supplies a value.
        /// </summary>
        private readonly int?[] cache;

        public StudyPlan(UserStudyPlan data, IApiService api, string tenant, string id, bool customized)
        {
            this.data = data;
            this.api = api;
            this.tenant = tenant;
            this.id = id;
            this.customized = customized;
            updates = new Subject<DayProgressShort>();
            cache = new int?[data.Plan.Days.Count];
        }

        public DateTime StartDate => data.StartDate;

        public int Duration => data.Plan.Days.Count;

        public string GetSpecialtyId(int dayIndex)
        {
            return data.Plan.Days[dayIndex].PrimarySpecialtyId;
        }

        /// <summary>
        /// Returns the default value when no specialty has the id.
        /// </summary>
        public ObjectLink GetSpecialty(string id) => data.Plan.Specialties.FirstOrDefault(x => x.Id == id);

        public DayBrief GetDay(int dayIndex) => data.Plan.Days[dayIndex];

        public DayGroup GetDayGroup(string groupId) => data.Plan.DayGroups.FirstOrDefault(x => x.Id == groupId);

        /// <summary>
        /// A day group's colour takes precedence; the theme's specialty colour for the day's
        /// primary specialty is used only when the group is missing or has no colour code.
        /// </summary>
        public string GetDayColorCode(int dayIndex)
        {
            var day = GetDay(dayIndex);
            var group = GetDayGroup(day.DayGroupId);

            return group?.ColorCode ?? ColorSchema.Current.GetSpecialtyColor(day.PrimarySpecialtyId);
        }

        /// <summary>
        /// Each group is looked up once, even when several days share it. Ids with no matching
        /// group are dropped.
        /// </summary>
        public IEnumerable<DayGroup> GetDaysGroups(IEnumerable<int> dayIndexes) =>
            dayIndexes
                .Select(i => GetDay(i).DayGroupId)
                .Distinct()
                .Select(id => GetDayGroup(id))
                .Where(g => g != null);

        /// <summary>
        /// Day index 2 becomes number 3 and matches only updates whose `Day` is 3.
        /// </summary>
        public IObservable<int?> GetProgress(int dayIndex)
        {
            var number = dayIndex + 1;
            var cached = Observable.Create<int?>(
                o =>
                {
                    o.OnNext(cache[dayIndex]);
                    o.OnCompleted();

                    return System.Reactive.Disposables.Disposable.Empty;
                });
            var updated = updates.Where(u => u.Day == number).Select(u => u.Progress);

            // The updates are listened to before the cache is read, so an update arriving in between
            // is not lost.
            return updated.Merge(cached)
                    .Replay(1)
                    .RefCount();
        }

        /// <summary>
        /// The request runs on subscription. A failed request is handled by an empty callback, so
        /// the cache and subscribers keep their previous values.
        /// </summary>
        public void RefreshProgress()
        {
            Observable.FromAsync(ct => api.StudyPlans.GetProgress(tenant, id, customized, ct))
              .Subscribe(
                      data =>
                      {
                          foreach (var (number, progress) in data.DailyCompletion)
                          {
                              // Completion entries are numbered from one: number 1 is stored at
                              // cache index 0.
                              var day = number - 1;

                              cache[day] = progress;
                              // The cache is written before the update is published, so a
                              // subscriber reading the cache in response sees the new value.
                              updates.OnNext(new DayProgressShort {Day = number, Progress = progress});
                          }
                      },
                      exception => { });
        }

        private class DayProgressShort
        {
            public int Day { get; set; }

            public int? Progress { get; set; }
        }
    }
}
