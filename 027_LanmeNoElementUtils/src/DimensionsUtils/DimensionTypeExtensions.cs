using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.DimensionsUtils
{
    /// <summary>
    /// Represents a type of dimension in Autodesk Revit.
    /// </summary>
    /// <remarks>
    /// This class contains methods for working with dimension types in Revit.
    /// </remarks>
    public static class DimensionTypeExtensions
    {
        /// <summary>
        /// Gets the snap distance for a dimension type.
        /// </summary>
        /// <param name="dimensionType">The dimension type.</param>
        /// <returns>The snap distance.</returns>
        public static double GetSnapDistance(this DimensionType dimensionType)
        {
            return ParameterUtilsAc.GetParameterValueAsDouble(dimensionType, BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST, 0d);
        }
    }
}
