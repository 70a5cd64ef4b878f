/*
 * Holds the computed bounding geometry of a slot cut: its end points, centre line, corner curves,
 * side bounding curves, six planes, three cut directions and face-plane intersection data. A
 * reference to the argument object is kept alongside. Every list property builds a new list on
 * each read, so changing a returned list leaves the object unchanged. Entries in those lists are
 * null wherever the matching property is unset.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using Enums = LanmeNo.GeometryAnalyzer.Enums;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
    public class SlotCutBoundingInfo
    {
        public XYZ StartP { get; set; }
        public XYZ EndP { get; set; }

        public Curve CenterLine { get; set; }

        public CutSideBoundingInfo StartBoundingLines { get; set; }

        public Curve TopLeft { get; set; }
        public Curve TopRight { get; set; }
        public Curve BottomLeft { get; set; }
        public Curve BottomRight { get; set; }
        public CutSideBoundingInfo EndBoundingLines { get; set; }

        /// <summary>
        /// The order is Bottom, Top, Left, Right. It throws NullReferenceException when
        /// StartBoundingLines is null.
        /// </summary>
        public List<Curve> CurvesOnStart => new List<Curve>()
        {
            StartBoundingLines.Bottom, StartBoundingLines.Top, StartBoundingLines.Left, StartBoundingLines.Right
        };
        /// <summary>
        /// Uses the same Bottom, Top, Left, Right order as CurvesOnStart. It throws when
        /// EndBoundingLines is null.
        /// </summary>
        public List<Curve> CurvesOnEnd => new List<Curve>()
        {
            EndBoundingLines.Bottom, EndBoundingLines.Top, EndBoundingLines.Left, EndBoundingLines.Right
        };
        
        public Plane StartPlane { get; set; }

        public Plane EndPlane { get; set; }

        public Plane BottomPlane { get; set; }

        public Plane TopPlane { get; set; }

        public Plane LeftPlane { get; set; }
        public Plane RightPlane { get; set; }
        
        public SlotCutFacePlaneIntersectionsInfo FacesPlanesInterectiosnInfo { get; set; }

        

        public XYZ CutDirToEndSidePlane { get; set; }
        public XYZ CutDirToRightSidePlane { get; set; }
        public XYZ CutDirToCutPositionPlane { get; set; }

        public SlotBoundingProviderArgs SlotBoundigMainInfo { get; set; }

    }

    /// <summary>
    /// Four curves bounding one end of the slot.
    /// </summary>
    public class CutSideBoundingInfo
    {
        public Curve Bottom { get; set; }
        public Curve Top { get; set; }
        public Curve Left { get; set; }
        public Curve Right { get; set; }
    }
    public class SlotCutFacePlaneIntersectionsInfo
    {
        public Curve Cfpcpil { get; set; }
        public Curve Cfpocpil { get; set; }
        public Curve Lfpcpil { get; set; }
        public Curve Lfpocpil { get; set; }
        public Curve Rfpcpil { get; set; }
        public Curve Rfpocpil { get; set; }


        public XYZ Cplsp { get; set; }
        public XYZ Cplep { get; set; }
        public XYZ Ocplsp { get; set; }
        public XYZ Ocplep { get; set; }

        public Line LfcplToEnd { get; set; }

        public Line LfocplToEnd { get; set; }

        public Line RfcplToEnd { get; set; }
        public Line RfocplToEnd { get; set; }

        /// <summary>
        /// Always four entries, in the order the properties are declared. Unset lines appear as
        /// nulls.
        /// </summary>
        public List<Line> LinesToEndSide => new List<Line>() 
            { LfcplToEnd, LfocplToEnd, RfcplToEnd,RfocplToEnd };


        public Curve Lpfcpil { get; set; }
        public Curve Rpfcpil { get; set; }

        public XYZ CplspOnEnd { get; set; }
        public XYZ CplepOnEnd { get; set; }
        public XYZ OcplspOnEnd { get; set; }
        public XYZ OcplepOnEnd { get; set; }

        /// <summary>
        /// Four points in the order Cplsp, Cplep, Ocplsp, Ocplep. The end-plane list below follows
        /// the same order.
        /// </summary>
        public List<XYZ> PointsOnFaceCenterPlane => new List<XYZ>() { Cplsp, Cplep, Ocplsp, Ocplep};
        public List<XYZ> PointsOnBeamEndPlane => new List<XYZ>() { CplspOnEnd, CplepOnEnd, OcplspOnEnd, OcplepOnEnd};
        /// <summary>
        /// Combines both point lists into eight entries: the four face-centre points first, then
        /// the four end-plane points. The lists are rebuilt on each read, so appending does not
        /// change PointsOnFaceCenterPlane.
        /// </summary>
        public List<XYZ> AllPoints { 
            get {
                var pts = PointsOnFaceCenterPlane;
                pts.AddRange(PointsOnBeamEndPlane);
                return pts;
            } }


        
        
    }
}
