/*
 * Sets a rule's starting state: the first tab selected, a rule name, a localized preview image and
 * the X axis placed at Left. The XmlInclude attributes let XmlSerializer write and read the three
 * numbered subclasses through this base type.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    [XmlInclude(typeof(LineVerticalSideFaces2))]
    [XmlInclude(typeof(LineVerticalSideFaces3))]
    [XmlInclude(typeof(LineVerticalSideFaces4))]
    public class LineVerticalSideFaces : LineBasedRule
    {
        public LineVerticalSideFaces()
        {
            SelectedTabIndex = 0;
            RuleName = "LineVerticalSideFaces";
            BaseImage = LocalizedFileNameProvider.GetLocalizedFileName("LineBasedVerticalSideFaces_Tab1_2D_X.png");
            XAxis.Location = (Location.Left);
        }
    }
}
