/*
 * Keeps a local value that the UI edits right away, alongside the last value known to be committed
 * remotely. Each change to Value cancels any running sync and starts a new one with the sync
 * callback. On success the local value becomes the committed one. A failure that was not caused by
 * cancellation puts the committed value back. SetValue loads a value without syncing it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common
{
    public class RemoteProperty<T> : ObservableObject
    {
        private readonly ValueSyncCallback<T> _syncCallback;
        private T? _comittedValue;
        private T? _localValue;
        private bool _syncing;
        private readonly IAsyncOperation _syncOperation;
        public event EventHandler<ValueChangedArgs<T>> ValueChanged;

        public RemoteProperty(ValueSyncCallback<T> syncCallback)
        {
            _syncCallback = syncCallback;
            _syncOperation = new AsyncOperation(Sync);
            // Syncing mirrors whether the operation is in the Running state, so bindings can show
            // progress.
            _syncOperation.ObserveChange(x => x.State, () =>
            {
                Syncing = _syncOperation.State == AsyncOperationState.Running;
            });
        }

        /// <summary>
        /// Sets both the committed and the local value, and because it bypasses the Value setter no
        /// sync is started.
        /// </summary>
        internal void SetValue(T value)
        {
            _comittedValue = value;
            SetLocalValue(value);
        }
        
        public T? Value
        {
            get => _localValue;
            set
            {
                if (this.SetAndRaiseIfChanged(ref _localValue, value, nameof(Value)))
                {
                    ValueChanged?.Invoke(this, new ValueChangedArgs<T>(value));
                    _syncOperation.Cancel();
                    // Cancelling first means only the newest value's sync can commit; a cancelled
                    // sync still rethrows but does not revert.
                    _syncOperation.Execute(WarnOnError);
                }
            }
        }

        public bool Syncing
        {
            get => _syncing;
            private set => this.SetAndRaiseIfChanged(ref _syncing, value, nameof(Syncing));
        }

        public bool WarnOnError { get; set; }

        private async Task Sync(CancellationToken ct)
        {
            try
            {
                // Reads _localValue when the sync runs, which is the most recent value set.
                await _syncCallback(_localValue, ct);
            }
            catch
            {
                // A cancelled sync was replaced by a newer value, so reverting then would
                // overwrite that newer edit.
                if(ct.IsCancellationRequested == false) 
                    Revert();
                
                throw;
            }
            
            Commit();
        }

        private void Revert()
        {
            SetLocalValue(_comittedValue);
        }

        private void Commit()
        {
            _comittedValue = _localValue;
        }

        /// <summary>
        /// Revert comes through here rather than the Value setter, so putting the old value back
        /// raises change events but starts no new sync.
        /// </summary>
        private void SetLocalValue(T value)
        {
            var changed = EqualityComparer<T>.Default.Equals(_localValue, value) == false;
            _localValue = value;
            if (changed)
            {
                OnPropertyChanged(nameof(Value));
                ValueChanged?.Invoke(this, new ValueChangedArgs<T>(value));
            }
        }
    }

    public class ValueChangedArgs<T> : EventArgs
    {
        public ValueChangedArgs(T value)
        {
            Value = value;
        }
        
        public T Value { get; }
    }
}
