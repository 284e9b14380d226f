/*
 * Stores downloaded topic content, the current content pack description and a few named flags in a
 * SQLite file at the given path. The constructor starts a background task that creates the tables
 * and seeds the flags. Every public call first awaits that task and then runs on the thread pool
 * under a shared async lock with its own short-lived connection, so database work is serialized.
 * Topics are kept as JSON text keyed by id and rebuilt into entities when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.CrossCutting;
using Newtonsoft.Json;
using SQLite;

namespace Nornetix.Core.BusinessLogic.Topics
{
    public class OfflineTopicsRepository : IOfflineContentRepository
    {
        private readonly string path;
        /// <summary>
        /// Completes once the tables exist and all three flags are seeded; Invoke awaits it before
        /// doing any work.
        /// </summary>
        private readonly Task init;
        private readonly AsyncLock locker;

        public OfflineTopicsRepository(string path)
        {
            this.path = path;

            // Assigned before init is started, since flag seeding takes the lock while init runs.
            locker = new AsyncLock();

            // Tables are created first and flags seeded afterwards; Unwrap makes awaiting init
            // wait for flag seeding as well, and errors from either step surface through init.
            init = Task.Factory.StartNew(Init)
                .ContinueWith(async t => { await t; await InitFlags(); }).Unwrap();
        }

        private void Init()
        {
            // Uses storeDateTimeAsTicks like every other connection here, so UpdateTime values are
            // written and read in the same format.
            using (var db = new SQLiteConnection(path, storeDateTimeAsTicks: true))
            {
                db.CreateTable<PackInfo>();
                db.CreateTable<OfflineTopic>();
                db.CreateTable<RepositoryFlag>();
            }
        }

        private async Task InitFlags()
        {
            // Each flag is added as inactive only if it is missing, so an existing database keeps
            // its stored states across restarts.
            await AddFlag(TopicsShouldBeLoadedFlag);
            await AddFlag(TopicsShouldBeUpdatedFlag);
            await AddFlag(AllTopicsHasBeenLoadedFlag);
        }

        public Task<int> GetItemsCount()
        {
            return Invoke(c => c.Table<OfflineTopic>().Count());
        }

        public Task<DateTime> GetLastUpdateTime()
        {
            return Invoke(c => c.Table<OfflineTopic>().OrderBy(r => r.UpdateTime).Last().UpdateTime);
        }

        public Task PutItems(List<IOfflineContentRepository.OfflineEntity> items)
        {
            return Invoke(c =>
            {
                // Select is lazy, so each entity is serialized to JSON and stamped with the
                // current UTC time while the transaction below enumerates it.
                var records = items.Select(x => new OfflineTopic
                {
                    Id = x.Id,
                    Data = JsonConvert.SerializeObject(x),
                    UpdateTime = DateTime.UtcNow
                });

                // InsertOrReplace inside one transaction replaces rows with matching ids and
                // writes the batch as a whole.
                c.RunInTransaction(() =>
                {
                    foreach (var record in records)
                    {
                        c.InsertOrReplace(record);
                    }
                });
            });
        }

        public Task<List<IOfflineContentRepository.OfflineEntity>> GetItems()
        {
            return Invoke(c => c.Table<OfflineTopic>().Select(t =>
                    JsonConvert.DeserializeObject<IOfflineContentRepository.OfflineEntity>(t.Data))
                .ToList());
        }

        public Task<IOfflineContentRepository.PackInfoEntity> GetCurrentPackInfo()
        {
            return Invoke(c =>
            {
                // Only one pack row is expected, since SetCurrentPackInfo always writes Id 0; null
                // means no pack has been recorded.
                var record = c.Table<PackInfo>().FirstOrDefault();
                return record != null
                    ? new IOfflineContentRepository.PackInfoEntity
                    {
                        FileName = record.Name,
                        FileSize = record.Size
                    }
                    : null;
            });
        }

        public Task SetCurrentPackInfo(IOfflineContentRepository.PackInfoEntity info)
        {
            return Invoke(c =>
            {
                c.RunInTransaction(() =>
                {
                    // The fixed Id 0 makes each call overwrite the previous pack description
                    // instead of adding a row.
                    c.InsertOrReplace(new PackInfo
                        {Name = info.FileName, Size = info.FileSize, Id = 0});
                });
            });
        }

        public Task<IOfflineContentRepository.OfflineEntity> FindItem(string id)
        {
            return Invoke(c =>
            {
                var record = c.Table<OfflineTopic>().FirstOrDefault(t => t.Id == id);

                return record != null
                    ? JsonConvert.DeserializeObject<IOfflineContentRepository.OfflineEntity>(record.Data)
                    : null;
            });
        }

        public Task RemoveAllTopics()
        {
            return Invoke(c => { c.DeleteAll<OfflineTopic>(); });
        }

        public Task RemovePackInfo()
        {
            return Invoke(c => { c.DeleteAll<PackInfo>(); });
        }

        public static string TopicsShouldBeLoadedFlag { get; } = "TopicsShouldBeLoaded";
        public static string TopicsShouldBeUpdatedFlag { get; } = "TopicsShouldBeUpdated";
        /// <summary>
        /// nameof yields the stored text "AllTopicsHasBeenLoadedFlag", which keeps the Flag suffix,
        /// unlike the other two names.
        /// </summary>
        public static string AllTopicsHasBeenLoadedFlag { get; } = nameof(AllTopicsHasBeenLoadedFlag);

        private Task AddFlag(string name, bool isActive = false)
        {
            // Calls InvokeImpl rather than Invoke because it runs as part of init; going through
            // Invoke would await init from inside init and never finish.
            return InvokeImpl(c =>
            {
                var record = c.Table<RepositoryFlag>().FirstOrDefault(r => r.Name == name);
                if (record == null)
                {
                    record = new RepositoryFlag {Name = name, IsActive = isActive};
                    c.RunInTransaction(() => { c.InsertOrReplace(record); });
                }
            });
        }

        /// <summary>
        /// Expects a row for the name to already exist, such as one of the three flags seeded at
        /// startup.
        /// </summary>
        public Task SetFlag(string name, bool isActive)
        {
            return Invoke(c =>
            {
                c.RunInTransaction(() =>
                {
                    var record = c.Table<RepositoryFlag>().FirstOrDefault(r => r.Name.Equals(name));
                    record.IsActive = isActive;
                    c.Update(record);
                });
            });
        }

        /// <summary>
        /// Reads the stored state of a flag that must already exist, as with SetFlag.
        /// </summary>
        public Task<bool> IsFlagActive(string name)
        {
            return Invoke(c =>
            {
                var record = c.Table<RepositoryFlag>().FirstOrDefault(r => r.Name.Equals(name));
                return record.IsActive;
            });
        }


        private async Task Invoke(Action<SQLiteConnection> action)
        {
            // Waiting on init ensures the tables and flags exist before any query runs.
            await init.ConfigureAwait(false);
            await InvokeImpl(action).ConfigureAwait(false);
        }


        private async Task<T> Invoke<T>(Func<SQLiteConnection, T> action)
        {
            await init.ConfigureAwait(false);
            return await InvokeImpl<T>(action).ConfigureAwait(false);
        }

        private Task InvokeImpl(Action<SQLiteConnection> action)
        {
            // StartNew with an async lambda yields a nested task; Unwrap returns the inner one, so
            // callers wait for the action itself and not just its start.
            return Task.Factory.StartNew(async () =>
            {
                // The lock is held until the connection is disposed, so no two operations touch
                // the file at once.
                using (await locker.LockAsync().ConfigureAwait(false))
                {
                    using (var db = new SQLiteConnection(path, storeDateTimeAsTicks: true))
                    {
                        action(db);
                    }
                }
            }).Unwrap();
        }
        
        private Task<T> InvokeImpl<T>(Func<SQLiteConnection, T> action)
        {
            return Task.Factory.StartNew(async () =>
            {
                using (await locker.LockAsync().ConfigureAwait(false))
                {
                    using (var db = new SQLiteConnection(path, storeDateTimeAsTicks: true))
                    {
                        return action(db);
                    }
                }
            }).Unwrap();
        }
        
        
        class RepositoryFlag
        {
            [PrimaryKey]
            public string Name { get; set; }
            
            public bool IsActive { get; set; }
        }

        /// <summary>
        /// Description of the current content pack; FileName and FileSize map to Name and Size.
        /// </summary>
        class PackInfo
        {
            [PrimaryKey]
            public int Id { get; set; }

            public string Name { get; set; }
            public string Size { get; set; }
        }

        /// <summary>
        /// One stored topic: the whole entity as JSON in Data, keyed by the entity id, with the
        /// time it was last written.
        /// </summary>
        class OfflineTopic
        {
            [PrimaryKey]
            public string Id { get; set; }

            public string Data { get; set; }

            public DateTime UpdateTime { get; set; }
        }
    }
}
