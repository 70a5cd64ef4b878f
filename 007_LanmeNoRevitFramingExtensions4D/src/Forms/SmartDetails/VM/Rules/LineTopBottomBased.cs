using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.CoordinateSystemUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.FramingExtensions.Analytiс;
using LanmeNo.Revit.FramingExtensions.Analytiс.GroupBeamStep;
using LanmeNo.Revit.FramingExtensions.Extentions;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ExportPicture;
using LanmeNo.Revit.FramingExtensions4D.Profile.Serialization;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    [XmlInclude(typeof(LineTopBottomBased2))]
    [XmlInclude(typeof(LineTopBottomBased3))]
    [XmlInclude(typeof(LineTopBottomBased4))]
    public class LineTopBottomBased : LineBasedRule
    {
        public LineTopBottomBased()
        {
            SelectedTabIndex = 0;
            RuleName = "LineTopBottomBased";
            BaseImage = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.LocalizedFileNameProvider.GetLocalizedFileName("LineBasedTopBottomFacesTree_Tab1_2D_X.png");
            XAxis.Location = (Location.Bottom);
        }
    }
}
