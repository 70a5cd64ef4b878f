/*
 * Finds the edges where two roof host faces meet, turns each one into a RoofBeamM with its top
 * angles and, for hip and valley beams, its end angles, and can then place wood beam family
 * instances and write those angles into their parameters. The analysis entry points take face
 * contours from CollectProfileCurvesFromHostFaces and hand them to AnalyzeProfileEdges. That
 * method calls AnalyzeEdgeForRoofBeam for each shared edge, which in turn uses CalculateTopAngles,
 * DefineLeftRightSideFacesInRespectToConnectionCurve and CalculateEndAngles. Insertion goes
 * through InserBeamTest, ApplyBeamParameters and RecalculateStartAnglesForSlopedVerticalCut. The
 * shared state is HostModel, which must be set before any call, and RoofEdgeBeams, which collects
 * results. Most failures are swallowed by empty catch blocks and show up only as false, 0 or null
 * results.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    public class RoofAnalyzer
    {
        /// <summary>
        /// Supplies the faces, layer, selected face, TLinked and document used by nearly every
        /// method, so it must be non-null before any analysis or insertion.
        /// </summary>
        public HostM HostModel { get; set; }

        public List<HostM> ConnectedHostModels { get; set; }

        /// <summary>
        /// Yields null when no host model is set, so any member that reads DocH.Doc needs a host
        /// model that carries a document.
        /// </summary>
        private DocumentContainer DocH { get { return HostModel == null ? null : HostModel.DocH; } }

        [XmlIgnore]
        public List<object> SelectedHostInUiWhichLeadedToFormingThisObject = new List<object>();
        /// <summary>
        /// AnalyzeProfileEdges only appends to this list and shown code never clears it, so running
        /// an analysis twice adds the same edges again.
        /// </summary>
        public List<RoofBeamM> RoofEdgeBeams = new List<RoofBeamM>();

        public RoofAnalyzer(HostM hostM, List<object> selectedHostInUiWhichLeadedToFormingThisObject = null)
        {
            HostModel = hostM;
            SelectedHostInUiWhichLeadedToFormingThisObject = selectedHostInUiWhichLeadedToFormingThisObject;
        }

        #region Top And TopEnd

        /// <summary>
        /// Analyzes only HostModel.SelectedFace and then inserts a family instance for every
        /// collected beam in the same call. It returns true whenever the face yields contour
        /// curves, even if no beam was found, and false when the profile is empty or anything
        /// throws.
        /// </summary>
        public bool AnalyzeSelectedFaceForBeamTypes()
        {
            try
            {
                HostFaceM face = HostModel.SelectedFace;
                List<Curve> faceProfile = CollectProfileCurvesFromHostFaces(new List<HostFaceM>() { face });
                if (!CollectionUtils.IsNullOrEmptyIList(faceProfile))
                {
                    AnalyzeProfileEdges(faceProfile);
                    if (!CollectionUtils.IsNullOrEmptyIList(RoofEdgeBeams))
                    {
                        var beamTypes = BeamUtils.GetValidBeamTypes(DocH.Doc);
                        RoofEdgeBeams.ForEach(x => InserBeamTest(x, beamTypes));
                    }
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Analyzes every face on HostModel.Layer together, so edges shared between those faces can
        /// become beams; unlike the selected-face variant it only collects beams, and
        /// InsertRoofBeamsTest must be called afterwards to place them.
        /// </summary>
        public bool AnalyzeLayerFacesForBeamTypes()
        {
            try
            {
                //faces that will be analyzed for TopBeamTypes
                List<HostFaceM> faces = HostModel.HostAllFaces.FindAll(x => x.Layer == HostModel.Layer);
                List<Curve> faceProfile = CollectProfileCurvesFromHostFaces(faces);
                if (!CollectionUtils.IsNullOrEmptyIList(faceProfile))
                {
                    AnalyzeProfileEdges(faceProfile);
                    return true;
                }
            }
            catch
            {
            }
            return false;

        }

        public void InsertRoofBeamsTest()
        {
            if(!CollectionUtils.IsNullOrEmptyIList(RoofEdgeBeams))
            {
                // The valid beam types are read from the document once, and that list is passed to
                // each InserBeamTest call instead of being queried per beam.
                var beamTypes = BeamUtils.GetValidBeamTypes(DocH.Doc);
                RoofEdgeBeams.ForEach(x => InserBeamTest(x, beamTypes));
            }
        }

        /// <summary>
        /// Each merged profile curve is matched back to the host faces that contain it, and only
        /// edges touching at least two faces can produce a beam. End angles are recalculated only
        /// after the loop because every beam needs the complete RoofEdgeBeams list to compare
        /// itself against.
        /// </summary>
        private void AnalyzeProfileEdges(List<Curve> profileEdges)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(profileEdges))
            {
                //collecting top beams
                foreach (Curve c in CurveArrayUtils.ConnectAndRemoveRedundantLines(profileEdges.Select(x => x).ToList()))
                {
                    List<HostFaceM> connectedFaces = HostModel.FindFacesByEdgeCurveInFace(c);
                    // Count > 1 admits edges with two or more faces; when there are more than two,
                    // AnalyzeEdgeForRoofBeam reduces them by normal before measuring.
                    if (!CollectionUtils.IsNullOrEmptyIList(connectedFaces) && connectedFaces.Count > 1) //have only 2 connected faces
                    {
                        RoofBeamM b = AnalyzeEdgeForRoofBeam(c, connectedFaces);
                        if (b != null)
                        {
                            RoofEdgeBeams.Add(b);
                        }
                    }
                }
                if (!CollectionUtils.IsNullOrEmptyIList(RoofEdgeBeams))
                {
                    RoofEdgeBeams.ForEach(x => x.RecalculateEndAnglesInRegardWithOtherBeams(RoofEdgeBeams, DocH.Doc));
                }
            }
        }

        /// <summary>
        /// Builds one beam from an edge and the faces that share it, or returns null when no left
        /// and right face can be decided. When more than two faces are given, only the first face
        /// for each distinct normal is kept, so faces with normals A, A, B become [A, B].
        /// CalculateTopAngles then uses only the first two entries. If just one face survives,
        /// indexing the second one throws inside CalculateTopAngles, both faces stay null and null
        /// is returned.
        /// </summary>
        public RoofBeamM AnalyzeEdgeForRoofBeam(Curve c, List<HostFaceM> connectedFaces)
        {
            if (connectedFaces.Count > 2)
            {
                List<HostFaceM> uniqueFaces = new List<HostFaceM>();
                foreach (HostFaceM hfm in connectedFaces)
                {
                    if (!uniqueFaces.Any(x => x.FaceI.N.IsAlmostEqualTo(hfm.FaceI.N)))
                    {
                        uniqueFaces.Add(hfm);
                    }
                }
                connectedFaces = uniqueFaces;
            }

            double rlta = 0; //angle between rightface and leftface
            double lta = 0;
            double rta = 0;
            HostFaceM leftF = null;
            HostFaceM rightF = null;
            CalculateTopAngles(c, connectedFaces, out rlta, out lta, out rta, out leftF, out rightF);
            //in new beam leftF and rightF can be changed
            if (leftF != null && rightF != null)
            {
                RoofBeamM b = new RoofBeamM();
                // The beam line is stored in the edge's positive direction, so start and end
                // (endpoints 0 and 1) mean the same thing for every later angle calculation.
                b.LC = CurveUtils.MakeCurveGoDirection(c, VectorUtils.GetVectorOfCurveByToPositiveDirection(c));
                // The beam keeps the host's TLinked transform because the profile curves were
                // mapped through its inverse when they were collected.
                b.TLinked = HostModel.TLinked;
                b.LeftFace = leftF;
                b.RightFace = rightF;
                b.BeamInfo.SlopeAngle = AngleUtils.SlopeAngle(VectorUtils.GetVectorOfCurveByToPositiveDirection(c));
                b.BeamInfo.RLTA = rlta;
                b.BeamInfo.LTA = lta;
                b.BeamInfo.RTA = rta;
                // The beam type is decided only after the top angles are stored, and end angles
                // are computed only for Hip and Valley types.
                b.DefineBeamType();
                if (b.RoofbeamType == RoofBeamType.Hip || b.RoofbeamType == RoofBeamType.Valley)
                {
                    CalculateEndAngles(b);
                }
                // Runs last so that the type-specific adjustment sees the final type and the end
                // angles.
                b.RecalculateTopAnglesByBeamType();
                return b;
            }
            return null;
        }

        /// <summary>
        /// Works in the plane that is perpendicular to the edge and passes through its midpoint.
        /// Each face's own plane is cut with that section plane to get a line, and from it a vector
        /// pointing from the edge into the face. All three angles are measured around the edge
        /// direction v: rlta from the left to the right face vector, lta from the left vector to
        /// the upward reference, and rta from the upward reference to the right vector. Because of
        /// this, lta + rta equals rlta modulo 2π; for example lta 2.0 and rta 1.5 give rlta 3.5.
        /// </summary>
        private void CalculateTopAngles(Curve c, List<HostFaceM> connectedFaces, out double rlta, out double lta, out double rta, out HostFaceM leftF, out HostFaceM rightF)
        {
            rlta = 0;
            lta = 0;
            rta = 0;
            leftF = null;
            rightF = null;
            try
            {
                XYZ mp = CurveUtils.GetMiddlePointOfCurve(c);
                XYZ v = VectorUtils.GetVectorOfCurveByToPositiveDirection(c);
                Plane zPlane = PlaneUtils.NewPlane(v, mp);
                // Projecting a point 10 units above the midpoint into the section plane gives the
                // upward direction within the cross-section, which serves as the vertical
                // reference for lta and rta; the factor 10 only sets the vector's length.
                XYZ backupPlaneV = VectorUtils.GetVector(mp, ProjectionUtils.PointProjectionOnPlane(zPlane, mp + XYZ.BasisZ * 10));
                Plane side1Plane = PlaneUtils.NewPlane(connectedFaces[0].FaceI.N, mp);
                Plane side2Plane = PlaneUtils.NewPlane(connectedFaces[1].FaceI.N, mp);
                Line side1Line = IntersectionUtils.PlanePlaneIntersection(zPlane, side1Plane);
                Line side2Line = IntersectionUtils.PlanePlaneIntersection(zPlane, side2Plane);
                // FindEdgeCurve picks this face's own copy of the edge, and its midpoint is the
                // origin from which the inward direction is searched, using the application's
                // short-curve tolerance.
                XYZ v1 = FaceUtils.GetVectorToFaceInsideFromPointAndLine(CurveUtils.GetMiddlePointOfCurve(connectedFaces[0].FaceI.FindEdgeCurve(c)), side1Line, connectedFaces[0].FaceI.F, DocH.Doc.Application.ShortCurveTolerance);
                XYZ v2 = FaceUtils.GetVectorToFaceInsideFromPointAndLine(CurveUtils.GetMiddlePointOfCurve(connectedFaces[1].FaceI.FindEdgeCurve(c)), side2Line, connectedFaces[1].FaceI.F, DocH.Doc.Application.ShortCurveTolerance);
                // If either inward vector cannot be found, every output keeps its zero or null
                // default and AnalyzeEdgeForRoofBeam returns null.
                if (v1 != null && v2 != null)
                {
                    XYZ lV = null;
                    XYZ rV = null;
                    this.DefineLeftRightSideFacesInRespectToConnectionCurve(v, v1, v2, connectedFaces[0], connectedFaces[1], ref leftF, ref rightF, ref lV, ref rV);
                    if (lV != null && rV != null)
                    {
                        rlta = lV.AngleOnPlaneTo(rV, v);
                        lta = lV.AngleOnPlaneTo(backupPlaneV, v);
                        rta = backupPlaneV.AngleOnPlaneTo(rV, v);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For each face, the angle from the positive edge direction to that face's inward vector
        /// is measured around the face's own normal, and the face with the smaller angle becomes
        /// left. For example, angleF1 = π/2 and angleF2 = 3π/2 make f1 the left face. Equal angles
        /// fall to the else branch, which makes f2 the left face. On an exception the ref outputs
        /// keep whatever the caller passed in.
        /// </summary>
        private void DefineLeftRightSideFacesInRespectToConnectionCurve(XYZ connectionCurveVectorPositive, XYZ v1, XYZ v2, HostFaceM f1, HostFaceM f2, ref HostFaceM leftF, ref HostFaceM rightF, ref XYZ lV, ref XYZ rV)
        {
            try
            {
                double angleF1 = connectionCurveVectorPositive.AngleOnPlaneTo(v1, f1.FaceI.N);
                double angleF2 = connectionCurveVectorPositive.AngleOnPlaneTo(v2, f2.FaceI.N);

                if (angleF1 < angleF2)
                {
                    leftF = f1;
                    rightF = f2;
                    lV = v1;
                    rV = v2;
                }
                else
                {
                    leftF = f2;
                    rightF = f1;
                    lV = v2;
                    rV = v1;
                }

            }
            catch
            {

            }

        }

        /// <summary>
        /// Handles four corners: the left and right face, each at the start (endpoint 0) and the
        /// end (endpoint 1) of LC. For each corner it takes the curves of that face's contour loop
        /// that meet LC at that point and keeps the one with the smallest angle. It stores that
        /// angle (the …AO value), its horizontal angle (…AHO) and the chosen curve (LSAC, RSAC,
        /// LEAC, REAC). A corner with no meeting curves leaves its fields unchanged. The start
        /// curves LSAC and RSAC are what RecalculateStartAnglesForSlopedVerticalCut later measures
        /// against.
        /// </summary>
        private void CalculateEndAngles(RoofBeamM rb)
        {
            //left start
            List<Curve> curvesInLeftStart = rb.LeftFace.HostFaceProfileByVectors.ContourLoop
                .FindAll(x => CurveUtils.AreConnectedInEndPoint(x, rb.LC, CurveUtils.GetEndPoint(rb.LC, 0)));
            if (!CollectionUtils.IsNullOrEmptyIList(curvesInLeftStart))
            {
                Curve lSAC = null;
                double horizontalAngle = 0;
                rb.BeamInfo.LSAO = CalculateEndAngle(rb.LC, curvesInLeftStart, PositionSide.Left, rb.LeftFace, ref lSAC, ref horizontalAngle);
                rb.BeamInfo.LSAHO = horizontalAngle;
                rb.LSAC = lSAC;
            }

            //right start
            List<Curve> curvesInRightStart = rb.RightFace.HostFaceProfileByVectors.ContourLoop
                .FindAll(x => CurveUtils.AreConnectedInEndPoint(x, rb.LC, CurveUtils.GetEndPoint(rb.LC, 0)));
            if (!CollectionUtils.IsNullOrEmptyIList(curvesInRightStart))
            {
                Curve rSAC = null;
                double horizontalAngle = 0;
                rb.BeamInfo.RSAO = CalculateEndAngle(rb.LC, curvesInRightStart, PositionSide.Right, rb.RightFace, ref rSAC, ref horizontalAngle);
                rb.BeamInfo.RSAHO = horizontalAngle;
                rb.RSAC = rSAC;
            }

            //left end
            List<Curve> curvesInLeftEnd = rb.LeftFace.HostFaceProfileByVectors.ContourLoop
                .FindAll(x => CurveUtils.AreConnectedInEndPoint(x, rb.LC, CurveUtils.GetEndPoint(rb.LC, 1)));
            if (!CollectionUtils.IsNullOrEmptyIList(curvesInLeftEnd))
            {
                Curve lEAC = null;
                double horizontalAngle = 0;
                rb.BeamInfo.LEAO = CalculateEndAngle(rb.LC, curvesInLeftEnd, PositionSide.Left, rb.LeftFace, ref lEAC, ref horizontalAngle);
                rb.BeamInfo.LEAHO = horizontalAngle;
                rb.LEAC = lEAC;
            }

            //right end
            List<Curve> curvesInRightEnd = rb.RightFace.HostFaceProfileByVectors.ContourLoop
                .FindAll(x => CurveUtils.AreConnectedInEndPoint(x, rb.LC, CurveUtils.GetEndPoint(rb.LC, 1)));
            if (!CollectionUtils.IsNullOrEmptyIList(curvesInRightEnd))
            {
                Curve rEAC = null;
                double horizontalAngle = 0;
                rb.BeamInfo.REAO = CalculateEndAngle(rb.LC, curvesInRightEnd, PositionSide.Right, rb.RightFace, ref rEAC, ref horizontalAngle);
                rb.BeamInfo.REAHO = horizontalAngle;
                rb.REAC = rEAC;
            }
        }
        /// <summary>
        /// Because the contour loop contains the beam line itself, curves equal to lc in either
        /// direction, or lying on it, are skipped. Every remaining curve gets its rotated and
        /// horizontal end angle, and the smallest rotated angle wins. It returns 0 when nothing
        /// qualifies or on an exception, and then leaves angleCurve and horizontalAngle untouched,
        /// so the caller's null curve is what tells a missing angle apart from a real zero. A
        /// failure on one curve is caught inside the loop and only skips that curve.
        /// </summary>
        public static double CalculateEndAngle(Curve lc, List<Curve> curvesInEnd, PositionSide side, HostFaceM hostFace, ref Curve angleCurve, ref double horizontalAngle, bool exludeZeroAngles = false)
        {
            try
            {
                double smallestAngle = double.MaxValue;
                bool smallestAngleFound = false;
                
                foreach (Curve c in curvesInEnd)
                {
                    try
                    {
                        //check if curves are not same or equal
                        if (!c.AreEqualInAnyDirection(lc)
                           && !CurveUtils.IsOnCurve(c, lc)
                           && !CurveUtils.IsOnCurve(lc, c))
                        {
                            double angle = 0;
                            double angleHorizontal = 0;
                            if (RoofBeamM.CalculateEndAngleRotatedAndHorizontal(lc, c, side, hostFace, out angle, out angleHorizontal))
                            {
                                // With exludeZeroAngles set, a curve whose angle is zero is
                                // skipped, so a neighbour that runs straight on from the edge
                                // cannot win with angle 0.
                                if(exludeZeroAngles && DoubleUtilities.IsDoublesEqual(angle, 0))
                                {
                                    //only for lc curves detecting func, esclude zero starting angle. We want angle on one side not adjacent lines that same as profile edge
                                    continue; 
                                }
                                // The comparison is less-or-equal, so when two curves give the
                                // same angle the later one in curvesInEnd is kept.
                                if (DoubleUtilities.IsLessOrEqual(angle, smallestAngle))
                                {
                                    smallestAngleFound = true;
                                    smallestAngle = angle;
                                    angleCurve = c;
                                    horizontalAngle = angleHorizontal;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }

                if (smallestAngleFound)
                {
                    return smallestAngle;
                }
            }
            catch
            {

            }
            return 0;
        }

        /// <summary>
        /// Merges the contour loops of all given faces and drops any curve equal to one already
        /// taken in either direction, so an edge shared by two adjacent faces appears once. Returns
        /// null for a null or empty face list, and an empty list when no face has a contour.
        /// </summary>
        private List<Curve> CollectProfileCurvesFromHostFaces(List<HostFaceM> hostFaces)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(hostFaces))
            {
                List<Curve> sideProfileCurves = new List<Curve>();
                foreach (HostFaceM faceM in hostFaces)
                {
                    if (faceM.HostFaceProfileByVectors != null && !CollectionUtils.IsNullOrEmptyIList(faceM.HostFaceProfileByVectors.ContourLoop))
                    {
                        foreach (Curve c in faceM.HostFaceProfileByVectors.ContourLoop)
                        {
                            //check if curve is unique
                            if (!sideProfileCurves.Any(x => x.AreEqualInAnyDirection(c)))
                            {
                                sideProfileCurves.Add(c);
                            }
                        }
                    }
                }

                //transformatin of profile
                if (!CollectionUtils.IsNullOrEmptyIList(sideProfileCurves) && !CollectionUtils.IsNullOrEmptyIList(sideProfileCurves) && HostModel.TLinked != null)
                {
                    // When the host has a TLinked transform, every collected curve is mapped
                    // through its inverse before being returned.
                    sideProfileCurves = TransformUtils.GetCurvesTransformed(sideProfileCurves, HostModel.TLinked.Inverse);
                }
                return sideProfileCurves;
            }
            return null;
        }

        /// <summary>
        /// Only Hip and Valley beams pass the outer check. The beam type then selects the family
        /// type names to look for, and beamTypes is narrowed to wood symbols with those names. The
        /// first match is placed along LCTransformed; the as-cast passes null when that curve is
        /// not a Line. Any exception is swallowed, so a beam that fails to insert leaves no trace.
        /// </summary>
        public void InserBeamTest(RoofBeamM beam, List<FamilySymbol> beamTypes)
        {
            try
            {
                if (beam.RoofbeamType == RoofBeamType.Hip || beam.RoofbeamType == RoofBeamType.Valley)
                {
                    string hipRafterTypeName = "M_Roof_Frame_Hip Rafter";
                    string valleyRafterTypeName = "M_Roof_Frame Valley Rafter";
                    string ridgeBeamTypeName = "M_Rafter_Ridge Beam";
                    string roofBeamTypeName = "M_Rafter_Roof Beam";
                    string rafterTypeName = "M_Rafter_Common Rafter";
                    string trimmerTypeName = "M_Rafter_Trimmer";
                    List<string> typeNamesToUse = new List<string>();
                    if (beam.RoofbeamType == RoofBeamType.Hip)
                    {
                        typeNamesToUse.Add(hipRafterTypeName);
                    }
                    else if (beam.RoofbeamType == RoofBeamType.Valley)
                    {
                        typeNamesToUse.Add(valleyRafterTypeName);
                    }
                    else if (beam.RoofbeamType == RoofBeamType.Ridge)
                    {
                        typeNamesToUse.Add(ridgeBeamTypeName);
                    }
                    else if(beam.RoofbeamType == RoofBeamType.Trimer)
                    {
                        typeNamesToUse.Add(trimmerTypeName);
                    }
                    else if (beam.RoofbeamType == RoofBeamType.V)
                    {
                        typeNamesToUse.Add(roofBeamTypeName);
                        typeNamesToUse.Add(rafterTypeName);
                    }
                    else
                    {
                        typeNamesToUse.Add(rafterTypeName);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(typeNamesToUse))
                    {
                        var typesFiltered = ElementFilterUtils.FilterOutFamilySymbols(beamTypes, typeNames: typeNamesToUse, structuralMaterialType: StructuralMaterialType.Wood);
                        if (!CollectionUtils.IsNullOrEmptyIList(typesFiltered))
                        {
                            // When several symbols match, the order of the filtered list decides
                            // which one is used.
                            FamilyInstance beamIns = BeamUtils.Insert(DocH.Doc, beam.LCTransformed as Line, typesFiltered[0]);
                            ApplyBeamParameters(beam, beamIns);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gathers parameter values in a name-to-value dictionary and writes them all at once at
        /// the end, and only for a valid placed instance. For Ridge, the top cut flags are set only
        /// when RLTA differs from π; RLTA 3.5 sets Cut_Top_Out true and Cut_Top_In false. For
        /// Trimer, the left face is checked first: whichever side is not SecondLayer gets its top
        /// angle and the other side gets 0, and nothing is set when both are SecondLayer. The slope
        /// angle goes to all three slope names for every type.
        /// </summary>
        public void ApplyBeamParameters(RoofBeamM beam, FamilyInstance beamInstance)
        {
            if (beamInstance != null && beamInstance.Id != ElementId.InvalidElementId)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();

                if (beam.RoofbeamType == RoofBeamType.Ridge)
                {
                    if (!DoubleUtilities.IsDoublesEqual(beam.BeamInfo.RLTA, Math.PI))
                    {
                        parameters["Cut_Top_Out"] = beam.BeamInfo.RLTA > Math.PI;
                        parameters["Cut_Top_In"] = beam.BeamInfo.RLTA < Math.PI;
                        parameters["Ch_RTA"] = beam.BeamInfo.RTA;
                        parameters["Ch_LTA"] = beam.BeamInfo.LTA;
                    }
                }
                else if (beam.RoofbeamType == RoofBeamType.Trimer)
                {
                    if (beam.LeftFace.Layer != LayerType.SecondLayer)
                    {
                        parameters["Ch_LTA"] = beam.BeamInfo.LTA;
                        parameters["Ch_RTA"] = 0d;
                    }
                    else if (beam.RightFace.Layer != LayerType.SecondLayer)
                    {
                        parameters["Ch_LTA"] = 0d;
                        parameters["Ch_RTA"] = beam.BeamInfo.RTA;
                    }
                }
                else if (beam.RoofbeamType == RoofBeamType.Hip || beam.RoofbeamType == RoofBeamType.Valley)
                {
                    parameters["#Slope_T_Angle_Right"] = beam.BeamInfo.RTA;
                    parameters["#Slope_T_Angle_Left"] = beam.BeamInfo.LTA;
                    parameters["Slope_Angle_End_Left"] = beam.BeamInfo.LEAH;
                    parameters["Slope_Angle_End_Right"] = beam.BeamInfo.REAH;
                    parameters["Slope_Angle_Start_Left"] = beam.BeamInfo.LSAH;
                    parameters["Slope_Angle_Start_Right"] = beam.BeamInfo.RSAH;
                }

                parameters["Slope_Angle"] = beam.BeamInfo.SlopeAngle;
                parameters["Slope Angle Start"] = beam.BeamInfo.SlopeAngle;
                parameters["Slope Angle End"] = beam.BeamInfo.SlopeAngle;

                // Runs after the dictionary is filled so that its start-angle values replace the
                // ones set above. It is triggered only when the symbol has a Vertical_Start_Cut
                // parameter whose value is false.
                if (beamInstance.Symbol.GetParameter("Vertical_Start_Cut") != null && !beamInstance.Symbol.GetParameterValueAsBooleanNotNullable("Vertical_Start_Cut"))
                {
                    RecalculateStartAnglesForSlopedVerticalCut(beamInstance, beam, parameters);
                }

                beamInstance.SetParameterValues(parameters);
            }
        }

        /// <summary>
        /// The target start slope is shouldBeAngle = slope − atan(tan(rightSlope) / sin(RSAH)).
        /// With slope 0.5, a right slope of π/4 and RSAH π/2, atan(1) ≈ 0.785 gives ≈ −0.285. A
        /// point one direction-length ahead of the start is rotated by that angle about the
        /// horizontal axis perpendicular to the beam, and vYZ, the normal of the resulting cut
        /// plane, is used to measure the start curves. Any exception leaves parameters as already
        /// filled.
        /// </summary>
        private void RecalculateStartAnglesForSlopedVerticalCut(FamilyInstance beamInstance, RoofBeamM beam, Dictionary<string, object> parameters)
        {
            try
            {
                double roofSlopeAngle = beam.BeamInfo.SlopeAngle;
                double pureAngle = beam.GetRightSlope();
                double startAngleHorizontal = beam.BeamInfo?.RSAH ?? 0;
                double shouldBeAngle = roofSlopeAngle - Math.Atan(Math.Tan(pureAngle) / Math.Sin(startAngleHorizontal));

                XYZ startPoint = CurveUtils.GetEndPoint(beam.LCTransformed, 0);
                XYZ lcV = VectorUtils.GetVectorOfCurveFromEndPoint(beam.LCTransformed, 0);
                XYZ lcH = new XYZ(lcV.X, lcV.Y, 0);
                // The cross product of the beam direction and its horizontal projection is
                // horizontal and perpendicular to the beam, so rotating about it tilts the cut
                // within the beam's vertical plane.
                XYZ rotAxe = VectorUtils.GetCrossProduct(lcV, lcH).Normalize();
                XYZ rotatedPoint = startPoint + lcV;
                rotatedPoint = TransformUtils.GetPointRotated(rotatedPoint, startPoint, rotAxe, shouldBeAngle);
                XYZ vYZ = VectorUtils.GetCrossProduct(VectorUtils.GetVector(startPoint, rotatedPoint).Normalize(), rotAxe).Normalize();

                // The directions of LSAC and RSAC, the start-adjacent curves chosen by
                // CalculateEndAngles, are measured from the start point; if those curves were
                // never set, the exception is caught and the earlier values stay in place.
                XYZ v1 = VectorUtils.GetVectorFromPoint(beam.LSAC, startPoint, true);
                XYZ v2 = VectorUtils.GetVectorFromPoint(beam.RSAC, startPoint, true);

                // The result is turned into its distance from a right angle: 2.0 becomes 0.429 and
                // 1.2 becomes 0.371, while exactly π/2 is left as it is.
                double lsao = lcV.AngleOnPlaneTo(v1, vYZ);
                if (lsao > Math.PI/2)
                {
                    lsao = lsao - Math.PI / 2;
                }
                else if (lsao < Math.PI / 2)
                {
                    lsao = Math.PI / 2 - lsao;
                }


                // The operands are reversed compared with the left side, so the right curve is
                // measured in the opposite rotational sense and mirrored corners give matching
                // values.
                double rsao = v2.AngleOnPlaneTo(lcV, vYZ);
                if (rsao > Math.PI / 2)
                {
                    rsao = rsao - Math.PI / 2;
                }
                else if (rsao < Math.PI / 2)
                {
                    rsao = Math.PI / 2 - rsao;
                }

                parameters["Slope_Angle_Start_Left"] = lsao; 
                parameters["Slope_Angle_Start_Right"] = rsao;
                parameters["Slope Angle Start"] = shouldBeAngle;
            }
            catch
            {
            }

        }
        #endregion
    }
}
