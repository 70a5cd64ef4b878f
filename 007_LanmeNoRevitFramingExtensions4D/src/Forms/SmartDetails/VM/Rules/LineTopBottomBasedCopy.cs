/*
 * Sets a rule's starting state: the first tab selected, a rule name, a localized preview image,
 * and the X axis placed at Bottom and flagged as rotated by 90 degrees. The XmlInclude attributes
 * let XmlSerializer write and read the three numbered subclasses through this base type.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    [XmlInclude(typeof(LineTopBottomBasedCopy2))]
    [XmlInclude(typeof(LineTopBottomBasedCopy3))]
    [XmlInclude(typeof(LineTopBottomBasedCopy4))]
    public class LineTopBottomBasedCopy : LineBasedRule
    {
        public LineTopBottomBasedCopy()
        {
            SelectedTabIndex = 0;
            RuleName = "LineTopBottomBasedCopy";
            BaseImage = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.LocalizedFileNameProvider.GetLocalizedFileName("LineBasedTopBotPerpFaces_Tab1_2D_X.png");
            XAxis.Location = (Location.Bottom);
            XAxis.IsRotated90Degrees = true;
        }
    }
}
