/*
 * A straight outline segment that adds a stretch-out, an edge name and a creation state to the
 * inherited point.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.Outline;

public class LineBvx : BaseOutlineType
{
    [System.Xml.Serialization.XmlAttribute()]
    public double StretchOut { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public string EdgeName { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public CuttingCreationState CuttingCreationState { get; set; }

    /// <summary>
    /// Two lines are equal when StretchOut, X and Y match. EdgeName and CuttingCreationState are
    /// ignored, and a null other gives false.
    /// </summary>
    public bool AreEqual(LineBvx other)
    {
        if (other == null) return false;

        return StretchOut.IsDoubleEqual(other.StretchOut) && base.AreEqual(other);
    }
}
