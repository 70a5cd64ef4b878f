/*
 * Static helpers that pick one point-element pair from a list by a Location setting, build
 * geometry options at the active view's detail level, pick the lowest or highest planar face by
 * origin height, and map a LayoutDirection to a Justification. No state is shared between them;
 * the Auto case of the pair selection relies on GetMostPoint.
 */
using PointAndElement = LanmeNo.ElementUtils.StorageClasses.PointAndElement;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using VectorUtils = LanmeNo.Geometry.VectorUtils;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

using LanmeNo.Revit.Extentions;
using LanmeNo.Utilities;
using LanmeNo.CollectionExtensions;



namespace LanmeNo.Revit.InsertExtensions
{
    /// <summary>
    /// Only the constructor is an instance member; all helpers are static.
    /// </summary>
    public class InsertElementByFace
    {
        public  InsertElementByFace() {}

        #region GetPointAndElement

        //Returns Most point
        public static XYZ GetMostPoint(XYZ point, List<XYZ> points,Curve curve)
        {
            // Measures from a Line's Origin, or from the start point of any other curve, and
            // returns the farthest point. Distances are sorted ascending and the last is taken, so
            // distances 2, 5, 3 return the point at 5. An empty list or any exception gives null.
            try
            {
                Line line = curve as Line;
                return points.Select(item => new
                {
                    item,
                    dist = (line != null ? line.Origin : curve.GetEndPoint(0)).DistanceTo(item)
                }).OrderBy(a=>a.dist).Select(a=>a.item).LastOrDefault();
            }
            catch (Exception)
            {

            }
            return null;
        }

        //Returns FamilyInstance Side PointAndElement
        public static PointAndElement GetFamilyInstanceSidePointAndElement(XYZ point, Location location, List<PointAndElement> pointAndElementList,Curve c, Element mainElement)
        {
            // Auto takes the point GetMostPoint rates farthest, Start the first entry, End the
            // last, and any other value the entry nearest to point. Points are matched back with
            // ==, so the first match wins. An empty list gives null.
            PointAndElement pointAndElement;
            List<XYZ> points = new List<XYZ>();
            foreach (var item in pointAndElementList)
            {
                points.Add(item.Point);
            }
            if (location == Location.Auto)
            {
                XYZ nearestPoint = InsertElementByFace.GetMostPoint(point, points,c);
                pointAndElement = pointAndElementList.Find(x => x.Point == nearestPoint);
            }
            else if (location == Location.Start)
            {
                pointAndElement = pointAndElementList.FirstOrDefault();
            }
            else if (location == Location.End)
            {
                pointAndElement = pointAndElementList.LastOrDefault();
            }
            else   //Closest Side
            {
                XYZ nearestPoint = PointUtils.GetNearestPoint(point, points);
                pointAndElement = pointAndElementList.Find(x => x.Point == nearestPoint);
            }
            return pointAndElement;
        }
        #endregion GetPointAndElement

        #region GetDetailLevelGeomtry
        //Returns Element Options
        public static Options GetDetailLevelOptions(Element element)
        {
            Options options = new Options();
            // References are computed, the detail level is read from the document's active view,
            // and non-visible objects are left out of the returned options.
            Options geomOptions = element.Document.Application.Create.NewGeometryOptions();
            geomOptions.ComputeReferences = true;
            geomOptions.DetailLevel = element.Document.ActiveView.DetailLevel;
            geomOptions.IncludeNonVisibleObjects = false;
            return geomOptions;
        }
        #endregion GetDetailLevelGeomtry

        //Returns the lower or Upper the Face 
        public static PlanarFace GetLowerFace(List<PlanarFace> faces, bool top, ElementGeometryType oElementGeometryType)
        {
            // With top true the face with the highest origin Z is kept, otherwise the lowest. A
            // later face within 0.001 of the best also takes over. For example, in a bottom search
            // with best 1.0, a face at 1.0005 passes 0.9995 < 1.0 and wins. A null or empty list,
            // or any exception, gives null.
            PlanarFace returnValue = null;
            try
            {
                if (
                    CollectionUtils.IsNullOrEmptyIList(faces) == false //NotEmpty
                    )
                {
                    // The start value sits at the opposite extreme, so the first face always wins
                    // the first comparison.
                    double val = double.MaxValue;
                    if (top) val = double.MinValue;

                    for (int i = 0; i <= faces.Count - 1; i++)
                    {
                        PlanarFace pface = null;

                        // pface is set only for Solid and SolidsUnion; for any other geometry type
                        // the chosen face is recorded as null.
                        if (oElementGeometryType == ElementGeometryType.Solid
                            || oElementGeometryType == ElementGeometryType.SolidsUnion)
                        {
                            pface = faces[i];
                        }

                        double originZ = faces[i].Origin.Z;
                        if (top)
                        {
                            if (originZ + 0.001 > val)
                            {
                                returnValue = pface; val = originZ;
                            }
                        }
                        else
                        {
                            if (originZ - 0.001 < val)
                            {
                                returnValue = pface; val = originZ;
                            }
                        }
                    }

                }

            }
            catch (Exception)
            {
                returnValue = null;
            }
            return returnValue;
        }

        //Set Justification
        public static Justification SetJustification(LayoutDirection layoutDirection)
        {
            // Axis, Bottom, Center and Right map to the Justification of the same name; every
            // other LayoutDirection becomes Left.
            if (layoutDirection == LayoutDirection.Axis)
            {
                return Justification.Axis;
            }
            else if (layoutDirection == LayoutDirection.Bottom)
            {
                return Justification.Bottom;
            }
            else if (layoutDirection == LayoutDirection.Center)
            {
                return Justification.Center;
            }
            else if(layoutDirection == LayoutDirection.Right)
            {
                return Justification.Right;
            }
            else
            {
                return Justification.Left;
            }
        }
    }
}
