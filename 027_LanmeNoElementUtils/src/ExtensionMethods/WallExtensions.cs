/*
 * Decides whether a parameter belongs to a fixed set of wall-constraint built-in parameters, such
 * as base constraint, offsets, height and attachment.
 */
using LanmeNo.LoggingUtility;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class WallExtensions
    {
        public static bool IsWallConstrainsParameter(this Parameter p)
        {
            bool isWallConsrainsParameter = false;
            try
            {
                // Any exception from GetBuiltInParameterEnum is treated as not a constraint
                // parameter.
                isWallConsrainsParameter = WallConsrainsParameters.Any(x => x == p.GetBuiltInParameterEnum());
            }
            catch
            {

            }
            return isWallConsrainsParameter;
        }

        /// <summary>
        /// This is a public mutable static list, so entries added or removed elsewhere change what
        /// IsWallConstrainsParameter reports.
        /// </summary>
        public static List<BuiltInParameter> WallConsrainsParameters = new List<BuiltInParameter>()
        {
            BuiltInParameter.WALL_KEY_REF_PARAM,
            BuiltInParameter.WALL_BASE_CONSTRAINT,
            BuiltInParameter.WALL_BASE_OFFSET,
            BuiltInParameter.WALL_BOTTOM_IS_ATTACHED,
            BuiltInParameter.WALL_BOTTOM_EXTENSION_DIST_PARAM,
            BuiltInParameter.WALL_HEIGHT_TYPE,
            BuiltInParameter.WALL_USER_HEIGHT_PARAM,
            BuiltInParameter.WALL_TOP_OFFSET,
            BuiltInParameter.WALL_TOP_IS_ATTACHED,
            BuiltInParameter.WALL_TOP_EXTENSION_DIST_PARAM,
            BuiltInParameter.WALL_ATTR_ROOM_BOUNDING,
            BuiltInParameter.RELATED_TO_MASS
        };
    }
}
