/*
 * Bit flags that name when a field action fires; values combine with bitwise OR.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    using System;


    [Flags]
    public enum Trigger
    {
        OnInit = 0x1,
        OnChange = 0x2,
        OnFinishEditing = 0x4,
        /// <summary>
        /// 0x7 equals OnInit | OnChange | OnFinishEditing, that is 1 + 2 + 4.
        /// </summary>
        All = 0x7
    }
}
