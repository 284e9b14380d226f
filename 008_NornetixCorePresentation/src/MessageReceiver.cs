/*
 * Holds messages for a view model while it is inactive and delivers them in arrival order as one
 * batch once it is active. Delivery is checked when a message arrives and on every StateChanged
 * event. Callers supply either a batch action or a per-message action, which is wrapped to loop
 * over the batch.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation
{
    public class MessageReceiver<T>
    {
        private readonly ViewModel _model;
        private readonly Action<IEnumerable<T>> _action;
        
        private readonly List<T> _messages = new List<T>();

        private MessageReceiver(ViewModel model)
        {
            _model = model;
            _model.StateChanged += (sender, args) =>
            {
                DispatchIfNeeded();
            };
        }
        
        public MessageReceiver(ViewModel model, Action<IEnumerable<T>> action)
            : this(model)
        {
            _action = action;
        }

        public MessageReceiver(ViewModel model, Action<T> action)
            : this(model)
        {
            _action = messages =>
            {
                foreach (var message in messages)
                {
                    action(message);
                }
            };
        }

        public void ReceiveMessage(T message)
        {
            _messages.Add(message);
            DispatchIfNeeded();
        }

        private void DispatchIfNeeded()
        {
            if (_model.IsActive)
            {
                Dispatch();
            }
        }

        private void Dispatch()
        {
            if (_messages.Count > 0)
            {
                // The buffer is copied and cleared before the action runs, so a message received
                // during the action starts a new batch instead of being delivered twice.
                var batch = _messages.ToArray();
                _messages.Clear();
                _action(batch);
            }
        }
    }
}
