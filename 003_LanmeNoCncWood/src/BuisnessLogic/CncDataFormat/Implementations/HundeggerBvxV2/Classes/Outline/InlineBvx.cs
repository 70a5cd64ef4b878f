/*
 * Describes one inner contour as a list of points, lines and arcs. It mirrors OutlineBvx in both
 * its XML mapping and its key-blind, order-insensitive equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.Outline;

public class InlineBvx : IEquatable<InlineBvx>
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
        // A null or a non-InlineBvx argument falls through to the typed overload as null and
        // yields false.
        return Equals(obj as InlineBvx);
    }

    /// <inheritdoc />
    public bool Equals(InlineBvx other)
    {
        if (other == null)
        {
            return false;
        }
        // Items has no initializer, so a loop whose curves were never set equals any other such
        // loop.
        if (Items == null && other.Items == null)
        {
            return true;
        }
        if (Items == null || other.Items == null)
        {
            return false;
        }
        // A loop of four lines and one of three lines and an arc both pass this check; only the
        // curve matching below tells them apart.
        if (Items.Count != other.Items.Count)
        {
            return false;
        }
        // Curves are compared by their properties rather than by reference, so curves deserialized
        // separately can still match.
        return Items.All(curve => other.Items.Any(otherCurve => curve.CompareObjectsByProperties(otherCurve, true, false, [nameof(Key)])));
    }
}
