/*
 * Declares named content storage with a date for each entry; typed reads return success as a bool,
 * and listing maps names to dates under an optional pattern.
 */
namespace Nornetix.Core.BusinessLogic;

public interface IRepository
{
    Dictionary<string, DateTime> EnumerateContent(string pattern = null);

    bool GetContent<T>(string name, out T content, out DateTime contentDate);

    void SetContent<T>(string name, T content);

    string GetTextContent(string name, out DateTime contentDate);

    void SetTextContent(string name, string content);

    void ResetContent(string name);
}
