/*
 * Sets a rule's starting state: the first tab selected, a rule name, a localized preview image and
 * the X axis placed at Left. The XmlInclude attributes let XmlSerializer handle the three numbered
 * subclasses through this base type.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    [XmlInclude(typeof(LineSideFaces2))]
    [XmlInclude(typeof(LineSideFaces3))]
    [XmlInclude(typeof(LineSideFaces4))]
    public class LineSideFaces : LineBasedRule
    {
        public LineSideFaces()
        {
            SelectedTabIndex = 0;
            RuleName = "LineSideFaces";
            BaseImage = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.LocalizedFileNameProvider.GetLocalizedFileName("LineBasedSideFacesTree_Tab1_2D_X.png");
            XAxis.Location = Location.Left;
        }
    }
}
