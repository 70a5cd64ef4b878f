// Stands in for Revit's Autodesk.Revit.DB.Definitions: the definitions of a shared parameter group.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Definitions : IEnumerable<Definition>
    {
        private readonly DefinitionGroup _group;
        private readonly List<Definition> _items = new List<Definition>();

        internal Definitions(DefinitionGroup group) { _group = group; }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public Definition get_Item(string name) => _items.FirstOrDefault(d => d.Name == name);

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Definition this[string name] => get_Item(name);

        public bool Contains(Definition definition) => _items.Contains(definition);

        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (get_Item(options.Name) != null) throw new Autodesk.Revit.Exceptions.ArgumentException("A definition with this name exists.");
            ExternalDefinition definition = new ExternalDefinition(options.Name, options.Type, options.GUID ?? System.Guid.NewGuid())
            {
                Description = options.Description ?? string.Empty,
                Visible = options.Visible,
                UserModifiable = options.UserModifiable,
                OwnerGroup = _group,
            };
            _items.Add(definition);
            _group.File?.Save();
            return definition;
        }

        public IEnumerator<Definition> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
