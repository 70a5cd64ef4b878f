/*
 * Holds beams used for detailing. BottomSegmentMostTopAndMostBottom pairs each top beam with the
 * bottom beam at the same index, and VirtualBeam wraps a family instance together with its
 * location curve so that geometry and section sizes can be read from one object.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Details
{
    public class MostTopBeamAnndMostBottomUnderIt
    {
        public FamilyInstance MostTopBeam;
        public List<FamilyInstance> MostBottomBeamsUnder;
    }

    public class BottomSegmentMostTopAndMostBottom
    {
        public List<Tuple<XYZ, CurveAndVerticalSegment>> BottomSegmentsAndVerticalIntersections;
        public List<MostTopBeamAnndMostBottomUnderIt> MostTopBeamsWithMostBottomUnder;

        public BottomSegmentMostTopAndMostBottom(List<FamilyInstance> mostTopBeams, List<FamilyInstance> mostBottomBeams, List<Tuple<XYZ, CurveAndVerticalSegment>> segmentsAndVerticalIntersections)
        {
            BottomSegmentsAndVerticalIntersections = segmentsAndVerticalIntersections;
            MostTopBeamsWithMostBottomUnder = new List<MostTopBeamAnndMostBottomUnderIt>();
            // Pairing is by index. With 3 top beams and 2 bottom beams, the third top beam gets an
            // empty list, and surplus bottom beams are ignored.
            for (var i = 0; i < mostTopBeams.Count; i++)
            {
                var item = new MostTopBeamAnndMostBottomUnderIt();
                item.MostTopBeam = mostTopBeams[i];
                item.MostBottomBeamsUnder = new List<FamilyInstance>();
                if (i < mostBottomBeams.Count)
                {
                    item.MostBottomBeamsUnder.Add(mostBottomBeams[i]);
                }

                MostTopBeamsWithMostBottomUnder.Add(item);
            }
        }
    }

    public class VirtualBeam
    {
        public FamilyInstance Beam { get; set; }

        public Curve LocationCurve { get; set; }

        public VirtualBeam(FamilyInstance beam)
        {
            Beam = beam;
            // The curve is read once here, so later calls use this stored curve and do not query
            // the beam again.
            LocationCurve = LocationUtils.GetLocationCurveCurveAsCopy(beam);
        }

        public XYZ GetStartPoint()
        {
            // Parameter 0 selects the curve's start end point.
            return CurveUtils.GetEndPoint(LocationCurve, 0);
        }

        public XYZ GetVectorOfLocationCurve()
        {
            return VectorUtils.GetVectorOfCurve(LocationCurve);
        }

        /// <summary>
        /// The section sizes are read from the beam itself, not from the stored curve.
        /// </summary>
        public double GetB()
        {
            return Beam.GetB();
        }

        public double GetH()
        {
            return Beam.GetH();
        }

        public XYZ GetFacingOrientation()
        {
            return FaceUtils.GetFacingOrientation(Beam);
        }


    }
}
