/*
 * Keeps a local SQLite store of items and specialties, each serialized to JSON text and keyed by
 * its id, plus two named revision strings in a shared table. The constructor starts a background
 * task that creates the three tables. Every public method goes through Invoke, which first awaits
 * that task and then hands the work to InvokeImpl. InvokeImpl runs the work on the thread pool
 * under an AsyncLock with a fresh connection, so operations on one instance run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Nornetix.Core.Data.PassPeak;
using Nornetix.CrossCutting;
using Newtonsoft.Json;
using SQLite;

namespace Nornetix.Core.BusinessLogic.PassPeak
{
    internal class SqliteRepository : IRepository
    {
        private readonly string _path;
        /// <summary>
        /// Holds the table-creation task started by the constructor. It is awaited before every
        /// operation, so if it faults, each later call rethrows that failure.
        /// </summary>
        private readonly Task _init;
        /// <summary>
        /// Serializes database access within this instance only; separate instances on the same
        /// path do not share it.
        /// </summary>
        private readonly AsyncLock _locker;

        public SqliteRepository(string path)
        {
            this._path = path;

            // Table creation runs in the background, so the constructor returns before the tables
            // exist.
            this._init = Task.Run(() =>
                {
                    using var connection =
                        new SQLiteConnection(this._path, true);

                    connection.CreateTable<PeakRevision>();
                    connection.CreateTable<PeakItem>();
                    connection.CreateTable<SpecialtyPeakItem>();
                }
            );

            this._locker = new AsyncLock();
        }


        /// <summary>
        /// Returns null when no revision has been stored yet under this name.
        /// </summary>
        public Task<string> GetItemsRevision()
        {
            return this.Invoke(
                c =>
                {
                    const string name = "items_revision";
                    return c.Table<PeakRevision>().FirstOrDefault(x => x.Name == name)?.Value;
                }
            );
        }


        public Task SetItemsRevision(string revision)
        {
            return this.Invoke(
                c =>
                {
                    const string name = "items_revision";

                    // InsertOrReplace overwrites the row whose primary key Name matches, so each
                    // revision name has at most one row.
                    c.InsertOrReplace(new PeakRevision { Name = name, Value = revision }
                    );
                }
            );
        }


        /// <summary>
        /// Returns null when the id is absent; otherwise deserializes the stored JSON back into an
        /// Item.
        /// </summary>
        public Task<Item> GetItem(string id)
        {
            return this.Invoke(
                c =>
                {
                    var record = c.Table<PeakItem>().FirstOrDefault(x => x.Id == id);
                    if (record == null)
                        return null;

                    return JsonConvert.DeserializeObject<Item>(record.Data);
                }
            );
        }


        public Task<IDictionary<string, Item>> GetItems(IEnumerable<string> identifiers)
        {
            // Distinct stops duplicate ids from making ToDictionary throw, and missing ids are
            // dropped. For example, ids a, b, a with only a stored yields one entry keyed a. Each
            // id runs its own query. Keys come from the deserialized ItemId, which matches the row
            // Id because PutItems stores the row under ItemId.
            return this.Invoke<IDictionary<string, Item>>(
                c =>
                    identifiers.Distinct()
                               .Select(id => c.Table<PeakItem>().FirstOrDefault(x => x.Id == id))
                               .Where(x => x != null)
                               .ToList()
                               .Select(x => JsonConvert.DeserializeObject<Item>(x.Data))
                               .ToDictionary(x => x.ItemId, x => x)
            );
        }


        public Task PutItems(IList<Item> items)
        {
            return this.Invoke(
                c =>
                {
                    // The projection is lazy, so serialization happens while the records are
                    // enumerated inside the transaction below.
                    var records = items.Select(
                        x => new PeakItem { Id = x.ItemId, Data = JsonConvert.SerializeObject(x) }
                    );

                    // A single transaction writes all items or none. If the list repeats an
                    // ItemId, the later item replaces the earlier one.
                    c.RunInTransaction(
                        () =>
                        {
                            foreach (var i in records)
                                c.InsertOrReplace(i);
                        }
                    );
                }
            );
        }


        /// <summary>
        /// Same lookup as GetItemsRevision, but under the specialties name in the shared revision
        /// table.
        /// </summary>
        public Task<string> GetSpecialtiesRevision()
        {
            return this.Invoke(
                c =>
                {
                    const string name = "specialties_revision";
                    return c.Table<PeakRevision>().FirstOrDefault(x => x.Name == name)?.Value;
                }
            );
        }


        public Task SetSpecialtiesRevision(string revision)
        {
            return this.Invoke(
                c =>
                {
                    const string name = "specialties_revision";

                    c.InsertOrReplace(new PeakRevision { Name = name, Value = revision }
                    );
                }
            );
        }


        /// <summary>
        /// Returns null when the id is absent; otherwise deserializes the stored JSON into a
        /// SpecialtyItem.
        /// </summary>
        public Task<SpecialtyItem> GetSpecialty(string id)
        {
            return this.Invoke(
                c =>
                {
                    var record = c.Table<SpecialtyPeakItem>().FirstOrDefault(x => x.Id == id);
                    if (record == null)
                        return null;

                    return JsonConvert.DeserializeObject<SpecialtyItem>(record.Data);
                }
            );
        }


        public Task PutSpecialties(IList<SpecialtyItem> items)
        {
            return this.Invoke(
                c =>
                {
                    // Rows are keyed by SpecialtyId and written in one transaction, with the same
                    // replace-on-duplicate behaviour as PutItems.
                    var records = items.Select(
                        x => new SpecialtyPeakItem { Id = x.SpecialtyId, Data = JsonConvert.SerializeObject(x) }
                    );

                    c.RunInTransaction(
                        () =>
                        {
                            foreach (var i in records)
                                c.InsertOrReplace(i);
                        }
                    );
                }
            );
        }

        /// <summary>
        /// Waits for table creation before queuing the work, so no operation can run against
        /// missing tables.
        /// </summary>
        private async Task Invoke(Action<SQLiteConnection> action)
        {
            await this._init.ConfigureAwait(false);
            await this.InvokeImpl(action).ConfigureAwait(false);
        }


        private async Task<T> Invoke<T>(Func<SQLiteConnection, T> action)
        {
            await this._init.ConfigureAwait(false);
            return await this.InvokeImpl(action).ConfigureAwait(false);
        }


        /// <summary>
        /// Takes the lock before opening the connection. The using declarations dispose the
        /// connection first and then release the lock, so no two connections from this instance are
        /// ever open at once.
        /// </summary>
        private Task InvokeImpl(Action<SQLiteConnection> action)
        {
            return Task.Run(
                async () =>
                {
                    using var locker = await this._locker.LockAsync().ConfigureAwait(false);

                    using var connection = new SQLiteConnection(
                        this._path,
                        true
                    );

                    action(connection);
                }
            );
        }


        /// <summary>
        /// Works like the non-generic InvokeImpl but returns the action's result through the task.
        /// </summary>
        private Task<T> InvokeImpl<T>(Func<SQLiteConnection, T> action)
        {
            return Task.Run(
                async () =>
                {
                    using var locker = await this._locker.LockAsync().ConfigureAwait(false);

                    using var connection = new SQLiteConnection(
                        this._path,
                        true
                    );

                    return action(connection);
                }
            );
        }

        /// <summary>
        /// One row per item, with Id as the primary key and Data holding the item as JSON.
        /// </summary>
        class PeakItem
        {
            [PrimaryKey]
            public string Id { get; set; }

            public string Data { get; set; }
        }

        /// <summary>
        /// Same layout as PeakItem but kept in its own table for specialties.
        /// </summary>
        class SpecialtyPeakItem
        {
            [PrimaryKey]
            public string Id { get; set; }

            public string Data { get; set; }
        }


        /// <summary>
        /// One row per revision name, holding the revision string in Value.
        /// </summary>
        class PeakRevision
        {
            [PrimaryKey]
            public string Name { get; set; }

            public string Value { get; set; }
        }
    }
}
