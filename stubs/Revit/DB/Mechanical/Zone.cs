// Stands in for Revit's Autodesk.Revit.DB.Mechanical.Zone: an HVAC zone and its spaces.
using System.Linq;

namespace Autodesk.Revit.DB.Mechanical
{
    public class Zone : Element
    {
        private readonly SpaceSet _spaces = new SpaceSet();

        /// <summary>The level's zone that holds the spaces no other zone holds.</summary>
        public bool IsDefaultZone { get; set; }

        public Phase Phase { get; set; }

        public SpaceSet Spaces
        {
            get
            {
                var copy = new SpaceSet();
                foreach (Space space in _spaces) copy.Insert(space);
                return copy;
            }
        }

        /// <summary>Moves the spaces into this zone, out of the zone that held them.</summary>
        public bool AddSpaces(SpaceSet spaces)
        {
            foreach (Space space in spaces.ToList())
            {
                if (space.Zone != null && space.Zone != this) space.Zone._spaces.Erase(space);
                _spaces.Insert(space);
                space.Zone = this;
            }
            return true;
        }

        /// <summary>Takes the spaces out of this zone; they are left in no zone.</summary>
        public bool RemoveSpaces(SpaceSet spaces)
        {
            foreach (Space space in spaces.ToList())
            {
                if (_spaces.Erase(space) && space.Zone == this) space.Zone = null;
            }
            return true;
        }
    }
}
