/*
 * Grouping manager that declares no members of its own beyond implementing IGroupingManager.
 */
using LanmeNo.Revit.Extentions.InsertElements.HiddenGroup;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Grouping
{
    public class DefaultGroupingManager : IGroupingManager
    {
    }
}
