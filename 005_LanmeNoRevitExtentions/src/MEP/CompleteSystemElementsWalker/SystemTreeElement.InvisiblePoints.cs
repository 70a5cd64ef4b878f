using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// Invisible points (tree nodes standing for a tap on a pipe, with no element of their own)
    /// and the sprinkler data of a system tree element.
    /// </summary>
    public partial class SystemTreeElement
    {
        public bool InvisiblePoint { get; set; }
        public Guid invisiblePointId = Guid.Empty;
        public XYZ InvisiblePointLocation { get; set; }
        public List<XYZ> InvisiblePointPoints { get; set; }
        public SystemTreeElementAdditionalInfo SystemTreeElementAdditionalInfo { get; set; }
    }
}
