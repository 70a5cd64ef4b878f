/*
 * Describes the list of CAD positions a part can carry in the exchange XML, each position given
 * either as a point with three rotations or as two vectors and a point. XmlSerializer reads and
 * writes these classes by reflection: the list holds its entries as plain objects, every entry
 * goes out as a CADPosition element, and the XmlInclude attributes on the base class let the three
 * derived classes pass through it. Every instance draws a new GUID for its Key when it is
 * constructed.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes;



[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class CADPositionListBvx
{
    /// <summary>
    /// Each entry is written as a CADPosition element typed as CADPositionBase, so a derived
    /// instance such as CADPositionMatrix also carries an xsi:type attribute naming its class, and
    /// reading maps that attribute back to the derived class.
    /// </summary>
    [System.Xml.Serialization.XmlElement(IsNullable = true)]
    [System.Xml.Serialization.XmlElement("CADPosition", typeof(CADPositionBase))]
    public List<object>? Items { get; set; }

    /// <summary>
    /// XmlSerializer pairs this flag with Items by name: Items is written only while it is true,
    /// and it is set to true on read when entries are present.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool ItemsSpecified { get; set; }

    /// <summary>
    /// The interpolation gives a bare GUID with no surrounding braces, unlike the braced keys of
    /// the part and outline classes.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string Key { get; set; } = $"{Guid.NewGuid()}";

    [System.Xml.Serialization.XmlAttribute]
    public string Version { get; set; } = "2.1.0";
}

/// <summary>
/// These includes tell the serializer up front about the derived classes, which it needs in order
/// to accept them in Items.
/// </summary>
[System.Xml.Serialization.XmlIncludeAttribute(typeof(CADPositionZXY))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(CADPositionXYZ))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(CADPositionMatrix))]
public class CADPositionBase
{

    [System.Xml.Serialization.XmlAttribute]
    public string CadId { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public string Type { get; set; }

    [System.Xml.Serialization.XmlAttribute]
    public string Key { get; set; } = $"{Guid.NewGuid()}";

    [System.Xml.Serialization.XmlAttribute]
    public string Version { get; set; } = "2.1.6";

}

public class CADPositionZXY : CADPositionBase
{
    [System.Xml.Serialization.XmlAttribute]
    public double Z { get; set; }

    [System.Xml.Serialization.XmlAttribute]
    public double X { get; set; }

    [System.Xml.Serialization.XmlAttribute]
    public double Y { get; set; }

    [System.Xml.Serialization.XmlAttribute]
    public double RotationZ { get; set; }

    [System.Xml.Serialization.XmlAttribute]
    public double RotationX { get; set; }

    [System.Xml.Serialization.XmlAttribute]
    public double RotationY { get; set; }
}
public class CADPositionXYZ : CADPositionBase
{
    [System.Xml.Serialization.XmlAttribute()]
    public double X { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double Y { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double Z { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double RotationX { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double RotationY { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double RotationZ { get; set; }
}

public class CADPositionMatrix : CADPositionBase
{
    [System.Xml.Serialization.XmlAttribute()]
    public double V1x { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double V1y { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double V1z { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double V2x { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double V2y { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double V2z { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double P0x { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double P0y { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double P0z { get; set; }
}
