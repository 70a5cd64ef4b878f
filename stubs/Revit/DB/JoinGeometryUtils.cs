// Stands in for Revit's Autodesk.Revit.DB.JoinGeometryUtils: the document keeps no geometry joins, so unjoining only checks its arguments.
using System;

namespace Autodesk.Revit.DB
{
    public static class JoinGeometryUtils
    {
        public static void UnjoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            if (document == null || firstElement == null || secondElement == null) throw new ArgumentNullException();
        }

        /// <summary>The document keeps no geometry joins, so no element is joined to another.</summary>
        public static System.Collections.Generic.ICollection<ElementId> GetJoinedElements(Document document, Element element) => new System.Collections.Generic.List<ElementId>();
    }
}
