/*
 * Adds nailing operations to a plate for each stud connected to it. For every stud, the code finds
 * a plate face and that face's two side planes, then builds a line across the plate through the
 * point where the stud's center line meets the face. The line is trimmed to the stud's fence sides
 * and laid out by a details layouter made from the nailing layout settings. Layout points inside
 * the stud's side planes become nailing commands, which are appended to the plate's own Cuts list.
 * An exception for one stud moves on to the next stud.
 */
using LanmeNo.CncWood.Service.DataService;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
    public class PlateToStudNailer
    {
        /// <summary>
        /// Used only to hand the Revit document to the details layouter.
        /// </summary>
        private readonly DocumentContainer _docH;

        public PlateToStudNailer(DocumentContainer docH)
        {
            _docH = docH;
        }
         
        public List<ICut> Nail(IParsedBeamWithCuts plate, List<ConnectedParsedBeamInfo> studsToNail, PlatesToStudsNailingConfiguration nailingSettings)
        {
            var resultCuts = new List<ICut>();

            try
            {
                // This changes the caller's settings object, so the zero side offset stays on it
                // after the call.
                nailingSettings.LayoutSettings.SideOffset = 0;

                var rule = new SDRule()
                {
                    XAxis = nailingSettings.LayoutSettings
                };
                // Only the rule, with the layout settings as its X axis, and the document are
                // supplied; the other arguments are null.
                var detailer = new DetailsLayouter(null, rule, _docH.Doc, null, null);

                foreach (var connectedStudInfo in studsToNail)
                {
                    try
                    {
                    // Picks the plate plane whose normal is the negation of the bounding plane at
                    // the stud's connection position.
                    var plane_orign = plate.ParsedBeam.BP.FindPlaneByNormal(plate.ParsedBeam.BP.GetBoundingPlaneByPosition(connectedStudInfo.Position).Normal.Negate());
                    
                    Plane? plane1 = null;
                    Plane? plane2 = null;
                    
                    // Both side planes are filled through ref and stay null if none is found.
                    plate.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(plane_orign, ref plane1, ref plane2);
                    var plane_orign_CenterL_intersect = plane_orign.Intersect(connectedStudInfo.Beam.BP.CenterL);

                    // First tries a line along the stud's FenceSideOp direction through the
                    // center-line intersection.
                    var directionAxis = connectedStudInfo.Beam.PV.FenceSideOp;
                    var lineBetweenPlanes = plane_orign_CenterL_intersect.NewLine(directionAxis);
                    
                    var planeSide1_planes_intersect = plane1.Intersect(lineBetweenPlanes);
                    var planeSide2_planes_intersect = plane2.Intersect(lineBetweenPlanes);


                    // If either side plane misses that line, the stud's TopSide direction is tried
                    // instead.
                    if (planeSide1_planes_intersect == null || planeSide2_planes_intersect == null)
                    {
                        directionAxis = connectedStudInfo.Beam.PV.TopSide;
                        lineBetweenPlanes = plane_orign_CenterL_intersect.NewLine(directionAxis);

                        planeSide1_planes_intersect = plane1.Intersect(lineBetweenPlanes);
                        planeSide2_planes_intersect = plane2.Intersect(lineBetweenPlanes);

                        if (planeSide1_planes_intersect != null && planeSide2_planes_intersect != null)
                        {
                            directionAxis = planeSide1_planes_intersect.GetVector(planeSide2_planes_intersect);
                        }
                    }
                    // A stud is skipped when both directions fail to reach both side planes.
                    if (planeSide1_planes_intersect == null || planeSide2_planes_intersect == null)
                    {
                        continue;
                    }
                    var newLine = planeSide1_planes_intersect.NewLine(planeSide2_planes_intersect);
                    // The span between side planes is cut back to the stud's fence sides; a null
                    // result skips layout.
                    newLine = connectedStudInfo.Beam.BP.TrimCurve(newLine, connectedStudInfo.Beam.BP.FenceSide, connectedStudInfo.Beam.BP.FenceSideOp);
                    
                    if (newLine != null)
                    {
                        var detailsLayouts = detailer.GetDetailLayouts(newLine as Line);
                        var allPts = new List<XYZ>();
                        foreach (var detailsLayout in detailsLayouts)
                        {
                            foreach (var pd in detailsLayout.LayoutPoints())
                            {
                                // Layout points outside the stud's side planes are dropped, so
                                // nails stay over the stud.
                                if (connectedStudInfo.Beam.BP.IsPointInsideSidePlanes(pd.LayoutLocation))
                                {
                                    allPts.Add(pd.LayoutLocation);
                                }
                            }

                        }

                        if (allPts.IsNotEmpty())
                        {
                            var nailingCuts = NailingHelperUtils.GenerateNailingCommands(plate.ParsedBeam, plane_orign, allPts);
                            if (nailingCuts.IsNotEmpty())
                            {
                                // Creates the plate's cut list on first use so AddRange has a
                                // target.
                                if (plate.Cuts == null)
                                {
                                    plate.Cuts = new List<ICut>();
                                }
                                // Each generated command takes the device index and nail length
                                // from the settings.
                                nailingCuts.ForEach(c=> c.ToolID = nailingSettings.NailingDeviceIndex);
                                nailingCuts.ForEach(c=> c.NailLength = nailingSettings.NailLength);

                                plate.Cuts.AddRange(nailingCuts);
                            }

                        }

                    }                   
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }


            return resultCuts;
        }         
    }
}
