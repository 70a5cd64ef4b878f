/*
 * An arc segment of an outline. X and Y come from the base, and direction, large-arc flag, radius,
 * bevel, stretch-out, edge name and creation state are attributes of its own.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.Outline;

public class ArcBvx : BaseOutlineType
{
    [System.Xml.Serialization.XmlAttribute()]
    public ContourArcDirection Direction { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public bool LargeArc { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double Radius { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double Bevel { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public double StretchOut { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public string EdgeName { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public CuttingCreationState CuttingCreationState { get; set; }

    /// <summary>
    /// Compares Radius, Bevel and StretchOut, then X and Y, through IsDoubleEqual. A null other
    /// gives false, and Direction, LargeArc, EdgeName, the state, Key and Version play no part.
    /// </summary>
    public bool AreEqual(ArcBvx other)
    {
        if (other == null) return false;

        return Radius.IsDoubleEqual(other.Radius) &&
               Bevel.IsDoubleEqual(other.Bevel) &&
               StretchOut.IsDoubleEqual(other.StretchOut)
               && base.AreEqual(other);
    }
}
