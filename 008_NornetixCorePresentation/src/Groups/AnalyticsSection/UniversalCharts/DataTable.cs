using System.Text;
using Newtonsoft.Json;
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// The columns of a Google Charts DataTable, written out as the script that declares them.
/// </summary>
public class DataTable
{
    private readonly DataTableRow[] rows;

    public DataTable(IEnumerable<DataTableRow> rows)
    {
        // A column with a tooltip brings its tooltip column right after it.
        this.rows = rows.SelectMany(x => x.Expanded()).ToArray();
    }

    public IReadOnlyList<DataTableRow> Rows => rows;

    /// <summary>
    /// A period label column first, then each value column, each followed by its tooltip column
    /// when it has one.
    /// </summary>
    public static DataTable PeriodWithColumns(ChartRowDescription[] columns)
    {
        return new DataTable(
            new[] { new DataTableRow("string", "Period") }
                .Concat(columns.Select(x => DataTableRow.From(x.Data, x.WithTooltip))));
    }

    /// <summary>
    /// Script that creates the table in a variable of the given name and adds every column.
    /// </summary>
    public string Definition(string variableName)
    {
        var script = new StringBuilder();
        script.AppendLine($"var {variableName} = new google.visualization.DataTable();");
        foreach (var row in rows)
        {
            script.AppendLine($"{variableName}.addColumn({row.Definition()});");
        }

        return script.ToString();
    }
}

/// <summary>
/// One column of a DataTable; a "tooltip" type is a string column in the tooltip role.
/// </summary>
public class DataTableRow
{
    public DataTableRow(string type, string label, DataTableRow tooltip = null)
    {
        Type = type;
        Label = label;
        Tooltip = tooltip;
    }

    public string Type { get; }

    public string Label { get; }

    public DataTableRow Tooltip { get; }

    public static DataTableRow From(ChartRowDescriptionData description, bool withTooltip)
    {
        return new DataTableRow(description.Type, description.Name,
            withTooltip ? new DataTableRow("tooltip", null) : null);
    }

    public IEnumerable<DataTableRow> Expanded()
    {
        yield return this;
        if (Tooltip != null)
        {
            yield return Tooltip;
        }
    }

    public string Definition()
    {
        object column = Type == "tooltip"
            ? new { type = "string", role = "tooltip", p = new { html = true } }
            : new { type = Type, label = Label };
        return JsonConvert.SerializeObject(column);
    }
}
