/*
 * Holds the outer contour of a part as a mixed list of PointBvx, LineBvx and ArcBvx items, which
 * XmlSerializer writes as Point, Line or Arc elements chosen by each item's runtime type. Equality
 * looks only at the items: the outline's own Version and Key are never compared, and each item is
 * matched through a property comparison from LanmeNo.Utilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.Outline;

/// <summary>
/// <see href="https://www.hundegger.com/fileadmin/user_upload/downloads/Dokumente/OEM_Software/Doku_bvx/WoodPro.BVxv000210-e.pdf">Docs</see>.
/// </summary>
public class OutlineBvx : IEquatable<OutlineBvx>
{
    /// <summary>
    /// Describes version of this format.
    /// </summary>
    [XmlAttribute]
    public string Version { get; set; } = "2.1.0";

    /// <summary>Gets or sets the unique identifier for the entity.</summary>
    /// <value>The key.</value>
    [XmlAttribute]
    public string Key { get; set; } = $"{{{Guid.NewGuid()}}}";

    /// <summary>
    /// Items (Point, Line, Arc).
    /// </summary>
    [XmlElement("Point", typeof(PointBvx))]
    [XmlElement("Line", typeof(LineBvx))]
    [XmlElement("Arc", typeof(ArcBvx))]
    public List<object> Items { get; set; }

    /// <summary>Determines whether the specified object is equal to the current object.</summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns><see langword="true" /> if the specified object  is equal to the current object; otherwise, <see langword="false" />.</returns>
    public override bool Equals(object obj)
    {
        // A null, or an object of another type, becomes null through the as cast and so compares
        // unequal.
        return Equals(obj as OutlineBvx);
    }

    /// <inheritdoc />
    public bool Equals(OutlineBvx other)
    {
        if (other == null)
        {
            return false;
        }
        // Items has no initializer, so two newly constructed outlines, each with its own random
        // key, are equal here.
        if (Items == null && other.Items == null)
        {
            return true;
        }
        if (Items == null || other.Items == null)
        {
            return false;
        }
        // With equal counts, the match below only has to look from this side.
        if (Items.Count != other.Items.Count)
        {
            return false;
        }
        // Order is ignored: every item must find its own matching item in other, so [Line, Arc]
        // equals [Arc, Line]. The name of Key is passed so that per-item keys, which differ on
        // every new instance, stay out of the match.
        var unmatched = new List<object>(other.Items);
        return Items.All(curve =>
        {
            var index = unmatched.FindIndex(otherCurve => curve.CompareObjectsByProperties(otherCurve, true, false, [nameof(Key)]));
            if (index < 0)
            {
                return false;
            }
            unmatched.RemoveAt(index);
            return true;
        });
    }
}
