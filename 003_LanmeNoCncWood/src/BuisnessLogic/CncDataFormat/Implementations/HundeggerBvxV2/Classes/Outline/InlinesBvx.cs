/*
 * Collects the inner contours of a part, each an InlineBvx, and serializes them as repeated Inline
 * elements. Equality checks nullness and count, then asks each loop's own Equals to find a partner
 * in the other list, so the container's Version and Key play no part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.Outline;

public class InlinesBvx : IEquatable<InlinesBvx>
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
    /// Because XmlElement sits on the list itself, loops are written directly under this element
    /// with no wrapping list element. The list starts empty rather than null.
    /// </summary>
    [XmlElement("Inline", typeof(InlineBvx))]
    public List<InlineBvx> Items { get; set; } = [];

    /// <summary>Determines whether the specified object is equal to the current object.</summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns><see langword="true" /> if the specified object  is equal to the current object; otherwise, <see langword="false" />.</returns>
    public override bool Equals(object obj)
    {
        return Equals(obj as InlinesBvx);
    }

    /// <inheritdoc />
    public bool Equals(InlinesBvx other)
    {
        if (other == null)
        {
            return false;
        }
        if (Items == null && other.Items == null)
        {
            return true;
        }
        if (Items == null || other.Items == null)
        {
            return false;
        }
        // Two loops against three fail here before any loop comparison runs.
        if (Items.Count != other.Items.Count)
        {
            return false;
        }
        // Each loop uses InlineBvx.Equals, so loop order is ignored and loop keys do not count.
        return Items.All(loop => other.Items.Any(otherLoop => loop.Equals(otherLoop)));
    }
}
