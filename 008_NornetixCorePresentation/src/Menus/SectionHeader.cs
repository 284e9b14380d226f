/*
 * Holds the id and title of a menu section header node.
 */
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Menus;

namespace Nornetix.Core.Presentation.Menus;

public class SectionHeader 
{
    public string Id { get; set; }
    
    public string Title { get; set; }
}
