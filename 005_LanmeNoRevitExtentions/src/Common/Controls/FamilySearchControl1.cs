using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Family search panel of the category browsers: finds families by name, or their types by type
    /// name, and calls back with (found ids or null, request). With FilterAssemblys set it searches
    /// the families of the assembly category given by SetAssemblyCategoryId.
    /// </summary>
    public class FamilySearchControl1 : SearchControlBase
    {
        private ElementId _assemblyCategoryId;

        public void SetAssemblyCategoryId(ElementId categoryId)
        {
            _assemblyCategoryId = categoryId;
        }

        public void SearchBySearchRequest(SearchRequestManager searchRequest)
        {
            ShowRequest(searchRequest.SearchText, searchRequest.SearchType, searchRequest.SearchCondition);
            Document doc = _uiApp.ActiveUIDocument.Document;
            HashSet<ElementId> ids = _familyIdHash;
            if (FilterAssemblys && _assemblyCategoryId != null)
            {
                ids = new FilteredElementCollector(doc).OfCategoryId(_assemblyCategoryId).WhereElementIsElementType()
                    .OfType<FamilySymbol>().Select(fs => fs.Family.Id).ToHashSet();
            }
            var request = new MSearchRequestManager
            {
                SearchText = searchRequest.SearchText ?? "",
                SearchType = searchRequest.SearchType,
                SearchCondition = searchRequest.SearchCondition
            };
            HashSet<ElementId> found = new MSearchManager(ids, request, _uiApp, doc).Search();
            _searchCallback?.DynamicInvoke(found, searchRequest);
        }

        protected override void SearchFromControls()
        {
            SearchBySearchRequest(new SearchRequestManager { SearchText = textBoxSearch.Text, SearchType = SelectedSearchType, SearchCondition = SelectedSearchCondition });
        }
    }
}
