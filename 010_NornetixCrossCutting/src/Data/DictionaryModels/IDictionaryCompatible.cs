/*
 * Contract for objects that can present themselves as a dictionary of string keys to string
 * values.
 */
using Nornetix.CrossCutting.Data;
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data.DictionaryModels
{
    public interface IDictionaryCompatible
    {
        Dictionary<string, string> AsDictionary();
    }
}
