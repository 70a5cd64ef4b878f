/*
 * Turns a dovetail-rectangle detail family instance on a beam into one square tenon and two seat
 * cuts that trim the sides of that tenon. The cut's position, Left or otherwise, picks the side
 * plane used as the rotation axis and the tenon orientation. The detail's length direction picks
 * the working beam face. The CNC parameters give the size. The tenon is added first. Both seat
 * cuts are built from lines tilted by the cone angle and are added after it. If any guard fails,
 * the list comes back empty, and an exception anywhere also discards the tenon already added.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts
{
    /// <summary>
    /// Parses rectangle dovetail details into a tenon plus two side seat cuts.
    /// </summary>
    public class DovtailRectangleTenonByDetailCutParser : ICutParser
    {
        /// <summary>
        /// Returns the tenon and both seat cuts only when every guard passes and no step throws.
        /// Otherwise it returns an empty list.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beamM, Models.CutInfo cut)
        {
            var result = new List<ICut>();
            try
            {
                if (cut is not null && cut.CuttingElement is not null)
                {
                    // Only instances accepted by the mortise parser's element check are handled
                    // here. Any other cutting element yields an empty list.
                    if (cut.CuttingElement is FamilyInstance fI && DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(fI))
                    {
                        if (beamM is not null && fI is not null)
                        {
                            // A null connector location stops parsing with an empty result.
                            XYZ location = CutsByDetailsHelperUtils.GetLocationPointByConnector(fI);
                            if (location is not null)
                            {
                                XYZ longDir = CutsByDetailsHelperUtils.GetDetailLengthDirection(fI);
                                XYZ crossDir = CutsByDetailsHelperUtils.GetDetailWidthDirection(fI);

                                
                                // Every position other than Left, including None, falls back to
                                // the beam's Right plane as the rotation axis.
                                Plane currSizePlane = cut.Position == Enums.CutPosition.Left ? beamM.BP.Left : beamM.BP.Right;

                                Enums.CutPosition eToPlane = Enums.CutPosition.None;
                                // The working face is the beam plane whose normal matches the
                                // detail length direction. Its position is also used as the tenon
                                // Position.
                                Plane sPlane = beamM.BP.FindPlaneByNormal(longDir, out eToPlane);

                                if (eToPlane != Enums.CutPosition.None && sPlane is not null)
                                {
                                    Plane rPlane = null;
                                    Plane lPlane = null;
                                    
                                    // Both neighbouring side planes of the working face are
                                    // required. If either is missing, nothing is produced.
                                    beamM.BP.FindLeftRightSidePlanesForCutPossition(sPlane, out rPlane, out lPlane);
                                    if ( rPlane is not null && lPlane is not null)
                                    {
                                        // Missing parameters read as plain doubles through the
                                        // not-nullable getter. The offset widens the tenon, so a
                                        // CNC Width of 40 with an offset of 2 gives 42.
                                        double offset = fI.GetParameter_InstanceOrType("CNC Offset").GetParameterValueAsDoubleNotNullable();
                                        double width = fI.GetParameter_InstanceOrType("CNC Width").GetParameterValueAsDoubleNotNullable() + offset;
                                        double depth = fI.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                                        double lenght = fI.GetParameter_InstanceOrType("CNC Length").GetParameterValueAsDoubleNotNullable();

                                        //center point of connector projected to plane custPos
                                        XYZ srCenterOfPanel = LineUtils.NewLineUnbound(location, longDir).CurvePlaneIntersection(sPlane);

                                        //move with lenght / 2 for proper posion of the tenon base
                                        location = srCenterOfPanel - (longDir * (lenght / 2));

                                        //move with depth for point at the base end of tenon for end point for calc angle
                                        XYZ pointAtDepthOfTenon = location + CutsByDetailsHelperUtils.GetDetailNormalByPriority(fI) * depth;

                                        ///////////////////////////////////////////
                                        //calc dovtail Rectangle tenon on rPlane //
                                        
                                        ICut tenonOnRPlane = new Tenon() { 
                                            Position = eToPlane, 
                                            Angle = Math.PI/2, 
                                            Bevel = 0, 
                                            Depth = depth,                                            
                                            DistanceFromStart1 = pointAtDepthOfTenon.DistanceFromStart(beamM.BP.StartPlaneForDistance),
                                            Length = lenght,
                                            Width = width ,
                                            CrossMeas = location.DistanceTo(ProjectionUtils.PointProjectionOnPlane(lPlane, location)),
                                            Shape = TenonShape.Square,
                                            Orientation = cut.Position == Enums.CutPosition.Left ? VectorDirection.SecondSide : VectorDirection.FirstSide 
                                        };
                                        // The tenon is stored before the seat cuts. Callers
                                        // therefore see it at index 0 when all three are produced.
                                        result.Add((ICut)tenonOnRPlane);
                                        
                                        ////////////////////////////////////////////////////////
                                        //rotate transform is applied on every cut by details //
                                        //for rotatation of tenon base                        //

                                        double cone = fI.GetParameter_InstanceOrType("CNC Cone").GetParameterValueAsDoubleNotNullable();
                                        // A rotation by 2π minus the cone equals a rotation by
                                        // minus the cone. For a cone of 0.2, the two transforms
                                        // turn the length direction by +0.2 and by about −0.2
                                        // around the side plane normal.
                                        Transform rotateTToLSP = Transform.CreateRotation(currSizePlane.Normal, cone);
                                        Transform rotateTToRSP = Transform.CreateRotation(currSizePlane.Normal, 2 * Math.PI - cone);

                                        //swap values if position is right
                                        if ( cut.Position == Enums.CutPosition.Right)
                                        {
                                            // For a Right cut the two rotations trade places, so
                                            // each tilted line still leans toward its own side.
                                            rotateTToLSP = Transform.CreateRotation(currSizePlane.Normal, 2 * Math.PI - cone);
                                            rotateTToRSP = Transform.CreateRotation(currSizePlane.Normal, cone);
                                        }

                                        //this dir are from center of tenon base to start of children cut
                                        XYZ dirOfTenonBaseToLeftPlane = rotateTToLSP.OfVector(longDir);
                                        // Rotating longDir leaves its length unchanged. That keeps
                                        // both tilted directions usable as line directions.
                                        XYZ dirOfTenonBaseToRightPlane = rotateTToRSP.OfVector(longDir);

                                        ///////////////////////////////////////
                                        //on left and right plane are points //
                                        //for cutoff children at dovtail     //
                                        XYZ pLPlane = srCenterOfPanel + (rPlane.Normal * (width / 2));
                                        // Each start point lies half the widened width from the
                                        // panel centre, along one side plane normal. The rPlane
                                        // normal is used for pLPlane and the lPlane normal for
                                        // pRPlane.
                                        XYZ pRPlane = srCenterOfPanel + (lPlane.Normal * (width / 2));

                                        //plane on opposite site of element for calc cross point (boundary)
                                        Plane opositeToSRPlane = beamM.BP.FindPlaneByNormal(sPlane.Normal.Negate());

                                        /////////////////////////////////
                                        //children cut on right plane  //                                   
                                        Autodesk.Revit.DB.Line linePLPlaneDir = LineUtils.NewLineUnbound(pLPlane, dirOfTenonBaseToLeftPlane);

                                        // Each tilted line is cut by the opposite face and by the
                                        // working face. The working face hit is the base point of
                                        // one seat cut.
                                        XYZ crossOpositePLPlaneDir = linePLPlaneDir.CurvePlaneIntersection(opositeToSRPlane);
                                        // This point on the working face is the base of the seat
                                        // cut that sits on the right plane.
                                        XYZ cromNEWBasePLPlaneDir = linePLPlaneDir.CurvePlaneIntersection(sPlane);

                                        //line between opposite(first side) plane and new base of children cut
                                        Line rFirstCrossFig = LineUtils.NewLineBound(crossOpositePLPlaneDir, cromNEWBasePLPlaneDir);

                                        //////////////////////////////////
                                        //children cut on left plane    //

                                        Autodesk.Revit.DB.Line linePRPlaneDir = LineUtils.NewLineUnbound(pRPlane, dirOfTenonBaseToRightPlane);

                                        // The same two crossings are taken for the line tilted the
                                        // other way.
                                        XYZ crossOpositePRPlaneDir = linePRPlaneDir.CurvePlaneIntersection(opositeToSRPlane);
                                        // This point on the working face is the base of the seat
                                        // cut that sits on the left plane.
                                        XYZ cromNEWBasePRPlaneDir = linePRPlaneDir.CurvePlaneIntersection(sPlane);

                                        //line between opposite(first side) plane and new base of children cut
                                        Line lFirstCrossFig = LineUtils.NewLineBound(crossOpositePRPlaneDir, cromNEWBasePRPlaneDir);

                                        //////////////////////////////////
                                        //calc points for base children cut

                                        XYZ detailNormalPriority = CutsByDetailsHelperUtils.GetDetailNormalByPriority(fI);
                                        
                                        // Both seat cut reference points sit half the tenon depth
                                        // from their base points, along the detail normal.
                                        XYZ pointAtDepthOfChChutLeftChildren = cromNEWBasePLPlaneDir + detailNormalPriority * (depth / 2);
                                        // This point feeds the left plane seat cut. It comes from
                                        // the pRPlane line, not from the pLPlane line.
                                        XYZ pointAtDepthOfChChutRightChildren = cromNEWBasePRPlaneDir + detailNormalPriority * (depth / 2);



                                        //////////////////////////////////////
                                        //new seat cut aka children cut     //
                                        //on left plane                     //
                                        SeatCut lPlaneChChutSide = new SeatCut()
                                        {
                                            Type = Enums.CutType.SeatCut,
                                            Position = beamM.BP.FindPositionByNormal(lPlane.Normal),
                                            Angle = Math.PI/2,
                                            Bevel = -cone,
                                            CutDepth = pointAtDepthOfChChutRightChildren.DistanceTo(lPlane),
                                            CutLenght = depth,
                                            DistanceFromStart1 = pointAtDepthOfChChutRightChildren.DistanceTo(beamM.BP.StartPlaneForDistance),
                                        };
                                        // The left plane seat cut takes −cone as its bevel and
                                        // measures depth to lPlane. Its length along the cut is
                                        // the full tenon depth.
                                        result.Add(lPlaneChChutSide);

                                        //on right plane
                                        SeatCut rPlaneChChutSide = new SeatCut()
                                        {
                                            Type = Enums.CutType.SeatCut,
                                            Position = beamM.BP.FindPositionByNormal(rPlane.Normal),
                                            Angle = Math.PI / 2,
                                            Bevel = cone,
                                            CutDepth = pointAtDepthOfChChutLeftChildren.DistanceTo(rPlane),
                                            CutLenght = depth,
                                            DistanceFromStart1 = pointAtDepthOfChChutLeftChildren.DistanceTo(beamM.BP.StartPlaneForDistance),
                                        };
                                        // The right plane seat cut mirrors the left one. It uses
                                        // +cone as its bevel and measures to rPlane.
                                        result.Add(rPlaneChChutSide);


                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Replacing the list drops any cuts added before the exception, so the result is
                // never partial.
                result = new List<ICut>();
            }

            // An empty list here means a guard failed or an exception was thrown.
            return result;
        }
    }
}
