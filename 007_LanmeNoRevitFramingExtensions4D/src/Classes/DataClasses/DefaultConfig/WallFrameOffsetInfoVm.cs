/*
 * Holds a wall frame's offset settings as ten bindable rule parameters: one each for left and
 * right, and for both bottom and top a straight offset, a sloped offset and an "is horizontal"
 * value for each. Every setter goes through SetProperty from BindableBase. The public
 * rule-parameter properties are what XmlSerializer writes and reads, while the preview image is
 * left out of the XML.
 */
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class WallFrameOffsetInfoVm : BindableBase
{
    /// <summary>
    /// All rule parameters start as null and nothing here fills them, so they stay null until a
    /// setter or deserialization assigns them.
    /// </summary>
    private RuleParameterExtended _rpLeftOffset;
    private RuleParameterExtended _rpRightOffset;

    private RuleParameterExtended _rpBottomOffset;
    private RuleParameterExtended _rpBottomSlopedOffset;
    private RuleParameterExtended _rpBottomOffsetIsHorizontal;
    private RuleParameterExtended _rpBottomSlopedOffsetIsHorizontal;

    private RuleParameterExtended _rpTopOffset;
    private RuleParameterExtended _rpTopSlopedOffset;
    private RuleParameterExtended _rpTopOffsetIsHorizontal;
    private RuleParameterExtended _rpTopSlopedOffsetIsHorizontal;

    private PreviewImageVm _previewImageVm;

    /// <summary>
    /// The preview is kept out of the XML, and the getter builds it on first read, so it never
    /// returns null, even after deserialization or after null is assigned.
    /// </summary>
    [XmlIgnore]
    public PreviewImageVm PreviewImageVm
    {
        get => _previewImageVm ??= new PreviewImageVm("Wood_General_Offsets");
        set => SetProperty(ref _previewImageVm, value);
    }

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create the object before it fills
    /// the properties.
    /// </summary>
    public WallFrameOffsetInfoVm()
    {
    }

    public RuleParameterExtended RpLeftOffset
    {
        get => _rpLeftOffset;
        set => SetProperty(ref _rpLeftOffset, value);
    }
    public RuleParameterExtended RpRightOffset
    {
        get => _rpRightOffset;
        set => SetProperty(ref _rpRightOffset, value);
    }
    public RuleParameterExtended RpBottomOffset
    {
        get => _rpBottomOffset;
        set => SetProperty(ref _rpBottomOffset, value);
    }
    public RuleParameterExtended RpBottomSlopedOffset
    {
        get => _rpBottomSlopedOffset;
        set => SetProperty(ref _rpBottomSlopedOffset, value);
    }

    /// <summary>
    /// The "is horizontal" settings are rule parameters like the offsets, not plain bool values.
    /// </summary>
    public RuleParameterExtended RpBottomOffsetIsHorizontal
    {
        get => _rpBottomOffsetIsHorizontal;
        set => SetProperty(ref _rpBottomOffsetIsHorizontal, value);
    }

    public RuleParameterExtended RpBottomSlopedOffsetIsHorizontal
    {
        get => _rpBottomSlopedOffsetIsHorizontal;
        set => SetProperty(ref _rpBottomSlopedOffsetIsHorizontal, value);
    }
    public RuleParameterExtended RpTopOffset
    {
        get => _rpTopOffset;
        set => SetProperty(ref _rpTopOffset, value);
    }
    public RuleParameterExtended RpTopSlopedOffset
    {
        get => _rpTopSlopedOffset;
        set => SetProperty(ref _rpTopSlopedOffset, value);
    }
    public RuleParameterExtended RpTopOffsetIsHorizontal
    {
        get => _rpTopOffsetIsHorizontal;
        set => SetProperty(ref _rpTopOffsetIsHorizontal, value);
    }
    public RuleParameterExtended RpTopSlopedOffsetIsHorizontal
    {
        get => _rpTopSlopedOffsetIsHorizontal;
        set => SetProperty(ref _rpTopSlopedOffsetIsHorizontal, value);
    }
}
