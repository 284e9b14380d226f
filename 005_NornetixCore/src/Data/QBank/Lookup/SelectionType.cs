/*
 * Single or multiple selection, numbered from 1, so default zero matches neither.
 */
using System;

namespace Nornetix.Core.Data.QBank.Lookup
{
    public enum SelectionType
    {
        Single = 1,

        Multiple
    }
}
