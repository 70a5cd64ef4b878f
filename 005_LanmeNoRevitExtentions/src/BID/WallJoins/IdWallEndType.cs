using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.WallUtils;

namespace LanmeNo.Revit.Extentions.BID.WallJoins
{
    /// <summary>
    /// One end of a wall that a wall end was joined to: the wall's id and which of its ends
    /// (Midlle for a T joint onto the wall's side). Kept as XML in the wall's joins information.
    /// </summary>
    public class IdWallEndType
    {
        public long IdValue;
        public WallEndType EndType;

        public IdWallEndType() { }

        public IdWallEndType(ElementId id, WallEndType endType)
        {
            IdValue = id.Value;
            EndType = endType;
        }

        public Wall GetWall(Document doc)
        {
            return WallUtilities.GetWall(new ElementId(IdValue), doc);
        }
    }
}
