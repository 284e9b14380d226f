/*
 * Carries include and exclude lists of group types; All() builds a filter with both lists left
 * null.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Groups;

public class GroupClassFilter
{
    public IList<GroupType> Include { get; set; }
    
    public IList<GroupType> Exclude { get; set; }
    
    public static GroupClassFilter All()
    {
        return new GroupClassFilter();
    }
}
