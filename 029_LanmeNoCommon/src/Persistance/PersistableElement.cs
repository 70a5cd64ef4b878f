/*
 * A model element (a level, most often) as stored in a configuration: its id, name and unique id, kept when
 * the configuration is saved and compared by unique id. Special entries (an unlimited start or end) carry ids and
 * unique ids of their own. Written from 007's callers.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Common.Persistance
{
    public class PersistableElement
    {
        public PersistableElement()
        {
        }

        public PersistableElement(Element element)
        {
            Id = element.Id.Value;
            Name = element.Name;
            Uid = element.UniqueId;
        }

        public long Id { get; set; }

        public string Name { get; set; }

        public string Uid { get; set; }

        public override bool Equals(object obj) => obj is PersistableElement other && string.Equals(Uid, other.Uid, StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => (Uid ?? "").ToUpperInvariant().GetHashCode();

        public override string ToString() => Name;
    }
}
