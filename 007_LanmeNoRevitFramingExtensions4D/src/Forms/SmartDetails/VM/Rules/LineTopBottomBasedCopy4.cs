using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.CoordinateSystemUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.FramingExtensions.Analytiс;
using LanmeNo.Revit.FramingExtensions.Analytiс.GroupBeamStep;
using LanmeNo.Revit.FramingExtensions.Extentions;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions.Analytiс.Grouping.GroupStep;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ExportPicture;
using LanmeNo.Revit.FramingExtensions4D.Profile.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineTopBottomBasedCopy4 : LineTopBottomBasedCopy
    {
        public LineTopBottomBasedCopy4()
        {
        }
    }
}
