/*
 * Sets up the side-face point rule: it selects tab 0, names the rule, loads a localized base image
 * and places the X axis at Left. The three empty subclasses inherit these defaults and are listed
 * with XmlInclude so XML can carry them.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

[XmlInclude(typeof(PointSideFaces2))]
[XmlInclude(typeof(PointSideFaces3))]
[XmlInclude(typeof(PointSideFaces4))]
public class PointSideFaces : PointBasedRule
{
    #region Constructor

    public PointSideFaces()
    {
        SelectedTabIndex = 0;
        RuleName = "PointSideFaces";
        BaseImage = LocalizedFileNameProvider.GetLocalizedFileName("PointSideFacesTree_Tab1_2D_X.png");
        XAxis.Location = Location.Left;
    }

    #endregion
}

public class PointSideFaces2 : PointSideFaces { public PointSideFaces2() { } }
public class PointSideFaces3 : PointSideFaces { public PointSideFaces3() { } }
public class PointSideFaces4 : PointSideFaces { public PointSideFaces4() { } }
