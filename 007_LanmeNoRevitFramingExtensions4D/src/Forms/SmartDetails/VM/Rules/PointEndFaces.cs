/*
 * Sets up the end-face point rule: it selects the first tab, names the rule, loads a localized
 * base image and places the X axis at Start. Its three empty subclasses keep these defaults and
 * are registered for XML serialization.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

[XmlInclude(typeof(PointEndFaces2))]
[XmlInclude(typeof(PointEndFaces3))]
[XmlInclude(typeof(PointEndFaces4))]
public class PointEndFaces : PointBasedRule
{
    public PointEndFaces()
    {
        SelectedTabIndex = 0;
        RuleName = "PointEndFaces";
        BaseImage = LocalizedFileNameProvider.GetLocalizedFileName("PointEndFacesTree_Tab1_2D_X.png");
        XAxis.Location = Location.Start;
    }
}

public class PointEndFaces2 : PointEndFaces { public PointEndFaces2() { } }
public class PointEndFaces3 : PointEndFaces { public PointEndFaces3() { } }
public class PointEndFaces4 : PointEndFaces { public PointEndFaces4() { } }
