/*
 * Extension methods on a parsed element that read Revit parameters and geometry, and that keep
 * per-element data in the AdditionalCachedProperties dictionary under fixed string keys. Getters
 * check that the dictionary and key exist and fall back to null or to a fresh empty list. Setters
 * write straight into the dictionary, so they throw if it is null. Two search helpers query the
 * element's document for neighbours inside a box built around the beam's bounding planes.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.Extensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    public static class ParsedBeamExtentionMethods
    {
        public static double b(this IParsedElement parsedElement) => parsedElement.E.GetB();
        public static double h(this IParsedElement parsedElement) => parsedElement.E.GetBeamD();
        public static XYZ LoctionLineDirection(this IParsedElement parsedElement) => parsedElement.LC_by_Solids.GetVectorOfCurve();
        /// <summary>
        /// Endpoint index 0 is the start and index 1 is the end of the location curve derived from
        /// the solids.
        /// </summary>
        public static XYZ Start_P_by_Solids(this IParsedElement parsedElement) => CurveUtils.GetEndPoint(parsedElement.LC_by_Solids, 0);
        public static XYZ End_P_by_Solids(this IParsedElement parsedElement) => CurveUtils.GetEndPoint(parsedElement.LC_by_Solids, 1);
        public static string BeamCNCPartNameOrId(this IParsedElement parsedElement) => parsedElement.E.GetCNCPartNameOrId();
        public static string BeamCNCPartNumberOrId(this IParsedElement parsedElement) => parsedElement.E.GetCNCPartNumberOrId();
        public static string BeamCNCPartNumber(this IParsedElement parsedElement) => parsedElement.E.GetParameterValueString("CNC Part Number");
        /// <summary>
        /// Prefers a numeric "CNC Part Number" and otherwise uses the element id. For example,
        /// "123" gives 123, while a blank value or "A12" gives the element id.
        /// </summary>
        public static long BeamCNCPartNumberOrIdInteger(this IParsedElement parsedElement) 
        {
            try
            {
                long id = parsedElement.E.Id.IntOrLong();
                string val = parsedElement.E.GetParameterValueString("CNC Part Number");
                if(!string.IsNullOrWhiteSpace(val) && !long.TryParse(val, out id))
                {
                    // A failed TryParse overwrites id with 0, so the element id has to be assigned
                    // again.
                    id = parsedElement.E.Id.IntOrLong();
                }
                return id;
            }
            catch
            {
                // Any exception while reading the parameter falls back to the element id.
                return parsedElement.E.Id.IntOrLong();
            }
        }
        /// <summary>
        /// Unlike the method above, a blank parameter gives -1 and an exception also gives -1. Only
        /// a non-blank, non-numeric value falls back to the element id.
        /// </summary>
        public static long BeamCNCPartNumberAsInt(this IParsedElement parsedElement)
        {
            try
            {
                long id = -1;
                string val = parsedElement.E.GetParameterValueString("CNC Part Number");
                if(!string.IsNullOrWhiteSpace(val) && !long.TryParse(val, out id))
                {
                    id = parsedElement.E.Id.IntOrLong();
                }
                return id;
            }
            catch
            {
                return -1;
            }
        }
        public static string FramingMemberType(this IParsedElement parsedElement) => parsedElement.E.GetParameterValueString("Framing Member Type");
        public static string FramingMember(this IParsedElement parsedElement) => parsedElement.E.GetParameterValueString("Framing Member");
        /// <summary>
        /// The built-in column location mark wins, and the shared parameter "FM HostMemberSortMark"
        /// is read only when that mark is null or whitespace.
        /// </summary>
        public static string  HostMark(this IParsedElement parsedElement) 
        {
            string res = parsedElement.E.GetParameterValueString(BuiltInParameter.COLUMN_LOCATION_MARK);
            if (string.IsNullOrWhiteSpace(res))
            {
                res = parsedElement.E.GetParameterValueString("FM HostMemberSortMark");
            }
            return res;
        }

        public static List<MarkingInfo> BeamMarkings(this IParsedElement parsedElement)
        {
            // The `as` cast gives null if something other than a List<MarkingInfo> was stored
            // under "Markings".
            if (parsedElement.AdditionalCachedProperties?.ContainsKey("Markings") ?? false)
            {
                return parsedElement.AdditionalCachedProperties["Markings"] as List<MarkingInfo>;
            }
            else
            {
                // The new empty list is not stored, so items added to it are not kept on the
                // element.
                return new List<MarkingInfo>();
            }
        }

        public static void BeamMarkings(this IParsedElement parsedElement, List<MarkingInfo> markings )
        {
            // A null argument is stored as an empty list, so the getter never sees null from this
            // setter.
            if(markings == null)
            {
                markings = new List<MarkingInfo>();
            }
            parsedElement.AdditionalCachedProperties["Markings"] = markings;
        }

        public static FrameVectorBase FrameVectors(this IParsedElement parsedElement)
        {
            if ((parsedElement.AdditionalCachedProperties?.ContainsKey("FrameVectors") ?? false) && parsedElement.AdditionalCachedProperties["FrameVectors"] != null)
            {
                return parsedElement.AdditionalCachedProperties["FrameVectors"] as FrameVectorBase;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike BeamMarkings, a null value is stored as is; the getter then reports it as absent
        /// by returning null.
        /// </summary>
        public static void FrameVectors(this IParsedElement parsedElement, FrameVectorBase frameVectors)
        {
            parsedElement.AdditionalCachedProperties["FrameVectors"] = frameVectors;
        }

        /// <summary>
        /// The start, end and beam connector lists use separate keys; a missing or null entry gives
        /// an uncached empty list.
        /// </summary>
        public static List<Element> DetailsOnStart(this IParsedElement parsedElement)
        {
            if ((parsedElement.AdditionalCachedProperties?.ContainsKey("StructuralConnectorsOnStart") ?? false) && parsedElement.AdditionalCachedProperties["StructuralConnectorsOnStart"] != null)
            {
                return parsedElement.AdditionalCachedProperties["StructuralConnectorsOnStart"] as List<Element>;
            }
            else
            {
                return new List<Element>();
            }
        }
        public static List<Element> DetailsOnEnd(this IParsedElement parsedElement)
        {
            if ((parsedElement.AdditionalCachedProperties?.ContainsKey("StructuralConnectorsOnEnd") ?? false) && parsedElement.AdditionalCachedProperties["StructuralConnectorsOnEnd"] != null)
            {
                return parsedElement.AdditionalCachedProperties["StructuralConnectorsOnEnd"] as List<Element>;
            }
            else
            {
                return new List<Element>();
            }
        }
        public static void DetailsOnStart(this IParsedElement parsedElement, List<Element> structuralConnectors)
        {
            parsedElement.AdditionalCachedProperties["StructuralConnectorsOnStart"] = structuralConnectors;
        }
        public static void DetailsOnEnd(this IParsedElement parsedElement, List<Element> structuralConnectors)
        {
            parsedElement.AdditionalCachedProperties["StructuralConnectorsOnEnd"] = structuralConnectors;
        }

        public static List<Element> DetailsOnBeam(this IParsedElement parsedElement)
        {
            if ((parsedElement.AdditionalCachedProperties?.ContainsKey("StructuralConnectorsOnBeam") ?? false) && parsedElement.AdditionalCachedProperties["StructuralConnectorsOnBeam"] != null)
            {
                return parsedElement.AdditionalCachedProperties["StructuralConnectorsOnBeam"] as List<Element>;
            }
            else
            {
                return new List<Element>();
            }
        }

        public static void DetailsOnBeam(this IParsedElement parsedElement, List<Element> structuralConnectorsOnEnds)
        {
            parsedElement.AdditionalCachedProperties["StructuralConnectorsOnBeam"] = structuralConnectorsOnEnds;
        }

        /// <summary>
        /// Builds a box from the start of TableFenceL to the end of BoardTopOpositeFenceL, widened
        /// outward along the Left and Right normals. It returns every other element in the document
        /// whose bounds intersect it, or an empty list on any exception.
        /// </summary>
        public static List<Element> FindElementsByBeamBoundingBox(this IParsedElement parsedElement)
        { 
            try { 
            // The widening distance is the larger of the solid height and width; for example, H
            // 0.3 and W 0.5 give 0.5.
            double zzDirOffsetToFindIn = new List<double>() { parsedElement.H_by_Solids, parsedElement.W_by_Solids }.Max();
            XYZ dp1 = parsedElement.BP.TableFenceL.GetEndPoint(0) + parsedElement.BP.Left.Normal * zzDirOffsetToFindIn; ;
            XYZ dp2 = parsedElement.BP.BoardTopOpositeFenceL.GetEndPoint(1) + parsedElement.BP.Right.Normal * zzDirOffsetToFindIn;
            // Both corners are passed by reference, so the helper may rewrite them before they
            // become the Outline's minimum and maximum.
            BoundingBoxUtils.FixBBoxMinMax(ref dp1, ref dp2);
            var bbox = new BoundingBoxIntersectsFilter(new Outline(dp1, dp2));
            // The beam itself is excluded so it never appears among its own neighbours.
            return new FilteredElementCollector(parsedElement.E.Document).WherePasses(bbox).Excluding(new List<ElementId>() { parsedElement.E.Id }).ToElements().ToList();

            }
            catch { }
            return new List<Element>();
        }

        /// <summary>
        /// Narrows the bounding-box hits to elements whose location point lies inside the beam's
        /// bounding planes, using a tolerance of 0.017.
        /// </summary>
        public static List<Element> FindElementsByLocationPointInsideBoundary(this IParsedElement parsedElement)
        {
            try
            {
                List<Element> elementsByBBox = parsedElement.FindElementsByBeamBoundingBox();

                if(!elementsByBBox.IsNullOrEmptyIList())
                {
                    // Any exception thrown while checking any element discards all results, and
                    // the method returns an empty list.
                    return    elementsByBBox.FindAll(e => parsedElement.BP.IsPointInside(e.GetLocationPointPoint(), true, 0.017));
                }
            }
            catch { }
            return new List<Element>();
        }
    }
}
