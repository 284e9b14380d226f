/*
 * Holds the current offline content state and emits it through StateChanged each time it actually
 * changes; ChangeTo is just another way to set CurrentState.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.OfflineContent
{
    public class ContentStates : IStatesPattern<ContentState>
    {
        /// <summary>
        /// A plain Subject replays nothing, so a late subscriber must read CurrentState to get the
        /// present value.
        /// </summary>
        private readonly Subject<ContentState> state = new Subject<ContentState>();
        private ContentState currentState;

        public IObservable<ContentState> StateChanged => state;

        public ContentState CurrentState
        {
            get => currentState;
            set
            {
                if (currentState != value)
                {
                    currentState = value;
                    state.OnNext(currentState);
                }
            }
        }

        public void ChangeTo(ContentState state)
        {
            CurrentState = state;
        }
    }
}
