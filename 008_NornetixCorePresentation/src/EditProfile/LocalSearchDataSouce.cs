/*
 * Holds fixed lists of localizable items for pickers that search locally. The helper wraps plain
 * strings so each one displays as itself, with an empty-string undefined item, and
 * LocalizableSource keeps that undefined item apart from the array of defined Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.EditProfile
{
    public static class LocalizableSourceHelper
    {
        public static LocalizableSource<AdapterToLocalizable<string>> CreateStringSource(List<string> data)
        {
            return LocalizableSource<AdapterToLocalizable<string>>.CreateWith(new AdapterToLocalizable<string>(string.Empty, _ => string.Empty),
                (data.Select(s => new AdapterToLocalizable<string>(s, a => a))).ToList());
        }
    }

    public class LocalizableSource<T> : Cases.PostNewCase.Models.IDataSource<T>, IDisposable where T : Cases.PostNewCase.Models.ILocalizable
    {
        private readonly T undefined;
        private readonly CompositeDisposable subscriptions = new CompositeDisposable();

        /// <summary>
        /// Construction goes through CreateWith, which also fills Items.
        /// </summary>
        private LocalizableSource(T undefined)
        {
            this.undefined = undefined;
        }

        /// <summary>
        /// Copies the list into a new array, so later edits to the passed list do not reach Items;
        /// a null list throws ArgumentNullException.
        /// </summary>
        public void Set(List<T> source)
        {
            Items = source.ToArray();
        }

        public void Dispose() => subscriptions.Dispose();

        public T[] Items { get; private set; } = Array.Empty<T>();

        public T Undefined => undefined;

        public static LocalizableSource<T> CreateWith(T undefined, List<T> defined)
        {
            var localizableSource = new LocalizableSource<T>(undefined);
            localizableSource.Set(defined);

            return localizableSource;
        }
    }
}
