/*
 * Holds the attribute values of one PartialOpenSlit operation for XmlSerializer. Each property is
 * a plain pass-through bound to an XML attribute of the same name. Its members are the same as
 * OpenSlit's, so when this class is the root, only the element name taken from the class name
 * tells the two apart. Missing decimals read as 0, and attributes that match no property go to
 * AnyAttr.
 */
using System;
using System.Xml.Serialization;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// The root element takes the class name without a namespace, and IsNullable=false keeps a null
/// instance from being written as nil.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class PartialOpenSlit : OperationBaseBvx
{
    private string descriptionField;

    /// <summary>
    /// X, Y and Z each read as 0 when absent, which cannot be told apart from an explicit "0". Text
    /// that is not a valid decimal fails deserialization instead.
    /// </summary>
    private decimal xField;

    private decimal yField;

    private decimal zField;

    /// <summary>
    /// The rotations are kept exactly as read; a value such as -90 or 450 is neither checked nor
    /// normalised here.
    /// </summary>
    private decimal rotationXField;

    private decimal rotationYField;

    private decimal rotationZField;

    /// <summary>
    /// The serializer maps attribute text to AlignmentType; unmappable text stops the read, and
    /// absence leaves the type default.
    /// </summary>
    private AlignmentType alignDimensionYField;

    private decimal dimensionYField;

    /// <summary>
    /// Depth is stored independently of DimensionY and of the alignment, with no range check.
    /// </summary>
    private decimal depthField;

    private System.Xml.XmlAttribute[] anyAttrField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Description
    {
        get
        {
            return this.descriptionField;
        }
        set
        {
            this.descriptionField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal X
    {
        get
        {
            return this.xField;
        }
        set
        {
            this.xField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Y
    {
        get
        {
            return this.yField;
        }
        set
        {
            this.yField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Z
    {
        get
        {
            return this.zField;
        }
        set
        {
            this.zField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationX
    {
        get
        {
            return this.rotationXField;
        }
        set
        {
            this.rotationXField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationY
    {
        get
        {
            return this.rotationYField;
        }
        set
        {
            this.rotationYField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationZ
    {
        get
        {
            return this.rotationZField;
        }
        set
        {
            this.rotationZField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public AlignmentType AlignDimensionY
    {
        get
        {
            return this.alignDimensionYField;
        }
        set
        {
            this.alignDimensionYField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal DimensionY
    {
        get
        {
            return this.dimensionYField;
        }
        set
        {
            this.dimensionYField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Depth
    {
        get
        {
            return this.depthField;
        }
        set
        {
            this.depthField = value;
        }
    }

    /// <summary>
    /// Attributes that match no property above are collected here when reading and written again
    /// when serializing, so they survive a round trip; null adds none.
    /// </summary>
    [System.Xml.Serialization.XmlAnyAttributeAttribute()]
    public System.Xml.XmlAttribute[] AnyAttr
    {
        get
        {
            return this.anyAttrField;
        }
        set
        {
            this.anyAttrField = value;
        }
    }
}
