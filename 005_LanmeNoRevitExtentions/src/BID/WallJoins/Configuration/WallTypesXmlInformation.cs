using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.BID.WallJoins.Configuration
{
    /// <summary>
    /// The wall joins settings per wall type (read from WallJoinsManager.wallTypesXmlFileName): the gap
    /// a type's walls get and whether their joints may be opened. A type that is not listed keeps
    /// the general gap and may be unjoined.
    /// </summary>
    public class WallTypesXmlInformation
    {
        public List<WallTypeJoinsInformation> WallTypes = new List<WallTypeJoinsInformation>();

        public double GetGapDistanceForType(Wall wall, double defaultGapDistanceInFeet)
        {
            return Find(wall)?.GapDistanceInFeet ?? defaultGapDistanceInFeet;
        }

        public bool GetIfUnjoinIsAllowed(Wall wall)
        {
            return Find(wall)?.UnjoinAllowed ?? true;
        }

        private WallTypeJoinsInformation Find(Wall wall)
        {
            string typeName = wall.WallType?.Name;
            return WallTypes.FirstOrDefault(x => x.TypeName == typeName);
        }
    }
}
