/*
 * Recognizes a one-sided bird's mouth notch on a hip or valley rafter from two planar cut faces
 * and turns it into a single BirdMouthHipValley cut. Calculate first calls CalculateInitialInfo,
 * which checks the face pair against the beam's bounding planes, picks the side plane the notch
 * sits on, the plane square to it and the main face, measures the bevel angle, and writes the
 * found position back into the CutInfo. Calculate then works out the reference point, orientation,
 * hip or valley type, side angle, ridge height and purlin distance from that data. A failed check
 * gives null or an empty list, and any exception in Calculate is swallowed into an empty list.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

using System;
using System.Collections.Generic;
using System.Linq;



namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths.HipValleyBirdMouth
{
    /// <summary>
    /// Вырез "угловая ласточкин хвост" на двухскатнойкровле
    /// </summary>
    public class HipValleyOneSideBirdMouthCutHundegger : ICutParser
    {
        #region Parse
        /// <summary>
        /// Поиск, проверка и расчет выреза
        /// </summary>
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            // Any exception from the geometry helpers is swallowed, so callers get an empty list
            // instead of an error.
            try
            {
                // A null here means the face pair failed one of the recognition checks, so no cut
                // is produced.
                OneSidedBirdInitialInfo initialInfo = CalculateInitialInfo(beamM, cut);
                if (initialInfo != null)
                {
                    // Takes the beam plane facing opposite the angle plane, so the main face's
                    // edges can be taken on both ends of the notch.
                    Plane p = beamM.BP.FindPlaneByNormal(initialInfo.AnglePlane.Normal.Negate());// удаленная на 180 плоскость который указывает скос
                    // This angle decides the orientation below. For example, 1.2 rad is below π/2
                    // ≈ 1.571, so the cut becomes Left, and anything from π/2 up stays Right.
                    double angle = initialInfo.MainFI.N.AngleOnPlaneTo(initialInfo.PositionPlane.Normal, initialInfo.AnglePlane.Normal);
                    FaceInfo fi = initialInfo.MainFI;
                    // Both edge sets must be non-empty. The first gives the reference point, and
                    // the second anchors the purlin line.
                    List<Edge> common = fi.ExtractEagesOnPlane(initialInfo.AnglePlane);
                    List<Edge> notCommon = fi.ExtractEagesOnPlane(p);
                    if (!CollectionUtils.IsNullOrEmptyIList(common) && !CollectionUtils.IsNullOrEmptyIList(notCommon))
                    {
                        List<XYZ> points = common.GetEdgesAsCurves().GetPointsOfCurves(false, true, false, false);
                        if (!CollectionUtils.IsNullOrEmptyIList(points))
                        {
                            // After sorting along the reversed position-plane normal, the last
                            // point is the extreme one in that order, and it becomes the reference
                            // point def.
                            points = points.SortPointsInDirection(initialInfo.PositionPlane.Normal.Negate());
                            XYZ def = points.Last();
                            // Shifts the reference point by 0.001 along the beam's right normal
                            // before any distance is measured from it.
                            def += 0.001 * beamM.BP.Right.Normal;
                            VectorDirection vd = VectorDirection.Right;
                            if (angle < (Math.PI / 2))
                            {
                                vd = VectorDirection.Left;
                            }
                            if (def is not null)
                            {
                                // Ridge height is the perpendicular distance from def to the
                                // position plane, found through its projection onto that plane.
                                double ridgeHeight = def.DistanceTo(ProjectionUtils.PointProjectionOnPlane(initialInfo.PositionPlane, def));
                                // Lengthened by 1000000 at each end so that the intersections with
                                // both opposite planes exist even when they lie beyond the
                                // original edge.
                                Line l = initialInfo.ConnectionLine.LengthenLine(1000000, 1000000);
                                XYZ righttop = l.CurvePlaneIntersection(initialInfo.AnglePlane);
                                XYZ lefttop = l.CurvePlaneIntersection(p);
                                // This vector runs along the connection line from its hit on the
                                // angle plane to its hit on the opposite plane, and its angle to
                                // the right side sets the cut type.
                                XYZ v = righttop.GetVector(lefttop);
                                CutType type = CutType.HipRafterBirdsmouth;
                                double angle1 = beamM.BP.Right.Normal.AngleOnPlaneTo(v, fi.N);
                                // An angle equal to π/2 matches neither type, so it falls through
                                // and the method returns an empty list.
                                if (!angle1.IsDoublesEqual((Math.PI / 2)))
                                {
                                    // Above π/2 the cut is a valley, and the angle is measured
                                    // again from v to the reversed right normal. For example, 2.0
                                    // rad on the hip side becomes the complementary angle on the
                                    // left side.
                                    if (angle1 > (Math.PI / 2))
                                    {
                                        type = CutType.ValleyRafterBirdsmouth;
                                        angle1 = v.AngleOnPlaneTo(beamM.BP.Right.Normal.Negate(), fi.N);
                                    }
                                    BirdMouthHipValley cv = new BirdMouthHipValley(cut);
                                    cv.OneSided = true;
                                    cv.Orientation = vd;
                                    // Distance from the beam's start reference plane to the
                                    // shifted reference point.
                                    cv.DistanceFromStart1 = def.DistanceFromStart(beamM.BP.StartPlaneForDistance);
                                    cv.Type = type;
                                    cv.Position = cut.Position;
                                    cv.Bevel = initialInfo.BevelAngle;
                                    cv.AngleRight = angle1;
                                    // The cut center is fixed at zero offset from the right side.
                                    cv.CutCenterDistanceFromRightSide = 0;
                                    cv.RidgeHeight = ridgeHeight;

                                    // The purlin line runs parallel to the connection line through
                                    // the point of the opposite-plane edges that lies farthest
                                    // from def.
                                    Line purlinLine = LineUtils.NewLineUnbound(EdgeUtils.GetPoints(notCommon).GetMostDistantPoint(def), initialInfo.ConnectionLine.GetVectorOfCurve());
                                    // The purlin value is the perpendicular distance from def to
                                    // that line, and the left value copies it.
                                    cv.PurlinRight = def.DistanceTo(ProjectionUtils.GetPointProjectedWith90Deg(purlinLine, def));
                                    cv.PurlinLeft = cv.PurlinRight;
                                    return new List<ICut>
                            {
                                cv
                            };
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached whenever a check fails or an exception was caught.
            return new List<ICut>();
        }

        /// <summary>
        /// Returns null unless every check passes. On success it also sets cut.Position, so the
        /// input CutInfo is changed as a side effect.
        /// </summary>
        internal static OneSidedBirdInitialInfo CalculateInitialInfo(IParsedElement beam, CutInfo cut)
        {
            OneSidedBirdInitialInfo initialResult = null;
            // Only exactly two cut faces, both planar, are considered.
            if (cut.CutFaces.All(f => f.F is PlanarFace) && cut.CutFaces.Count == 2)
            {
                Edge connectionEdge = FaceInfo.GetConnectionEdge(cut.CutFaces[0], cut.CutFaces[1]);
                // The two faces must meet along a straight edge, because the later steps extend
                // and intersect it as a line.
                if (connectionEdge != null && connectionEdge.AsCurve() is Line)
                {
                    Line connectionLine = connectionEdge.AsCurve() as Line;

                    // The connecting edge must be parallel, in either direction, to a side-plane
                    // normal within 0.0001, so it crosses the beam from one side to the other.
                    if (beam.BP.SidePlanes.Any(x => x.Normal.IsVectorsEqualAnySideByPointCompare(connectionLine.GetVectorOfCurve(), 0.0001)))
                    {
                        Line connectionLine2 = connectionLine.LengthenLine(1000000, 1000000);
                        // The extended edge must touch the beam's faces only on edges and never
                        // pass through a face.
                        if (!CutParsingHelperUtils.IsLineIntersectingAnyFaceNotOnEdge(connectionLine2, beam.Faces))
                        {
                            List<Tuple<CutPosition, Plane, XYZ>> intersectigPlanesByConnectioEdge = beam.BP.FindIntersectingPlanes(connectionLine2, true, true, false);
                            // The extended edge must hit exactly two beam planes, and their
                            // normals must be opposite within 0.0001.
                            if (intersectigPlanesByConnectioEdge.Count == 2 && intersectigPlanesByConnectioEdge[0].Item2.Normal.IsTwoPointsEqualByDoubleComparison(intersectigPlanesByConnectioEdge[1].Item2.Normal.Negate(), 0.0001))
                            {// если это два противоположных side-cкoса, то ищем вектора скосов

                                FaceInfo firstFace = cut.CutFaces[0];
                                FaceInfo secondFace = cut.CutFaces[1];
                                XYZ firstConnectionVector = null;
                                XYZ secondConnectionVector = null;
                                // Gets a vector on each face, using the document's short curve
                                // tolerance.
                                FaceInfo.GetVectorsOnConnectedFaces(firstFace, secondFace, ref firstConnectionVector, ref secondConnectionVector, beam.E.Document.Application.ShortCurveTolerance); // перебрали оба случая для векторов на fi и fii, важно для сравнения нормали plane1 и нормали конечного плана
                                // Four rays of length 1000000 start at the face centers, two along
                                // the face normals and two along the connection vectors. The beam
                                // planes they hit are collected separately for each face.
                                Line ln1 = LineUtils.NewLineBound(cut.CutFaces[0].C, cut.CutFaces[0].C + cut.CutFaces[0].N * 1000000);
                                Line ln2 = LineUtils.NewLineBound(cut.CutFaces[1].C, cut.CutFaces[1].C + cut.CutFaces[1].N * 1000000);
                                Line ln3 = LineUtils.NewLineBound(cut.CutFaces[0].C, cut.CutFaces[0].C + firstConnectionVector * 1000000);
                                Line ln4 = LineUtils.NewLineBound(cut.CutFaces[1].C, cut.CutFaces[1].C + secondConnectionVector * 1000000);
                                List<Tuple<CutPosition, Plane, XYZ>> intersectigPlanes = beam.BP.FindIntersectingPlanes(ln1, true, true, false);
                                List<Tuple<CutPosition, Plane, XYZ>> intersectigPlanes2 = beam.BP.FindIntersectingPlanes(ln2, true, true, false);
                                intersectigPlanes.AddRange(beam.BP.FindIntersectingPlanes(ln3, true, true, false));
                                intersectigPlanes2.AddRange(beam.BP.FindIntersectingPlanes(ln4, true, true, false));
                                if (intersectigPlanes.Count > 0 && intersectigPlanes2.Count > 0)
                                { //далее IntersectigPlanes - притендующие на стартовую плоскость
                                    // Left and right planes are dropped, and only the first hit
                                    // per position is kept.
                                    intersectigPlanes.RemoveAll(x => x.Item1 == CutPosition.Left || x.Item1 == CutPosition.Right);
                                    intersectigPlanes2.RemoveAll(x => x.Item1 == CutPosition.Left || x.Item1 == CutPosition.Right);
                                    intersectigPlanes = intersectigPlanes.GroupBy(p => p.Item1).Select(g => g.First()).ToList();
                                    intersectigPlanes2 = intersectigPlanes2.GroupBy(p => p.Item1).Select(g => g.First()).ToList();
                                    // Positions already hit by the extended connecting edge are
                                    // dropped as well, so the side walls it crosses cannot be
                                    // chosen.
                                    intersectigPlanes.RemoveAll(x => intersectigPlanesByConnectioEdge.Any(y => y.Item1 == x.Item1));
                                    intersectigPlanes2.RemoveAll(x => intersectigPlanesByConnectioEdge.Any(y => y.Item1 == x.Item1));

                                    // Keeps the positions that both faces reach.
                                    List<Tuple<CutPosition, Plane, XYZ>> common = intersectigPlanes.FindAll(x => intersectigPlanes2.Find(y => y.Item1 == x.Item1) != null);// найдем одинаковые явзяющиеся пересечением между fi и fii, эти и есть это простые cкосы

                                    // Exactly one shared position is allowed, and its plane must
                                    // be one of the beam's side planes. That plane becomes the
                                    // position plane.
                                    if (common.Count == 1 && beam.BP.SidePlanes.Any(x => common[0].Item2.Normal.IsTwoPointsEqual(x.Normal)))
                                    { //если общий скос один, и он явялеется боковым
                                        Plane positionPlane = common[0].Item2;
                                        Plane anglePlane = beam.BP.FindPlaneWith90DegAngleToPlaneInRegardsOfRightPlane(positionPlane); //положение mainFace
                                        // The connection vectors are projected onto the angle
                                        // plane. The projections are compared with the originals
                                        // further down.
                                        XYZ v1 = firstConnectionVector.GetVectorOnPlane(anglePlane);
                                        XYZ v2 = secondConnectionVector.GetVectorOnPlane(anglePlane);


                                        // When the helper returns true, the vector pairs are
                                        // swapped so they follow the left and right face order it
                                        // found.
                                        if (CutsRecognizeUtils.GetAndDefineLeftRightSides(positionPlane.Normal, anglePlane.Normal, firstFace, secondFace, firstConnectionVector, secondConnectionVector, out FaceInfo FL, out FaceInfo FR, 
                                                out XYZ vonFL, out XYZ vonFR))
                                        { // если перепутано место векторов на основное ребро и стороны, то меняем их местами
                                            PointUtils.SwapPoints(ref firstConnectionVector, ref secondConnectionVector);
                                            PointUtils.SwapPoints(ref v1, ref v2);
                                        }
                                        // In the angle plane the projected vectors must be at
                                        // right angles.
                                        if (v1.AngleOnPlaneTo(v2, anglePlane.Normal).IsDoublesEqual(Math.PI / 2))
                                        {
                                            // At least one connection vector must equal its
                                            // projection, which means it already lies in the angle
                                            // plane.
                                            if (firstConnectionVector.IsTwoPointsEqual(v1) || secondConnectionVector.IsTwoPointsEqual(v2))
                                            {
                                                XYZ vForBevel = firstConnectionVector.IsTwoPointsEqual(v1) ? v1 : v2;
                                                // The main face is the left face if its normal
                                                // matches the bevel vector, and the right face
                                                // otherwise.
                                                FaceInfo mainFace = PointUtils.IsTwoPointsEqual(FL.N, vForBevel) ? FL : FR; // если вектор на сторону равняется вектору скоса, то мы определили основную грань
                                                XYZ v3 = positionPlane.Normal;
                                                // v3 and vForBevel are passed by reference and may
                                                // be reordered before the angle is measured.
                                                CutsRecognizeUtils.GetAndDefineLeftRightVectors(positionPlane.Normal, anglePlane.Normal, ref v3, ref vForBevel);// положение основной грани по отношению к ломаной линии скосов, то есть, левая основная грань или правая основная грань
                                                double aa = AngleUtils.GetAngleOnPlane(v3, vForBevel, anglePlane.Normal, false, false, false); // это трёхгранный угол, ну тоесть угол между линиями скосов, далее этот угол будет делится на два угла, перпендикулярных угловому ребру, то есть угол основной грани и угол боковой, производных от фронтальной
                                                // The bevel angle must be strictly between 0 and
                                                // π/2. For example, 0.8 rad is accepted, while 1.571
                                                // rad is rejected because it equals π/2.
                                                if (aa < Math.PI / 2 && !aa.IsDoublesEqual(Math.PI / 2) && !aa.IsDoublesEqual(0))
                                                { // записываем result
                                                    // The found position is written back into the
                                                    // caller's CutInfo.
                                                    cut.Position = common[0].Item1;
                                                    initialResult = new OneSidedBirdInitialInfo
                                                    {
                                                        MainFI = mainFace,
                                                        FL = FL,
                                                        FR = FR,
                                                        ConnectionLine = connectionLine,
                                                        VonFL = firstConnectionVector,
                                                        VonFR = secondConnectionVector,
                                                        VonFLP = v1,
                                                        VonFRP = v2,
                                                        VForBevel = firstConnectionVector.IsTwoPointsEqual(v1) ? v1 : v2,
                                                        PositionPlane = positionPlane,
                                                        AnglePlane = anglePlane,
                                                        BevelAngle = aa
                                                    };
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Null unless all the checks above passed.
            return initialResult;
        }
        #endregion
    }
}
