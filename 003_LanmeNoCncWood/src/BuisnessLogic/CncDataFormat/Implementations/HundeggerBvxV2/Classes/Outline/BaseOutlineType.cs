/*
 * Base for outline elements: an X,Y point with a version and a braced GUID key.
 */
using LanmeNo.Utilities.Extensions;
using System;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.Outline;

public class BaseOutlineType
{
    [System.Xml.Serialization.XmlAttribute()]
    public string Version { get; set; } = "2.1.1";

    [System.Xml.Serialization.XmlAttribute()]
    public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";

    [System.Xml.Serialization.XmlAttribute()]
    public double X { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double Y { get; set; }

    /// <summary>
    /// Compares only X and Y and needs a non-null other. It is not virtual, so a call through a
    /// BaseOutlineType reference skips the derived checks.
    /// </summary>
    public bool AreEqual(BaseOutlineType other)
    {
        return X.IsDoubleEqual(other.X) && Y.IsDoubleEqual(other.Y);
    }
}
