// Stands in for Revit's Autodesk.Revit.UI.UIView: an open view window (the stand-in shows none).
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIView
    {
        internal UIView(ElementId viewId) { ViewId = viewId; }

        public ElementId ViewId { get; }

        public bool IsValidObject => true;

        /// <summary>Nothing to close in the stand-in.</summary>
        public bool Close() => true;
    }
}
