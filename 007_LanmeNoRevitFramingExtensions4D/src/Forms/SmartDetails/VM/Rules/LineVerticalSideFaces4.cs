/*
 * Subclass of LineVerticalSideFaces with no members of its own; constructing it only applies the
 * base constructor's defaults.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineVerticalSideFaces4 : LineVerticalSideFaces
    {
        public LineVerticalSideFaces4()
        {
        }
    }
}
