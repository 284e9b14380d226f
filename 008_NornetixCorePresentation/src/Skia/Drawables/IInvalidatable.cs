/*
 * Holds a replaceable Subject of Unit, a signal that carries no data.
 */
using System.Reactive;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Skia.Drawables
{
    public interface IInvalidatable
    {
        Subject<Unit> Invalidate { get; set; }
    }
}
