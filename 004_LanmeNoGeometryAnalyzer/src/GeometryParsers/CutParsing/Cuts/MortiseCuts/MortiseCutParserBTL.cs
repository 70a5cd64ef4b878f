/*
 * Adjusts mortise cuts produced by an injected general mortise parser to BTL placement. Each
 * mortise gets a new insertion point, new distances from the start plane and reference side, and
 * an angle relative to the beam's location line. A cut with a cutting element is placed by that
 * element's connector; otherwise the start of the mortise's length curve is used. Non-mortise cuts
 * pass through unchanged, and any exception gives an empty list.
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
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Utilities;


namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
	public class MortiseCutParserBTL : ICutParser
	{
		ICutParser _generalMortiseCutParser;
		public MortiseCutParserBTL(ICutParser generalMortiseCutParser)
        {
			_generalMortiseCutParser = generalMortiseCutParser;
		}

		public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
		{
			try
			{
				// An empty or null result from the inner parser leads to an empty list.
				var cuts = _generalMortiseCutParser.Calculate(beamM, cut);

				if (!cuts.IsNullOrEmptyIList())
				{
					var result = new List<ICut>();

					foreach (var item in cuts)
					{
						var mortise = item as MortiseCut;

						if (mortise != null)
						{
							if (cut.CuttingElement != null)
							{
								var insertionPoint = CutsByDetailsHelperUtils.GetLocationPointByConnector(cut.CuttingElement as FamilyInstance);

								// A mortise whose detail has no connector point is dropped from
								// the result.
								if (insertionPoint != null)
								{
									var vect = CutsByDetailsHelperUtils.GetDetailLengthDirection(cut.CuttingElement as FamilyInstance);

									// The point moves half the cut length against the detail's
									// length direction. For example, a CutLenght of 1.2 moves it
									// 0.6.
									mortise.InsertionPoint = insertionPoint + -1 * vect * mortise.CutLenght / 2;
									mortise.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(mortise.InsertionPoint, beamM.BP.StartPlaneForDistance);
									mortise.DistanceFromReferenceSide = mortise.InsertionPoint.DistanceTo(mortise.RightSidePlane);
									// The angle is taken between the detail's length direction and
									// the beam's location line direction in the cut plane, then
									// passed through RecalculateAngle.
									mortise.Angle = AngleUtils.RecalculateAngle(vect.AngleOnPlaneTo(beamM.LoctionLineDirection(), mortise.CutPositionPlane.Normal));
									result.Add(mortise);
								}
							}
							else
							{
								// Without a cutting element, the insertion point is the start end
								// (index 0) of LengthCurve, and the angle uses that curve's
								// direction.
								mortise.InsertionPoint = CurveUtils.GetEndPoint(mortise.LengthCurve, 0);
								mortise.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(mortise.InsertionPoint, beamM.BP.StartPlaneForDistance);
								mortise.DistanceFromReferenceSide = mortise.InsertionPoint.DistanceTo(mortise.RightSidePlane.PointProjectionOnPlane(mortise.InsertionPoint));
								mortise.Angle = AngleUtils.RecalculateAngle(mortise.LengthCurve.GetVectorOfCurve().AngleOnPlaneTo(beamM.LoctionLineDirection(), mortise.CutPositionPlane.Normal));
								result.Add(mortise);
							}
						}
						else
						{
							result.Add(item);
						}
					}

					return result;
				}
			}
			catch { }

			return new List<ICut>();
		}
	}
}
