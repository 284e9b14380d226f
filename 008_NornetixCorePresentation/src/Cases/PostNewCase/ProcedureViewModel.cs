/*
 * Backs one row in the list of procedures for a case being posted. The constructor copies the
 * procedure's data into the row and copies it again on every Changed notification. That
 * subscription is tied to the caller's CompositeDisposable, so it ends when that scope is
 * disposed. Edit opens the imported-procedure editor when the row carries a tag, otherwise the
 * custom-procedure editor. The only tag ProcedureTags produces marks a procedure that has a
 * technique id.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CrossCutting.Data;
using CrossCutting.Data.SimpleList;
using CrossCutting.Extensions;
using CrossCutting.Logging;
using Data.Cases.PostNewCase;
using Models;
using Common;
using Extensions;
using Fields;
using Infrastructure.Localization;
using ObjectFactory = CrossCutting.ObjectFactory;
using Methods;

public class ProcedureViewModel : IIndexed
{
    private readonly PostingCaseProcedure procedure;
    private int index;
    private readonly ProcedureTags tags = new();

    public ProcedureViewModel(PostingCaseProcedure procedure, CompositeDisposable subscriptions, INavigationService navigationService)
    {
        this.procedure = procedure;

        procedure.WriteDataInto(this);
        procedure.Changed.Subscribe(value =>
        {
            value.WriteDataInto(this);
        }).InScopeOf(subscriptions);

        Edit = new AsyncOperation(async ct =>
        {
            // Tags is non-empty exactly when the procedure has a TechniqueId, per
            // ProcedureTags.Set.
            if (Tags.Any())
            {
                navigationService.Present<EditImportedProcedureViewModel>(procedure);
            }
            else
            {
                navigationService.Present<EditCustomProcedureViewModel>(procedure);
            }
        });
    }

    public int Index
    {
        get => this.index;
        set
        {
            this.index = value;
            // Setting the index also rewrites the title. With the untranslated pattern, Index 2
            // gives "PROCEDURE 2".
            this.Title.Set(Localizer.Localize("PROCEDURE {0}").FormatWith(value));
        }
    }

    public FieldViewModel<string> Title { get; } = new();
    public FieldViewModel<string> Description { get; } = new();
    public FieldViewModel<DateTime?> Date { get; } = new();

    public IAsyncOperation Edit { get; }
    public IReactiveEnumerable<ILocalizable> Tags => this.tags;

    /// <summary>
    /// Lets the owning list find the row for a given procedure by the procedure's own equality.
    /// </summary>
    public bool RelatesTo(PostingCaseProcedure item)
    {
        return this.procedure.Equals(item);
    }

    public void ReadDataFrom(CaseProcedure value)
    {
        Description.Set(value.Description);
        Date.Set(value.ProcedureDate);

        // Tags are rebuilt from the same data on every change, so the "From library" tag appears
        // or disappears as the technique id is set or cleared.
        this.tags.Set(value);
    }

    public class ProcedureTags : IReactiveEnumerable<ILocalizable>
    {
        private readonly EditableCollection<ILocalizable> source = new();

        public System.Collections.Generic.IEnumerator<ILocalizable> GetEnumerator()
        {
            return source.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IObservable<CollectionItem<ILocalizable>> ItemAdded => source.ItemAdded;
        public IObservable<CollectionItem<ILocalizable>> ItemRemoved => source.ItemRemoved;

        /// <summary>
        /// Builds the wanted tag list (zero or one entry) and synchronizes the editable collection
        /// against it rather than replacing it, so the ItemAdded and ItemRemoved streams keep their
        /// source.
        /// </summary>
        public void Set(CaseProcedure caseProcedure)
        {
            const string fromLibraryTagKey = "From library";
            var tags = new List<ILocalizable>();

            if (caseProcedure.TechniqueId != null!)
            {
                tags.Add(new LocalizableTag(fromLibraryTagKey));
            }

            source.SynchronizeWith(tags);
        }

        public class LocalizableTag : ILocalizable
        {
            private readonly string value;

            public LocalizableTag(string key)
            {
                value = Localizer.Localize(key);
            }

            public string ToLocalizedString()
            {
                return value;
            }

            /// <summary>
            /// Equality compares localized text, so two tags built from the same key are equal even
            /// as separate instances.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is ILocalizable localizable && localizable.ToLocalizedString().Equals(value);
            }
        }
    }
}
