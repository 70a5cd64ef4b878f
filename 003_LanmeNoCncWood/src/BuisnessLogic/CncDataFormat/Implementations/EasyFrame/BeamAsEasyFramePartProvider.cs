/*
 * Turns one parsed beam or stud of a framed host into an EasyFrame Part record, or into null when
 * that is not possible. Provide classifies the element, takes the marking rule for its CNC type
 * from the host's analyzer configuration, and builds two outlines: an elevation outline from the
 * beam face whose normal matches the host's Back normal, and a plan outline from the face nearest
 * the host's Bottom normal for the EasyFrame saw type, or nearest the Top normal otherwise. Each
 * outline point is measured from the host's reference planes, converted to decimal inches and
 * rounded to two places. Labels and sizes are filled in only when both outlines have points.
 */
using Autodesk.Revit.DB;

using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Utilities;

using EasyFrameEzf;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame
{
    public class BeamAsEasyFramePartProvider : IBeamAsPartProvider<EasyFramePartWrapper>
    {
        /// <summary>
        /// Document container that every marking rule call and every unit conversion in this class
        /// reads from.
        /// </summary>
        private DocumentContainer _docH;
        public BeamAsEasyFramePartProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Builds the outlines first, then fills labels and sizes, and returns the part wrapped
        /// together with the original arguments.
        /// </summary>
        public EasyFramePartWrapper Provide(BeamAsPartProviderArgs item)
        {
            // Any exception is swallowed and the method returns null. This includes one thrown by
            // the outline helpers on a beam with no usable faces, so callers see such a failure
            // the same way as an unsupported element.
            try
            {
                var frameParser = item.Frame;
                var frameMain = item.Layer;
                var beam = item.Beam;

                LanmeNo.ElementUtils.StorageClasses.CNCElementType cncType = HelperUtils.DefineCncElementType(beam.ParsedBeam.E);

                // Elements whose CNC type is Unknown skip the whole body and produce null.
                if (cncType != ElementUtils.StorageClasses.CNCElementType.Unknown)
                {
                    Element element = beam.ParsedBeam.E;

                    FrameAnalyzerConfiguration fConfig = frameParser.Frame.FrameAnalyzerConfig;
                    var markingRule = fConfig.MarkingConfig.GetMarkingConfigForElementType(cncType);

                    EasyFrameEzf.EasyFrameEzf.Part part = new EasyFrameEzf.EasyFrameEzf.Part();

                    //IMPORTANT: current EasyFrame format exporter is working ONLY with beams/studs that are against wall's Back surface!
                    part.ElevationPoints = CalculateElevationViewPointsForPart(frameParser, beam);
                    // The global saw type picks the plan face. EasyFrame uses the Bottom face,
                    // measured from the host's Front. Other saw types use the Top face, measured
                    // from the host's Back.
                    if (Core.SawType == LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.EasyFrame)
                        part.PlanviewPoints = CalculateBottomViewPointsForPart(frameParser, beam);
                    else
                        part.PlanviewPoints = CalculateTopViewPointsForPart(frameParser, beam);

                    // A part with an empty elevation or plan outline is dropped (null), so every
                    // returned part has both outlines.
                    if (!part.ElevationPoints.IsNullOrEmptyIList() && !part.PlanviewPoints.IsNullOrEmptyIList())
                    {
                        // The element's UniqueId is lowercased, so the same element always maps to
                        // the same identifier.
                        part.PartUniqueId = element.UniqueId.ToLower();
                        part.Material = markingRule.GenerateMaterialName(element, "0", _docH);
                        part.PartTypeName = markingRule.GenerateMemberTypeName(element, "0", _docH)?.Replace(" ", "");
                        part.FamilyTypeId = DefineFamilyTypeId(markingRule.GenerateMemberTypeIdName(element, "0", _docH));

                        part.PartId = markingRule.GenerateMarkLabelName(element, "", _docH);

                        // Parts are marked for cutting unless the export configuration asks for
                        // marking only.
                        part.CutMe = !fConfig.ExportConfig.FrameElementsConfig.OnlyMarking;

                        part.BundleLayer = 0;

                        part.SpecialInstructions = null;
                        part.SubAssemblyName = null;
                        part.SubAssemblyInnerWidth = 0.0d;
                        part.SubAssemblyStartX = 0.0d;
                        part.SubAssemblyEndX = 0.0d;
                        part.SheathingOffsetLeft = 0.0d;
                        part.SheathingOffsetRight = 0.0d;

                        //Beam thickness!
                        part.Thickness = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(element.GetB(), _docH.CurrentProjectDocument, 3), 2);

                        //Beam width!
                        part.Width = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(element.GetBeamD(), _docH.CurrentProjectDocument, 3), 2);

                        // The raw "#d" parameter value is read first and then converted in place,
                        // like the other sizes.
                        part.BuildingComponentDepth = element.GetParameterValueInstaceOrTypeDoubleNotNulable("#d");
                        part.BuildingComponentDepth = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(part.BuildingComponentDepth, _docH.CurrentProjectDocument, 3), 2);

                        Parameter p = null;
                        // The "#d_true" parameter is tried first. If it is not found (p stays
                        // null), the unprefixed "d_true" name is tried.
                        double d_true = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(element, "#d_true", out p);
                        if (p == null)
                        {
                            p = null;
                            d_true = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(element, "d_true", out p);

                        }
                        // ComponentHeight is set only when one of the two parameters exists.
                        // Otherwise it keeps the Part's default value.
                        if (p != null)
                            part.ComponentHeight = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(d_true, _docH.CurrentProjectDocument, 3), 2);

                        // The length comes from the beam's solids rather than a parameter. It is
                        // rounded the same way, so a converted 3.457 is stored as 3.46.
                        part.ComponentLength = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(beam.ParsedBeam.L_by_Solids, _docH.CurrentProjectDocument, 3), 2);

                        return new EasyFramePartWrapper(part, item);
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// The EasyFrame saw takes framing members only: EasyFrameFormat skips siding and paneling
        /// layers, so there is no trimming outline part to give.
        /// </summary>
        public EasyFramePartWrapper CreateSidingTrimmingOutlinePart(IParsedHost frame, IParsedSidingLayer sidingLayer)
        {
            return null;
        }

        /// <summary>
        /// Plan outline as seen from above: corners of the face nearest the host's Top normal. X is
        /// measured from the host's Left plane and Y from its Back plane.
        /// </summary>
        private List<EasyFrameEzf.EasyFrameEzf.PlotPoint> CalculateTopViewPointsForPart(IParsedHost parsedHost, LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts analyzedBeam)
        {
            var beamFaceContourPoints = GetContourPointsOfParticularBeamFace(analyzedBeam, parsedHost.BP.Top.Normal);

            List<EasyFrameEzf.EasyFrameEzf.PlotPoint> points = new List<EasyFrameEzf.EasyFrameEzf.PlotPoint>();

            foreach (var item in beamFaceContourPoints)
            {
                var point = new EasyFrameEzf.EasyFrameEzf.PlotPoint();
                // The distance is taken first and then overwritten by its converted and rounded
                // value. The same two-step pattern is used for every coordinate in the three
                // outline methods.
                point.X = item.DistanceTo(parsedHost.BP.Left, true, 1, -1);
                point.X = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.X, _docH.CurrentProjectDocument, 3), 2);

                point.Y = item.DistanceTo(parsedHost.BP.Back, true, -1, 1);
                point.Y = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.Y, _docH.CurrentProjectDocument, 3), 2);

                points.Add(point);
            }
            return points;
        }
        /// <summary>
        /// Same as the top view, except the face is picked by the host's Bottom normal and Y is
        /// measured from the Front plane instead of the Back plane.
        /// </summary>
        private List<EasyFrameEzf.EasyFrameEzf.PlotPoint> CalculateBottomViewPointsForPart(IParsedHost parsedHost, LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts analyzedBeam)
        {
            var beamFaceContourPoints = GetContourPointsOfParticularBeamFace(analyzedBeam, parsedHost.BP.Bottom.Normal);

            List<EasyFrameEzf.EasyFrameEzf.PlotPoint> points = new List<EasyFrameEzf.EasyFrameEzf.PlotPoint>();

            foreach (var item in beamFaceContourPoints)
            {
                var point = new EasyFrameEzf.EasyFrameEzf.PlotPoint();
                point.X = item.DistanceTo(parsedHost.BP.Left, true, 1, -1);
                point.X = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.X, _docH.CurrentProjectDocument, 3), 2);

                point.Y = item.DistanceTo(parsedHost.BP.Front, true, -1, 1);
                point.Y = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.Y, _docH.CurrentProjectDocument, 3), 2);

                points.Add(point);
            }
            return points;
        }

        /// <summary>
        /// Elevation outline: X is measured from the host's Left plane and Y from its Bottom plane.
        /// The points are read from the Back-facing face.
        /// </summary>
        private List<EasyFrameEzf.EasyFrameEzf.PlotPoint> CalculateElevationViewPointsForPart(IParsedHost parsedHost, LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts analyzedBeam)
        {
            var face = GetFaceForElevationViewPoints(parsedHost, analyzedBeam);
            var result = ExtractCornerPointsFromFaceOuterLoop(face);

            // If no matching face was found, or the face has more than one outer loop, the outline
            // falls back to the face nearest the Back normal.
            if (result.IsEmpty())
                result = GetContourPointsOfParticularBeamFace(analyzedBeam, parsedHost.BP.Back.Normal);

            List<EasyFrameEzf.EasyFrameEzf.PlotPoint> points = new List<EasyFrameEzf.EasyFrameEzf.PlotPoint>();

            foreach (var item in result)
            {
                var point = new EasyFrameEzf.EasyFrameEzf.PlotPoint();
                point.X = item.DistanceTo(parsedHost.BP.Left, true, 1, -1);
                point.X = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.X, _docH.CurrentProjectDocument, 3), 2);

                point.Y = item.DistanceTo(parsedHost.BP.Bottom, true, 1, -1);
                point.Y = Math.Round(Revit.UnitUtilities.MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.Y, _docH.CurrentProjectDocument, 3), 2);

                points.Add(point);
            }
            return points;
        }

        /// <summary>
        /// Returns null when no planar face has exactly the host's Back normal. Callers treat that
        /// as an empty outline.
        /// </summary>
        private Face GetFaceForElevationViewPoints(IParsedHost parsedHost, LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts analyzedBeam)
        {
            if (Core.SawType == LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.EasyFrame)
            {
                // For the EasyFrame saw, the search runs over the beam's parsed faces.
                var face = analyzedBeam.ParsedBeam.Faces.Find(f => (f.F is PlanarFace pf) && pf.GetNormal().AreEqual(parsedHost.BP.Back.Normal))?.F;

                return face;
            }
            else
            {
                // For other saws, the search runs over the faces of the solid built from the
                // beam's BP. Any null along that chain gives a null face.
                var face = analyzedBeam.ParsedBeam.BP.GetSolid()?.GetFaces()?.Find(f => (f is PlanarFace pf) && pf.GetNormal().AreEqual(parsedHost.BP.Back.Normal));
                return face;
            }
        }

        /// <summary>
        /// Picks the face whose normal is closest in angle to desiredNormal. Among faces sharing
        /// that exact normal, it takes the one lying farthest along desiredNormal and returns that
        /// face's corners.
        /// </summary>
        private List<XYZ> GetContourPointsOfParticularBeamFace(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts analyzedBeam, XYZ desiredNormal)
        {
            // Only faces with at least one outside loop are considered. If none qualify, the Last
            // call below throws, and Provide turns that into null.
            var facesWithOutsideContours = analyzedBeam.ParsedBeam.Faces.Where(f => !f.F.GetOutsideLoops().ToList().IsNullOrEmptyIList()).ToList();

            var closestFaceToDesired = facesWithOutsideContours.FirstOrDefault();
            // The first face's angle is the starting best. The loop then replaces it only on a
            // strictly smaller angle, so on ties the earliest face wins.
            double angleFromClosestFace = closestFaceToDesired == null ? double.MaxValue : desiredNormal.GetAngle(closestFaceToDesired.N, Math.PI);

            foreach (var item in facesWithOutsideContours)
            {
                double angle = desiredNormal.GetAngle(item.N, Math.PI);

                if (angle < angleFromClosestFace)
                {
                    angleFromClosestFace = angle;
                    closestFaceToDesired = item;
                }
            }


            var compDir = new LanmeNo.Geometry.Comparers.XYZ_ByDirectionComparer(desiredNormal);
            // Parallel faces, such as the two sides of a stud, are ordered by plane origin along
            // desiredNormal. Last picks the outermost one in that direction.
            var farthestFace = facesWithOutsideContours.Where(f => f.N.IsVectorsEqual(closestFaceToDesired.N)).OrderBy(x => x.F.GetPlane().Origin, compDir).Last();

            return ExtractCornerPointsFromFaceOuterLoop(farthestFace.F);
        }

        /// <summary>
        /// Returns the start point of each edge of the face's single outer loop, in reverse loop
        /// order.
        /// </summary>
        private List<XYZ> ExtractCornerPointsFromFaceOuterLoop(Face face)
        {
            // A null face yields an empty list rather than an exception, which lets the elevation
            // outline fall back.
            if (face == null)
                return new List<XYZ>();

            var faceOuterLoops = face.GetOutsideLoops();

            var result = new List<XYZ>();

            // A face with zero outer loops, or with several, yields an empty list.
            if (faceOuterLoops.Count() == 1)
            {
                result = faceOuterLoops.First().Select(e => e.EndPoint(0)).ToList();
                // The loop order is reversed before the points are returned; each outline is
                // handed on in that reversed order.
                result.Reverse();
            }

            return result;
        }

        private int DefineFamilyTypeId(string memeberTypeName)
        {
            return 0;
        }
    }
}
