/*
 * Attachable video that streams its saves, saves through an async method and tests whether it
 * relates to another video. It writes its data into a single view model, or through a factory into
 * an editable collection.
 */
using System;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface IAttacheableVideo : INotifySave<IAttacheableVideo>
{
    IAsyncMethod Save();
    bool RelatesTo(IAttacheableVideo data);
    void WriteDataInto(EditableCollection<AttacheableVideoViewModel> evidences, Func<IAttacheableVideo, AttacheableVideoViewModel> create);
    void WriteDataInto(AttacheableVideoViewModel item);
}
