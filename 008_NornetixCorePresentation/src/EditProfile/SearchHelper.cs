/*
 * Builds a search field view model around a SearchAdapter, passing a function that reads an
 * adapter's Undefined item, and sets the field to that undefined item before returning it.
 */
using Newtonsoft.Json;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;


namespace Nornetix.Core.Presentation.EditProfile
{
    public static class SearchHelper
    {   
        public static LifeSearchFieldViewModel<AdapterToLocalizable<T>> CreateSearchModel<T>(SearchAdapter<T> adapter)
        {
            var searchModel = new LifeSearchFieldViewModel<AdapterToLocalizable<T>>(a => a.Undefined) { Adapter = adapter };
            
            searchModel.Set(searchModel.Adapter.Undefined);
            
            return searchModel;
        }
    }
}
