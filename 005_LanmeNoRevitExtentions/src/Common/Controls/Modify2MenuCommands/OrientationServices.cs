/*
 * Works out which way walls, doors and windows face relative to project north and turns that into
 * compass labels stored in string parameters. CalculateAngleToNorth finds a horizontal orientation
 * vector, either from the wall itself, from hand and facing directions for inserts on roofs or
 * face walls, or by recursing to the host wall or parent component. It then measures the angle
 * from +Y about Z and adds the project position angle. Angles are radians, with NaN meaning no
 * orientation was found. The mapping methods turn an angle into an 8- or 16-point Orientation, and
 * the Save, Get and Calculate methods chain these steps and translate the result.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.TreeListViewControl;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public class OrientationServices
    {
        /// <summary>
        /// Used only by GetElementOrientation, to check that the element has a string parameter
        /// with this name.
        /// </summary>
        const string OrientationParameterName = "Orientation";
        #region OrientationFunctions
        /// <summary>
        /// orientationVector is assigned only when a vector is found; recursive calls pass the same
        /// reference, so a host's or parent's vector ends up in it.
        /// </summary>
        public static double CalculateAngleToNorth(Element element, ref XYZ orientationVector)
        {
            FamilyInstance fi = element as FamilyInstance;

            XYZ northVector = new XYZ(0, 1, 0);
            XYZ vertVector = new XYZ(0, 0, 1);
            double angleToNorth = double.NaN;

            XYZ elementOrientation = null;

            if (fi != null)
            {

                // && binds tighter than ||, so this reads as (host exists and is a roof) or host
                // is a FaceWall.
                if (fi.Host != null && fi.Host.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Roofs ||
                    fi.Host is FaceWall)
                {
                    var lp = (LocationPoint)fi.Location;
                    XYZ orientationOnHost = null;
                    //
                    // Обчислення вектора просторової орієнтації для вікон та дверей, що встановлені на дахах та на стінах за гранню
                    //
                    if (fi.HandFlipped)
                    {
                        // The orientation is hand × facing, with hand negated when the instance is
                        // hand-flipped and the product negated below when it is facing-flipped.
                        orientationOnHost = (fi.HandOrientation * -1).CrossProduct(fi.FacingOrientation);
                    }
                    else
                    {
                        orientationOnHost = fi.HandOrientation.CrossProduct(fi.FacingOrientation);
                    }
                    if (fi.FacingFlipped)
                    {
                        orientationOnHost *= -1;
                    }
                    elementOrientation = orientationOnHost;
                }
                else
                {
                    if (fi.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors ||
                        fi.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                    {
                        if (fi.Host != null && fi.Host.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Walls)
                        {
                            return CalculateAngleToNorth(fi.Host, ref orientationVector);
                        }
                    }
                    // Any instance hosted on a wall takes the wall's orientation; an unhosted
                    // nested instance takes its parent's.
                    if (fi.Host != null && fi.Host.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Walls)
                    {
                        return CalculateAngleToNorth(fi.Host, ref orientationVector);
                    }
                    else if (fi.SuperComponent != null)
                    {
                        return CalculateAngleToNorth(fi.SuperComponent, ref orientationVector);
                    }
                }
            }
            else if (element is Wall)
            {
                try
                {
                    // If reading Orientation throws, the vector stays null and NaN is returned;
                    // elements that are neither family instances nor walls also get NaN.
                    elementOrientation = ((Wall)element).Orientation;
                }
                catch { }

            }

            if (elementOrientation != null)
            {
                orientationVector = elementOrientation;
                // AngleOnPlaneTo gives a counterclockwise angle in [0, 2π), and the project
                // position angle rotates it toward true north. The single subtraction moves angles
                // between π and 2π down to negative values, so west is positive and east negative.
                // Example: (1,0,0) gives 3π/2, which becomes -π/2.
                angleToNorth = northVector.AngleOnPlaneTo(elementOrientation, vertVector);
                double angleCorrection = LocationUtils.GetProjectPositionForPoint(element.Document, new XYZ(0, 0, 0)).Angle;
                angleToNorth += angleCorrection;
                if (angleToNorth > Math.PI)
                {
                    angleToNorth -= 2 * Math.PI;
                }
            }
            return angleToNorth;
        }

        /// <summary>
        /// Writes only to a writable string parameter, storing the translated label or an empty
        /// string when the label equals the text of Orientation.INVALID. Returns true once a write
        /// is made, and false on NaN, an unsuitable parameter or any exception.
        /// </summary>
        public static bool SaveElementOrientation(Element element, string parameterName)
        {
            bool retVal = false;
            try
            {
                XYZ orientationVector = null;
                double angleToNorth = CalculateAngleToNorth(element, ref orientationVector);
                if (!double.IsNaN(angleToNorth))
                {
                    Parameter targetParameter = element.GetParameter(parameterName);
                    if ((targetParameter != null) && (targetParameter.IsReadOnly == false) && (targetParameter.StorageType == StorageType.String))
                    {
                        string orientation = OrientationUtis.GetTranslated(OrientationServices.GetOrientationFromAngle(angleToNorth));
                        if (orientation != Orientation.INVALID.ToString())
                        {
                            targetParameter.Set(orientation);
                        }
                        else
                        {
                            targetParameter.Set(string.Empty);
                        }
                        retVal = true;
                    }
                }
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }
        /// <summary>
        /// Returns the translated 8-point label without writing anything, or null when the angle is
        /// NaN or the element lacks a string "Orientation" parameter. Exceptions are not caught
        /// here.
        /// </summary>
        public static string GetElementOrientation(Element element)
        {
            XYZ orientationVector = null;
            double angleToNorth = CalculateAngleToNorth(element, ref orientationVector);
            if (!double.IsNaN(angleToNorth))
            {
                Parameter targetParameter = element.GetParameter(OrientationParameterName);
                if ((targetParameter != null) && (targetParameter.StorageType == StorageType.String))
                {
                    return OrientationUtis.GetTranslated(OrientationServices.GetOrientationFromAngle(angleToNorth));
                }
            }
            return null;
        }

        /// <summary>
        /// The label follows the config's compass setting and is passed with the raw angle to
        /// config.FormatValue. The return value is whatever Parameter.Set reports, and read-only
        /// status is not checked first.
        /// </summary>
        public static bool CalculateElementOrientation(Element element, OrientationForm.CalculateOrientationConfig config, string parameterName)
        {
            try
            {
                XYZ orientationVector = null;
                double angleToNorth = CalculateAngleToNorth(element, ref orientationVector);
                if (!double.IsNaN(angleToNorth))
                {
                    Parameter targetParameter = element.GetParameter(parameterName);
                    if ((targetParameter != null) && (targetParameter.StorageType == StorageType.String))
                    {
                        string orientation = config.FormatValue(OrientationUtis.GetTranslated(OrientationServices.GetOrientationFromAngle(angleToNorth, config)), angleToNorth);
                        if (orientation != Orientation.INVALID.ToString())
                        {
                            return targetParameter.Set(orientation);
                        }
                        else
                        {
                            return targetParameter.Set(string.Empty);
                        }
                    }
                }
            }
            catch { }
            return false;
        }
        #endregion
        #region Services
        /// <summary>
        /// Divides the circle into eight 45° sectors centred on the compass points, with value
        /// measured in units of π/8. Example: 0.5 rad gives about 1.27, which is NW. Values at or
        /// beyond ±9 return INVALID.
        /// </summary>
        public static Orientation GetOrientationFromAngle(double angleToNorth)
        {
            double value = angleToNorth / (Math.PI / 8);
            if (-1 <= value && value < 1)
            {
                return Orientation.N;
            }
            if (1 <= value && value < 3)
            {
                return Orientation.NW;
            }
            if (3 <= value && value < 5)
            {
                return Orientation.W;
            }
            if (5 <= value && value < 7)
            {
                return Orientation.SW;
            }
            if (7 <= value && value < 9 || -9 < value && value <= -7)
            {
                return Orientation.S;
            }
            if (-7 < value && value <= -5)
            {
                return Orientation.SE;
            }
            if (-5 < value && value <= -3)
            {
                return Orientation.E;
            }
            if (-3 < value && value <= -1)
            {
                return Orientation.NE;
            }
            return Orientation.INVALID;
        }
        public static Orientation GetOrientationFromAngle(double angleToNorth, OrientationForm.CalculateOrientationConfig config)
        {
            // Point8 reuses the 8-sector mapping; otherwise the angle is turned into a clockwise
            // angle from north in [0, 2π).
            if (config.Compass == OrientationForm.CalculateOrientationConfig.CompasePointsKey.Point8) return OrientationServices.GetOrientationFromAngle(angleToNorth);
            double step = 2 * Math.PI / 16;
            double half = Math.PI / 16;

            double value = angleToNorth;
            if (value < 0)
            {
                value = -value;
            }
            else
            {
                value = 2 * Math.PI - value;
            }
            // Adding half a step centres each of the 16 sectors on its point before the ceiling
            // picks a 1-based index. Example: east, -π/2, becomes 9π/16, which is 4.5 steps and
            // gives 5. North, angle 0, becomes 2π + π/16, which gives 17 and wraps to 1.
            value += half;
            int result = (int)Math.Ceiling(Math.Abs(value / step));
            if (result > 16)
            {
                result = 1;
            }
            return (Orientation)result;
        }
        /// <summary>
        /// True only when the list is non-empty and every element is in the active UI document, has
        /// a category, and is a wall, window or door; the first failing element returns false at
        /// once.
        /// </summary>
        public static bool SetWriteOrientationMenu(List<Element> elements, UIApplication uiApp)
        {
            int goodCount = 0;
            foreach (var el in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, (el.Document)))
                {
                    return false;
                }
                if (el.Category == null) return false;
                if (el.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Walls ||
                    el.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows ||
                    el.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                {
                    goodCount++;
                }
            }
            if (goodCount == elements.Count && goodCount != 0)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
