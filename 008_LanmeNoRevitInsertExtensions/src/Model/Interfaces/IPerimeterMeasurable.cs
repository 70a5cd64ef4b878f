/*
 * A host with a perimeter (floors, roofs): the lines around it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Model.Interfaces
{
    public interface IPerimeterMeasurable
    {
        IEnumerable<Line> GetPerimeterLines();
    }
}
