/*
 * Fixed height: DevicePoints keeps the constructor value, and Changed replays that value to each
 * subscriber.
 */
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class ImmutableHeight : IDataDrivenHeight
    {
        public ImmutableHeight(int height)
        {
            this.Changed = new BehaviorSubject<int>(height);
            this.DevicePoints = height;
        }
        
        public ISubject<int> Changed { get; }

        public int DevicePoints { get; }
    }
}
