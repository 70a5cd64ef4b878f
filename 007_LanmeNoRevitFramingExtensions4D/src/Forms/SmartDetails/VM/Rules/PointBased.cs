/*
 * Defines the point-based rule, whose constructor sets its rule name, a localized base image and
 * an X axis location of Bottom. The three empty subclasses are listed with XmlInclude so the XML
 * serializer accepts them where this type is declared. PointBasedRule is the shared base of the
 * point rules. Its constructor enables the connection type settings group box.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Xml.Serialization;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

[XmlInclude(typeof(PointBased2))]
[XmlInclude(typeof(PointBased3))]
[XmlInclude(typeof(PointBased4))]
public class PointBased : PointBasedRule
{
    #region Properties

    [XmlIgnore]
    public List<ElementAndIdAndName> PointBasedStructuralTypes
    {
        get => _pointBasedStructuralTypes;
        set { _pointBasedStructuralTypes = value; }

    }

    [XmlIgnore]
    public ElementId FilteredCatId
    {
        get => filteredCatId;
        set => filteredCatId = value;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Starts as an empty list, so the property returns a list rather than null unless null is
    /// assigned.
    /// </summary>
    [XmlIgnore] List<ElementAndIdAndName> _pointBasedStructuralTypes = new();
    /// <summary>
    /// The property is XmlIgnore, so after XML deserialization the value comes from this
    /// initializer.
    /// </summary>
    private ElementId filteredCatId = ElementIdWrapper.Create(-2009030L);

    #endregion

    #region Constructor

    public PointBased()
    {
        RuleName = "PointBased";
        BaseImage = LocalizedFileNameProvider.GetLocalizedFileName("PointTopBottomFacesTree_Tab1_2D_X.png");

        XAxis.Location = Location.Bottom;
    }

    #endregion
}

public class PointBased2 : PointBased { public PointBased2() { } }
public class PointBased3 : PointBased { public PointBased3() { } }
public class PointBased4 : PointBased { public PointBased4() { } }
public class PointBasedRule : SDRule
{
    /// <summary>
    /// Runs after SDRule's constructor and before each derived constructor, so every point rule
    /// starts with this group box enabled.
    /// </summary>
    public PointBasedRule()
     => ConnTypeSettings.EnabledGroupBox = true;
}
