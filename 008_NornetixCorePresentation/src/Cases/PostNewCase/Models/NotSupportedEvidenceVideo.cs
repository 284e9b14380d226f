/*
 * Attachable video that does nothing. Save completes without storing anything, Saved has no
 * emitters in this class, and both WriteDataInto overloads leave their targets unchanged.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class NotSupportedEvidenceVideo : IAttacheableVideo, INotifySave<IAttacheableVideo>
    {
        public IObservable<IAttacheableVideo> Saved { get; } = new Subject<IAttacheableVideo>();

        public IAsyncMethod Save() => IAsyncMethod.Create();

        /// <summary>
        /// Returning false means this video never matches any video it is compared against.
        /// </summary>
        public bool RelatesTo(IAttacheableVideo data) => false;

        /// <summary>
        /// No items are added to the collection, and the create factory is never invoked.
        /// </summary>
        public void WriteDataInto(EditableCollection<AttacheableVideoViewModel> evidences,
            Func<IAttacheableVideo, AttacheableVideoViewModel> create)
        {
        }

        public void WriteDataInto(AttacheableVideoViewModel item)
        {
        }
    }
}
