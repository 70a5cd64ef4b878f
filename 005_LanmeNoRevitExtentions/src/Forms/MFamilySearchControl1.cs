using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Family search panel of the browsers that can look at another open document (SetDocument):
    /// finds families by name, or their types by type name, and calls back with
    /// (found ids or null, request, showMessage). A search the user starts asks for a message.
    /// </summary>
    public class MFamilySearchControl1 : SearchControlBase
    {
        private Document _document;

        public void SetDocument(Document document)
        {
            _document = document;
        }

        public void SearchBySearchRequest(MSearchRequestManager searchRequest, bool showMessage)
        {
            ShowRequest(searchRequest.SearchText, searchRequest.SearchType, searchRequest.SearchCondition);
            searchRequest.SearchText ??= "";
            HashSet<ElementId> found = new MSearchManager(_familyIdHash, searchRequest, _uiApp, _document ?? _uiApp.ActiveUIDocument.Document).Search();
            _searchCallback?.DynamicInvoke(found, searchRequest, showMessage);
        }

        protected override void SearchFromControls()
        {
            SearchBySearchRequest(new MSearchRequestManager { SearchText = textBoxSearch.Text, SearchType = SelectedSearchType, SearchCondition = SelectedSearchCondition }, true);
        }
    }
}
