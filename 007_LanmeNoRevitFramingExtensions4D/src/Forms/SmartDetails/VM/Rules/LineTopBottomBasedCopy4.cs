/*
 * Subclass of LineTopBottomBasedCopy with no members of its own; constructing it only applies the
 * base constructor's defaults, including the rotated X axis.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineTopBottomBasedCopy4 : LineTopBottomBasedCopy
    {
        public LineTopBottomBasedCopy4()
        {
        }
    }
}
