/*
 * Lets callers read a cell's edit mode and switch it.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IEditableCell
{
    bool IsEditMode { get; set; }
}
