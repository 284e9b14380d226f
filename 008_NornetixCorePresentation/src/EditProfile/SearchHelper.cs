using Newtonsoft.Json;
using Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Cases.PostNewCase.Fields;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.DataContracts.Common.Taxonomies;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.ReferenceData;


namespace Nornetix.Core.Presentation.EditProfile
{
    public static class SearchHelper
    {   
        /// <summary>
        /// Builds a search field whose initial selection is the adapter's Undefined placeholder.
        /// </summary>
        public static LifeSearchFieldViewModel<AdapterToLocalizable<T>> CreateSearchModel<T>(SearchAdapter<T> adapter)
        {
            // The selector passed to the constructor maps any adapter to its Undefined value.
            var searchModel = new LifeSearchFieldViewModel<AdapterToLocalizable<T>>(a => a.Undefined) { Adapter = adapter };
            
            searchModel.Set(searchModel.Adapter.Undefined);
            
            return searchModel;
        }
    }
}
