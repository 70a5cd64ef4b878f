/*
 * Gets the cut size of an opening element and finds the wall or other host object it sits in.
 */
using Autodesk.Revit.DB;
using System;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class OpeningUtilities
    {
        /// <summary>
        /// Width and height are reset to 0 first, so they stay 0 if every lookup fails or throws.
        /// </summary>
        public static void GetWidthAndHeight(FamilyInstance oFamilyInstance, ref double width, ref double height)
        {
            width = 0;
            height = 0;
            try
            {
                BeamUtils.GetWidthAndHeight(oFamilyInstance, ref width, ref height);
                // Parameters are read only when the beam-style lookup gives zero for both values.
                if (DoubleUtilities.IsDoublesEqual(width, 0) && DoubleUtilities.IsDoublesEqual(height, 0))
                {
                    var param = ParameterUtilsAc.GetParameter(oFamilyInstance, "d");
                    if (param != null && param.HasValue && param.StorageType == StorageType.Double)
                    {
                        width = height = param.AsDouble();
                    }
                    // Read after "d", so a valid "D" value overrides it.
                    param = ParameterUtilsAc.GetParameter(oFamilyInstance, "D");
                    if (param != null && param.HasValue && param.StorageType == StorageType.Double)
                    {
                        width = height = param.AsDouble();
                    }
                    // The offset is added on both sides: with D = 0.5 and Cut Offset = 0.1, width
                    // and height both become 0.7.
                    var cutParam = ParameterUtilsAc.GetParameter(oFamilyInstance, "Cut Offset");
                    if (cutParam != null && cutParam.HasValue && cutParam.StorageType == StorageType.Double)
                    {
                        width += (cutParam.AsDouble() * 2);
                        height += (cutParam.AsDouble() * 2);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Only family instances and Opening elements are handled; any other element, or a host
        /// that is not a HostObject, gives null.
        /// </summary>
        public static HostObject GetHostObjectFromOpening(Element opening)
        {
            HostObject wallFestAndHostInfo = null;
            if (opening is FamilyInstance)
            {
                wallFestAndHostInfo = (opening as FamilyInstance)?.Host as HostObject;
            }
            if (opening is Autodesk.Revit.DB.Opening)
            {
                wallFestAndHostInfo = (opening as Autodesk.Revit.DB.Opening).Host as HostObject;
            }
            return wallFestAndHostInfo;
        }
    }
}
