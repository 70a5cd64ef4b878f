using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Search panel of the element type browser that can look at another open document
    /// (SetDocument): finds element types by name and calls back with
    /// (found ids or null, request, showMessage). A search the user starts asks for a message.
    /// </summary>
    public class MElementTypeSearchControl1 : SearchControlBase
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
            HashSet<ElementId> found = new MElementTypeSearchManager(_familyIdHash, searchRequest, _uiApp, _document ?? _uiApp.ActiveUIDocument.Document).Search();
            _searchCallback?.DynamicInvoke(found, searchRequest, showMessage);
        }

        protected override void SearchFromControls()
        {
            SearchBySearchRequest(new MSearchRequestManager { SearchText = textBoxSearch.Text, SearchType = SelectedSearchType, SearchCondition = SelectedSearchCondition }, true);
        }
    }
}
