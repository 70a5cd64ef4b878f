/*
 * Builds a mortise cut on a beam from a rounded tenon detail instance, then adds the drill cuts
 * that belong to that detail. Calculate delegates the mortise to the static
 * CreateMortiseCutFromElement, which locates the detail by its connector and measures it against
 * the beam's bounding planes. Each drill detail found on the instance is passed to the injected
 * drill parser. Failures give an empty list, or null from the static builder.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
	public class MortiseByTenonDetailCutParser : ICutParser
	{
		ICutParser _drillByDetailParser;

		public MortiseByTenonDetailCutParser(ICutParser drillByDetailParser)
        {
			_drillByDetailParser = drillByDetailParser;
		}

		public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
		{
			try
			{
				// Only RoundedTenonMortise cuts whose cutting element passes IsRoundedTenon are
				// handled. Anything else returns an empty list.
				if (cut != null && cut.Type == CutType.RoundedTenonMortise && cut.CuttingElement != null && TenonByDetailCutParser.IsRoundedTenon(cut.CuttingElement as FamilyInstance))
				{
					var result = new List<ICut>();

					var mortise = CreateMortiseCutFromElement(beam, cut.CuttingElement as FamilyInstance);

					// A null mortise is skipped, so the result may hold only drill cuts, or
					// nothing.
					if (mortise != null)
						result.Add(mortise);

					// The drill parser is optional. When it is null, only the mortise is returned.
					// Drill cuts are appended after the mortise in the order
					// ExtractDrillDetailsCuts gives them.
					if(_drillByDetailParser != null)
					{
						var drillsByDetail = DrillCutByDetailParser.ExtractDrillDetailsCuts(cut.CuttingElement as FamilyInstance);

						if (!drillsByDetail.IsNullOrEmptyIList())
						{
							foreach (var d in drillsByDetail)
							{
								result.AddRange(_drillByDetailParser.Calculate(beam, d));
							}
						}
					}

					return result;
				}
			}
			catch { }

			return new List<ICut>();
		}

		public static MortiseCut CreateMortiseCutFromElement(IParsedElement beamM, FamilyInstance tenon)
		{
			try
			{
				if (beamM != null && tenon != null)
				{
					var insertionPoint = CutsByDetailsHelperUtils.GetLocationPointByConnector(tenon);

					double cutLenght = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(tenon.GetParameter_InstanceOrType("CNC Length"));

					// Without a connector point, or with a zero CNC Length, no mortise is built.
					if (insertionPoint != null && !DoubleUtilities.IsDoublesEqual(0, cutLenght))					
					{
						// The face being cut is the side plane nearest the insertion point.
						var cutPositionPlane = beamM.BP.FindNearestSidePlaneToPoint(insertionPoint);

						if (cutPositionPlane != null)
						{
							var cutPossition = beamM.BP.FindPositionByNormal(cutPositionPlane.Normal);

							if (cutPossition != CutPosition.None)
							{
								Plane leftSidePlane = null;
								Plane rightSidePlane = null;

								beamM.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, ref leftSidePlane, ref rightSidePlane);

								if(leftSidePlane != null && rightSidePlane != null)
								{
									var mortise = new MortiseCut(null)
									{
										Position = cutPossition,
										Shape = CutsByDetailsHelperUtils.GetShapeFromCNCShapeParameter(tenon)
									};

									// The type follows the CNC shape parameter: Round gives
									// RoundedTenonMortise, and any other shape gives
									// RectangularTenonMortise, even though Calculate admits only
									// rounded tenons.
									mortise.Type = mortise.Shape == TenonShape.Round ? CutType.RoundedTenonMortise : CutType.RectangularTenonMortise;
									mortise.InsertionPoint = insertionPoint;
									mortise.CutLenght = cutLenght;
									mortise.CutWidth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(tenon.GetParameter_InstanceOrType("CNC Width"));
									mortise.CornerRadius = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(tenon.GetParameter_InstanceOrType("CNC Corner radius"));

									double distance = insertionPoint.DistanceTo(cutPositionPlane);

									// The depth adds the point's distance from the face to CNC
									// Depth. For example, 0.1 from the face plus a CNC Depth of
									// 0.3 gives 0.4.
									mortise.CutDepth = distance + ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(tenon.GetParameter_InstanceOrType("CNC Depth"));
									mortise.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insertionPoint, beamM.BP.StartPlaneForDistance);
									// This is the distance from the point to its projection on the
									// right side plane, so it is the distance from the reference
									// side.
									mortise.DistanceFromReferenceSide = insertionPoint.DistanceTo(rightSidePlane.PointProjectionOnPlane(insertionPoint));
									mortise.CutPositionPlane = cutPositionPlane;
									mortise.LeftSidePlane = leftSidePlane;
									mortise.RightSidePlane = rightSidePlane;

									var detailDirectionVector = CutsByDetailsHelperUtils.GetDetailLengthDirection(tenon);
									// The angle is taken between the detail's length direction and
									// the left side normal, measured in the face plane.
									mortise.Angle = detailDirectionVector.GetAngleOnPlane(leftSidePlane.Normal, cutPositionPlane.Normal, false, false, false);

									return mortise;
								}
							}
						}
					}
				}
			}
			catch { }

			return null;
		}
	}
}
