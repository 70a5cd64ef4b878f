/*
 * Empty class that declares no members and holds no state.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.Revit.Extentions.InsertElements.HiddenGroup;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding
{
    public class AnyCategoryBindingController
    {
    }
}
