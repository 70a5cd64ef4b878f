/*
 * Describes a sub-frame: its frame layer module, its member list, its bounding planes and its
 * corner points. BoundingL, BoundingH and BoundingThickness are recomputed from BP on every read,
 * so BP must be assigned before any of them is accessed. The corner points are plain properties
 * that nothing here sets.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using System.Collections.Generic;

using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.BimCore;
using LanmeNo.Geometry.Models;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class SubFrameM
    {
        public FrameLayerModule SubFrame { get; set; }
        public List<MemberM> Members { get; set; }
        public BoundingPlanes BP { get; set; }
        /// <summary>
        /// Each extent projects one plane's origin onto the opposite plane and measures the gap,
        /// which is never negative. For example, Left origin (0,0,0) projected onto a Right plane
        /// at x = 3 gives (3,0,0), so the extent is 3.
        /// </summary>
        public double BoundingL { get => BP.Left.Origin.DistanceTo(BP.Right.PointProjectionOnPlane(BP.Left.Origin)); }
        public double BoundingH { get => BP.Bottom.Origin.DistanceTo(BP.Top.PointProjectionOnPlane(BP.Bottom.Origin)); }
        public double BoundingThickness { get => BP.Back.Origin.DistanceTo(BP.Front.PointProjectionOnPlane(BP.Back.Origin)); }
        /// <summary>
        /// Each corner has a plain point and a byFrameBP point, and both stay null until a caller
        /// assigns them.
        /// </summary>
        public XYZ BLP { get; set; }
        public XYZ BLPbyFrameBP { get; set; }
        public XYZ TLP { get; set; }
        public XYZ TLPbyFrameBP { get; set; }
        public XYZ BRP { get; set; }
        public XYZ BRPbyFrameBP { get; set; }
        public XYZ TRP { get; set; }
        public XYZ TRPbyFrameBP { get; set; }
    }
}
