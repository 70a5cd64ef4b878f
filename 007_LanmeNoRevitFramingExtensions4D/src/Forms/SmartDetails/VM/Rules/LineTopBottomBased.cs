/*
 * Sets a rule's starting state: the first tab selected, a rule name, a localized preview image and
 * the X axis placed at Bottom. The XmlInclude attributes let XmlSerializer write and read the
 * three numbered subclasses through this base type.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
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
