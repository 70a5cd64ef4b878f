/*
 * Declares an empty FilterCategories class with only a parameterless constructor.
 */
using LanmeNo.Revit.Extentions;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using Autodesk.Revit.DB.Structure;
namespace LanmeNo.Revit.InsertExtensions
{
    public class FilterCategories
    {

        public FilterCategories() { }

    }
}
