/*
 * Wraps section headers and list items in tree nodes tagged with MenuViewModel's Header or
 * ListItem code, and keeps the original object as Data.
 */
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Menus;

public static class MenuTreeExtensions
{
    public static Node AsNode(this SectionHeader header) =>
        new() {NodeType = MenuViewModel.Header, Data = header};
    
    public static Node AsNode(this ListItem item) =>
        new() {NodeType = MenuViewModel.ListItem, Data = item};
}
