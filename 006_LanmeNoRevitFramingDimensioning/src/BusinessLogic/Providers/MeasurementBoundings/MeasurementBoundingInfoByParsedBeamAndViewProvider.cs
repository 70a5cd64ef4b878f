/*
 * For a parsed beam in a drawing view, finds four bounding planes ordered by screen side and the
 * lines where they cut the view's plane. Provide picks the beam's side plane that faces the view
 * and gets the left and right planes around it. It passes those, together with the beam's own Left
 * and Right planes, to SortBoundingPlanesByView. Any missing piece or any exception gives a null
 * result, so callers must check for null.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings
{
    public class MeasurementBoundingInfoByParsedBeamAndViewProvider : IValueProvider<IMeasurementBoundingLinesArgs, MeasurementBoundingInfo>
    {
        private DocumentContainer _docH;

        public MeasurementBoundingInfoByParsedBeamAndViewProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public MeasurementBoundingInfo Provide(IMeasurementBoundingLinesArgs item)
        {
            MeasurementBoundingInfo lines = null;

            if (item != null)
            {
                // Exceptions from the geometry helpers are swallowed, and the result stays null.
                try
                {
                    // Only the parsed-beam argument form is handled, and any other implementation
                    // returns null.
                    if (item is ParsedBeamMeasurementBoundingLinesArgs args)
                    {
                        View viewV = item.V;
                        IParsedBeam beam = args.B;

                        BoundingPlanes beamBoundingPlanes = beam.BP;
                        // The side plane counts as facing if its normal is parallel to the view
                        // direction in either sense, so a plane seen from behind also matches.
                        Plane beamFacingPlane = beamBoundingPlanes.SidePlanes
                            .Find(sp => VectorUtils.IsVectorsEqualAnySideByPointCompare(sp.Normal, viewV.ViewDirection));

                        if (beamFacingPlane != null)
                        {
                            var viewUp = viewV.UpDirection;
                            var viewR = viewV.RightDirection;

                            Plane leftPlane = null;
                            Plane rightPlane = null;
                            beamBoundingPlanes.FindLeftRightSidePlanesForCutPossition(beamFacingPlane, ref leftPlane, ref rightPlane);

                            if (leftPlane != null && rightPlane != null)
                            {
                                // The beam's Left and Right planes form the first pair. The two
                                // planes found around the facing plane form the second pair, which
                                // the sort places into the Bottom and Top slots.
                                MeasurementBoundingPlanes sortedPlanes = SortBoundingPlanesByView(viewV, beamFacingPlane,
                                    beamBoundingPlanes.Left, beamBoundingPlanes.Right, leftPlane, rightPlane);

                                if (sortedPlanes != null)
                                {
                                    // This plane passes through the view origin, normal to the
                                    // view direction. Cutting each sorted plane with it gives that
                                    // plane's trace line in the view.
                                    Plane otherPlane = PlaneUtils.NewPlane(viewV.ViewDirection, viewV.Origin);

                                    Line leftLine = sortedPlanes.Left.PlanePlaneIntersection(otherPlane);
                                    Line rightLine = sortedPlanes.Right.PlanePlaneIntersection(otherPlane);
                                    Line bottomLine = sortedPlanes.Bottom.PlanePlaneIntersection(otherPlane);
                                    Line topLine = sortedPlanes.Top.PlanePlaneIntersection(otherPlane);

                                    // If any of the four intersections comes back null, no result
                                    // is built.
                                    if (leftLine != null && rightLine != null && bottomLine != null && topLine != null)
                                    {
                                        lines = new MeasurementBoundingInfo()
                                        {
                                            Planes = sortedPlanes,
                                            Lines = new MeasurementBoundingLines()
                                            {
                                                Left = leftLine,
                                                Right = rightLine,
                                                Bottom = bottomLine,
                                                Top = topLine,
                                            }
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
            }

            return lines;
        }

        /// <summary>
        /// Orders two pairs of planes along the view's screen axes. A probe line through the view
        /// origin along the right direction crosses the first pair, and one along the up direction
        /// crosses the second pair. Each pair is sorted by its crossing points with a comparer
        /// built on that probe's direction. Index 0 fills Left or Bottom and index 1 fills Right or
        /// Top.
        /// </summary>
        private MeasurementBoundingPlanes SortBoundingPlanesByView(View view,
            Plane beamFacingPlane,
            Plane leftP, Plane rightP, Plane bottomP, Plane topP)
        {
            MeasurementBoundingPlanes sortedPlanes = null;
            Line viewDirectionTopLine = LineUtils.NewLineUnbound(view.Origin, view.RightDirection);
            Line viewDirectionSideLine = LineUtils.NewLineUnbound(view.Origin, view.UpDirection);
            // If rightP's normal lies along the view's up direction, the probe lines trade places.
            // The first pair is then sorted along the up direction but still fills the Left and
            // Right slots.
            if (VectorUtils.IsVectorsEqualAnySideByPointCompare(view.UpDirection, rightP.Normal))
                SwapUtills.Swap(ref viewDirectionTopLine, ref viewDirectionSideLine);

            XYZ leftPIntersect = viewDirectionTopLine.CurvePlaneIntersection(leftP);
            XYZ rightPIntersect = viewDirectionTopLine.CurvePlaneIntersection(rightP);
            XYZ bottomPIntersect = viewDirectionSideLine.CurvePlaneIntersection(bottomP);
            XYZ topPIntersect = viewDirectionSideLine.CurvePlaneIntersection(topP);
            // If any of the four crossing points is missing, the method returns null.
            if (leftPIntersect != null && rightPIntersect != null && bottomPIntersect != null && topPIntersect != null)
            {
                List<Tuple<XYZ, Plane>> topPlanes = new List<Tuple<XYZ, Plane>>()
                {
                    Tuple.Create(leftPIntersect, leftP),
                    Tuple.Create(rightPIntersect, rightP),
                };

                topPlanes = topPlanes.OrderBy(x => x.Item1, new XYZ_ByDirectionComparer(viewDirectionTopLine.Direction)).ToList();

                List<Tuple<XYZ, Plane>> sidePlanes = new List<Tuple<XYZ, Plane>>()
                {
                    Tuple.Create(bottomPIntersect, bottomP),
                    Tuple.Create(topPIntersect, topP),
                };

                sidePlanes = sidePlanes.OrderBy(x => x.Item1, new XYZ_ByDirectionComparer(viewDirectionSideLine.Direction)).ToList();

                // ViewPlane keeps the facing plane as passed in, and only the other four planes
                // are reordered.
                sortedPlanes = new MeasurementBoundingPlanes()
                {
                    ViewPlane = beamFacingPlane,
                    Left = topPlanes[0].Item2,
                    Right = topPlanes[1].Item2,
                    Bottom = sidePlanes[0].Item2,
                    Top = sidePlanes[1].Item2,
                };
            }

            return sortedPlanes;
        }
    }
}
