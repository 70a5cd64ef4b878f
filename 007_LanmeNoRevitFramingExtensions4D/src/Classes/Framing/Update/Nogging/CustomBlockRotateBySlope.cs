/*
 * Builds placement functions that take a join item and its profile dimensions B and H and return
 * the distance a block occupies in a target direction, choosing B or H by the item's Rotate90
 * flag. The first two factories capture the frame's x and y axes and correct for a sloped x axis.
 * The third converts a single dimension from the roof normal direction to vertical. Callers keep
 * the returned lambdas and evaluate them later, once per join item.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public static class CustomBlockRotateBySlope
    {
        /// <summary>
        /// The axes are captured now, and the geometry helpers run each time the returned lambda is
        /// invoked.
        /// </summary>
        public static Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> YPlaceByRoofNormalButElementsRotatedAsZ(
            XYZ xAxis,
            XYZ yAxis)
        {
            return (itemInJoin, fs) =>
            {
                // When xAxis already lies in the z=0 plane there is no slope to correct, so the
                // raw profile depth is returned: B if the item is turned 90 degrees, otherwise H.
                if (xAxis.GetXYZWithZ(0).Normalize().IsVectorsEqualAnySide(xAxis))
                {
                    if (itemInJoin.JoinItemDefinition.Rotate90)
                    {
                        return fs.B;
                    }
                    else
                    {
                        return fs.H;
                    }
                }

                var applyTo = 0.0;
                //xAxis.GetXYZWithZ(0).Normalize() -here is projection of window bottom to plane z=0, and then normalization, so it lies at plane z=0
                if (itemInJoin.JoinItemDefinition.Rotate90)
                {
                    // Sloped case: take half the facing dimension, add the other half-dimension
                    // carried from the horizontal projection onto the sloped xAxis, and double the
                    // sum to get a full extent. For a rotated item B is the facing dimension and H
                    // the carried one.
                    applyTo = (fs.B / 2 +
                               (fs.H / 2).ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(
                                   xAxis.GetXYZWithZ(0).Normalize(), xAxis)) * 2;
                }
                else
                {
                    applyTo = (fs.H / 2 +
                               (fs.B / 2).ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(
                                   xAxis.GetXYZWithZ(0).Normalize(), xAxis)) * 2;
                }


                // The extent, measured vertically, is converted into a distance along yAxis.
                return applyTo.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(XYZ.BasisZ, yAxis);
            };
        }



        /// <summary>
        /// For the same axes, its body computes exactly what
        /// YPlaceByRoofNormalButElementsRotatedAsZ computes.
        /// </summary>
        public static Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> YPlaceByZ(XYZ xAxis,
            XYZ yAxis)
        {
            return (itemInJoin, fs) =>
            {
                if (xAxis.GetXYZWithZ(0).Normalize().IsVectorsEqualAnySide(xAxis))
                {
                    if (itemInJoin.JoinItemDefinition.Rotate90)
                    {
                        return fs.B;
                    }
                    else
                    {
                        return fs.H;
                    }
                }

                var applyTo = 0.0;

                //xAxis.GetXYZWithZ(0).Normalize() -here is projection of window bottom to plane z=0, and then normalization, so it lies at plane z=0
                if (itemInJoin.JoinItemDefinition.Rotate90)
                {
                    applyTo = (fs.B / 2 +
                               (fs.H / 2).ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(
                                   xAxis.GetXYZWithZ(0).Normalize(), xAxis)) * 2;
                }
                else
                {
                    applyTo = (fs.H / 2 +
                               (fs.B / 2).ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(
                                   xAxis.GetXYZWithZ(0).Normalize(), xAxis)) * 2;
                }


                return applyTo.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(XYZ.BasisZ, yAxis);
            };
        }

        public static Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double>
            YPlaceVerticallyAsRotatedByRoofNormal(
                XYZ roofNormal)
        {
            return (itemInJoin, fs) =>
            {
                
                if (!itemInJoin.JoinItemDefinition.Rotate90)
                {
                    // Unrotated items use H and rotated items use B, the same pairing as the other
                    // factories, but with no horizontal-axis check. The distance is converted from
                    // the roofNormal direction to the Z axis.
                    return fs.H.ConvertDistanceInSrcVectorToDistanceInDestVector(roofNormal, XYZ.BasisZ);
                }
                else
                {
                    return fs.B.ConvertDistanceInSrcVectorToDistanceInDestVector(roofNormal, XYZ.BasisZ);
                }
            };
        }
    }

}
