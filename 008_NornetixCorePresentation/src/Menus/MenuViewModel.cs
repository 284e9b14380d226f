/*
 * Base view model for menus built as a Tree. Subclasses supply LoadMenu; the first start loads the
 * menu once, and later starts let UpdateMenu adjust it in place.
 */
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Menus;

public abstract class MenuViewModel : ViewModel
{
    /// <summary>
    /// Node type codes stored in Node.NodeType, which tell headers, list items and spacers apart.
    /// </summary>
    public const int Header = 1001;
    public const int ListItem = 1002;
    public const int Spacer = 1003;

    private Tree menu = new();

    protected MenuViewModel()
    {
        Load = new AsyncOperation(async ct =>
        {
            if (IsMenuLoaded)
                return;
            Menu = await LoadMenu(ct);
            // The flag is set only after LoadMenu succeeds, so after a failed or cancelled load
            // the next start tries again.
            IsMenuLoaded = true;
        });
        // Refresh always reloads and leaves the loaded flag unchanged.
        Refresh = new AsyncOperation(async ct =>
        {
            Menu = await LoadMenu(ct);
        });
    }

    private bool IsMenuLoaded { get; set; }
    
    public IAsyncOperation Load { get; }

    public virtual bool Refreshable => false;
    
    public IAsyncOperation Refresh { get; }

    public Tree Menu
    {
        get => menu;
        private set => this.SetAndRaiseIfChanged(ref menu, value);
    }

    protected abstract Task<Tree> LoadMenu(CancellationToken ct);

    protected override void OnStart()
    {
        if (!IsMenuLoaded)
        {
            Load.ExecuteIfNotRunning();
        }
        else
        {
            var viewStackChanged = UpdateMenu();
            // UpdateMenu changes the existing tree, so Menu keeps the same reference and the
            // change notification has to be raised by hand.
            if (viewStackChanged)
            {
                OnPropertyChanged(nameof(Menu));
            }
        }
    }

    protected virtual bool UpdateMenu()
    {
        return false;
    }
}
