// Stands in for Revit's Autodesk.Revit.DB.MEPSystem: a system holding the connectors added to it;
// its elements are the owners of those connectors.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class MEPSystem : Element
    {
        private readonly List<Connector> _members = new List<Connector>();

        public MEPSystem() { ConnectorManager = new ConnectorManager(this); }

        /// <summary>Stand-in: settable, so a test can name the equipment the system starts at.</summary>
        public FamilyInstance BaseEquipment { get; set; }

        /// <summary>The system's own connectors; the stand-in gives it none.</summary>
        public ConnectorManager ConnectorManager { get; }

        public bool IsEmpty => _members.Count == 0;

        public ElementSet Elements
        {
            get
            {
                ElementSet set = new ElementSet();
                foreach (Element owner in _members.Select(c => c.Owner).Distinct()) set.Insert(owner);
                return set;
            }
        }

        public void Add(ConnectorSet connectors)
        {
            foreach (Connector connector in connectors)
            {
                connector.MEPSystem?._members.Remove(connector);
                connector.MEPSystem = this;
                _members.Add(connector);
            }
        }

        public void Remove(ICollection<ElementId> elementIds)
        {
            foreach (Connector connector in _members.Where(c => elementIds.Contains(c.Owner.Id)).ToList())
            {
                connector.MEPSystem = null;
                _members.Remove(connector);
            }
        }
    }
}
