using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// A field whose value is picked from the items of a data source.
/// </summary>
/// <typeparam name="TSourceItem">A type of the items.</typeparam>
public class SelectFieldViewModel<TSourceItem> : FieldViewModel<TSourceItem>
{
    private readonly Func<IDataSource<TSourceItem>, TSourceItem> defaultItem;
    private IDataSource<TSourceItem> dataSource;

    /// <summary>
    /// Creates a field whose default value is the data source's Undefined item.
    /// </summary>
    public SelectFieldViewModel()
        : this(source => source.Undefined)
    {
    }

    /// <summary>
    /// Creates a field whose default value is chosen from the data source.
    /// </summary>
    /// <param name="defaultItem">Picks the default item once the data source is set.</param>
    public SelectFieldViewModel(Func<IDataSource<TSourceItem>, TSourceItem> defaultItem)
        : base(default(TSourceItem))
    {
        this.defaultItem = defaultItem;
    }

    /// <summary>
    /// Gets or sets the items to pick from; setting it makes the default item the value unless
    /// the user has already picked one.
    /// </summary>
    public IDataSource<TSourceItem> DataSource
    {
        get => dataSource;
        set
        {
            dataSource = value;
            DefaultValue = () => defaultItem(dataSource);
            Init(DefaultValue());
        }
    }
}
