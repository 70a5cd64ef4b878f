using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Search panel of the element type browser: finds element types by name among the ids given and
    /// calls back with (found ids or null, request).
    /// </summary>
    public class ElementTypeSearchControl1 : SearchControlBase
    {
        public void SearchBySearchRequest(SearchRequestManager searchRequest)
        {
            ShowRequest(searchRequest.SearchText, searchRequest.SearchType, searchRequest.SearchCondition);
            searchRequest.SearchText ??= "";
            HashSet<ElementId> found = new SearchManagerElementType(_familyIdHash, searchRequest, _uiApp).Search();
            _searchCallback?.DynamicInvoke(found, searchRequest);
        }

        protected override void SearchFromControls()
        {
            SearchBySearchRequest(new SearchRequestManager { SearchText = textBoxSearch.Text, SearchType = SelectedSearchType, SearchCondition = SelectedSearchCondition });
        }
    }
}
