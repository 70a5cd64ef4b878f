// Stands in for Revit's Autodesk.Revit.DB.DefinitionGroups: the groups of a shared parameter file.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        private readonly DefinitionFile _file;

        internal DefinitionGroups(DefinitionFile file) { _file = file; }

        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();

        public int Size => _groups.Count;

        public bool IsEmpty => _groups.Count == 0;

        public DefinitionGroup get_Item(string name) => _groups.FirstOrDefault(g => g.Name == name);

        public DefinitionGroup Create(string name)
        {
            if (get_Item(name) != null) throw new Autodesk.Revit.Exceptions.ArgumentException("A group with this name exists.");
            DefinitionGroup group = new DefinitionGroup(name) { File = _file };
            _groups.Add(group);
            _file?.Save();
            return group;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() => _groups.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public DefinitionGroup this[string name] => get_Item(name);
    }
}
