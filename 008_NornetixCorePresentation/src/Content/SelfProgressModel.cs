namespace Nornetix.Core.Presentation.Content;

using System;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;

/// <summary>
/// Holds a self-reported progress value that the user steps with Next and that is saved remotely
/// after a short delay. ExecuteNext asks the iterator for the next value and writes it to a
/// RemoteProperty, whose sync delegate waits 300 ms before calling the save callback. Value and
/// syncing changes on that property are relayed as property-change notifications, and value changes
/// also raise ProgressChanged. SetValue lets the owner seed the value directly.
/// </summary>
public class SelfProgressModel : ObservableObject
{
    private readonly IProgressValueIterator _iterator;
    private readonly ProgressValueSyncCallback _syncCallback;
    private readonly RemoteProperty<int> _remoteProperty;
    
    private bool _disabled;
    
    public SelfProgressModel(IProgressValueIterator iterator, ProgressValueSyncCallback syncCallback)
    {
        _iterator = iterator;
        _syncCallback = syncCallback;
        // Sync below is the delegate the remote property uses to save a value.
        _remoteProperty = new RemoteProperty<int>(Sync) {WarnOnError = true};
        
        // Each value change raises both a Value notification and the ProgressChanged event,
        // carrying the new value.
        _remoteProperty.ObserveChange(x => x.Value, OnProgressChanged);
        _remoteProperty.ObserveChange(x => x.Syncing, () =>
        {
            OnPropertyChanged(nameof(Syncing));
        });
        
        Next = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteNext);
    }

    public bool Disabled
    {
        get => _disabled;
        internal set => SetAndRaiseIfChanged(ref _disabled, value);
    }

    internal string DisableReason { get; set; }

    public int Value => _remoteProperty.Value;
    
    private Color color;
    public Color Color
    {
        get => color;
        set => SetAndRaiseIfChanged(ref color, value);
    }

    public bool Hinted { get; internal set; }

    private string hint;
    public string Hint
    {
        get => hint;
        set => SetAndRaiseIfChanged(ref hint, value);
    }
    
    private Color hintColor;
    public Color HintColor
    {
        get => hintColor;
        set => SetAndRaiseIfChanged(ref hintColor, value);
    }

    internal void SetValue(int value) => _remoteProperty.SetValue(value);

    public bool Syncing => _remoteProperty.Syncing;

    public event EventHandler<ProgressChangedArgs> ProgressChanged;

    public System.Windows.Input.ICommand Next { get; }
    
    public void ExecuteNext()
    {
        // A disabled model never steps; it only shows the reason in an alert when one is set.
        if (Disabled)
        {
            if (!string.IsNullOrEmpty(DisableReason))
            {
                ObjectFactory.Instance.Get<Infrastructure.Helpers.IAlertPresenter>()
                    .ShowMessage(DisableReason, null);
            }
            return;
        }
        
        // With the standard iterator, for example, 40 becomes 60 and 100 wraps to 0.
        var next = _iterator.GetNext(Value);

        _remoteProperty.Value = next;
    }

    private async Task Sync(int value, System.Threading.CancellationToken ct)
    {
        // If ct is cancelled during the wait, Task.Delay throws a TaskCanceledException and the
        // callback is never reached.
        await Task.Delay(300, ct);
        
        // The second check covers cancellation right as the delay ends. A null callback makes the
        // sync a no-op.
        if (!ct.IsCancellationRequested && _syncCallback is not null)
        {
            await _syncCallback(value, ct);
        }
    }

    private void OnProgressChanged()
    {
        OnPropertyChanged(nameof(Value));
        ProgressChanged?.Invoke(this, new ProgressChangedArgs(Value));
    }
}

/// <summary>
/// Carries the new progress value to ProgressChanged handlers.
/// </summary>
public class ProgressChangedArgs : EventArgs
{
    public ProgressChangedArgs(int progress)
    {
        Progress = progress;
    }

    public int Progress { get; }
}
