/*
 * Maps a BlindSlot element to attributes through XmlSerializer. It holds a placement (X, Y, Z),
 * rotations, two shear angles, a length with its alignment, an Infinite flag and a Depth. It
 * declares none of the production flags that the sibling operation classes have, so such
 * attributes end up in AnyAttr unless the base class maps them.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable]
[XmlRoot(Namespace = "", IsNullable = false)]
public class BlindSlot : OperationBaseBvx
{
    private string descriptionField;
    private decimal xField;
    private decimal yField;
    private decimal zField;
    private decimal rotationXField;
    private decimal rotationYField;
    private decimal rotationZField;
    /// <summary>
    /// Both shear angles are always written. A missing attribute reads back as 0.
    /// </summary>
    private decimal shearAngleXYField;
    private decimal shearAngleYXField;
    private decimal dimensionXField;
    /// <summary>
    /// AlignX has no Specified flag, so it is always emitted, as the enum's zero value when never
    /// assigned.
    /// </summary>
    private AlignmentType alignXField;
    /// <summary>
    /// Infinite is a string, so null omits it. DimensionX is a decimal and is still written, as 0
    /// if it was never set.
    /// </summary>
    private string infiniteField;
    private decimal depthField;
    private XmlAttribute[] anyAttrField;

    [XmlAttribute]
    public string Description
    {
        get => descriptionField;
        set => descriptionField = value;
    }

    [XmlAttribute]
    public decimal X
    {
        get => xField;
        set => xField = value;
    }

    [XmlAttribute]
    public decimal Y
    {
        get => yField;
        set => yField = value;
    }

    [XmlAttribute]
    public decimal Z
    {
        get => zField;
        set => zField = value;
    }

    [XmlAttribute]
    public decimal RotationX
    {
        get => rotationXField;
        set => rotationXField = value;
    }

    [XmlAttribute]
    public decimal RotationY
    {
        get => rotationYField;
        set => rotationYField = value;
    }

    [XmlAttribute]
    public decimal RotationZ
    {
        get => rotationZField;
        set => rotationZField = value;
    }

    [XmlAttribute]
    public decimal ShearAngleXY
    {
        get => shearAngleXYField;
        set => shearAngleXYField = value;
    }

    [XmlAttribute]
    public decimal ShearAngleYX
    {
        get => shearAngleYXField;
        set => shearAngleYXField = value;
    }

    [XmlAttribute]
    public decimal DimensionX
    {
        get => dimensionXField;
        set => dimensionXField = value;
    }

    [XmlAttribute]
    public AlignmentType AlignX
    {
        get => alignXField;
        set => alignXField = value;
    }

    [XmlAttribute]
    public string Infinite
    {
        get => infiniteField;
        set => infiniteField = value;
    }

    [XmlAttribute]
    public decimal Depth
    {
        get => depthField;
        set => depthField = value;
    }

    /// <summary>
    /// This keeps any attribute that is not mapped so it can be written back unchanged.
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] AnyAttr
    {
        get => anyAttrField;
        set => anyAttrField = value;
    }
}
