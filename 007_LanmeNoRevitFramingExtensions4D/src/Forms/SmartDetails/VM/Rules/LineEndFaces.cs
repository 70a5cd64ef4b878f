/*
 * Sets a rule's starting state: the first tab selected, a rule name, a localized preview image and
 * the X axis placed at Start. The XmlInclude attributes let XmlSerializer write and read the three
 * numbered subclasses through this base type.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Xml.Serialization;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    [XmlInclude(typeof(LineEndFaces2))]
    [XmlInclude(typeof(LineEndFaces3))]
    [XmlInclude(typeof(LineEndFaces4))]
    public class LineEndFaces : LineBasedRule
    {
        public LineEndFaces()
        {
            SelectedTabIndex = 0;
            RuleName = "LineEndFaces";
            BaseImage = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.LocalizedFileNameProvider.GetLocalizedFileName("LineBasedEndFacesTree_Tab1_2D_X.png");
            XAxis.Location = Location.Start;
        }
    }
}
