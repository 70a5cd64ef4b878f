/*
 * Lays a rule's details out along a host line: the insertion points and the layouts they come from.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Insertion;

namespace LanmeNo.Revit.InsertExtensions.Model
{
    public interface IDetailsLayouter
    {
        IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine);

        IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine);
    }
}
