/*
 * Declares an empty rule type between SDRule and the rule classes that derive from it; it adds no
 * state, and its constructor only runs SDRule's.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Wpf.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineBasedRule : SDRule
    {
        public LineBasedRule()
        {
        }
    }
}
