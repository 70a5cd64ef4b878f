/*
 * Turns a detail family instance that marks a dovetail mortise along a panel side into one
 * DovetailMortise cut on a parsed element. Calculate checks the cut type and the static
 * IsDovetailMortiseAlongSideCutElement test, reads width, depth and length from the instance, and
 * maps its location and orientations through the element's applied transform. It then finds the
 * face the detail sits on from the cross product of facing and hand orientations, and picks
 * between a side variant and a front variant of the cut. Any failed check or caught exception
 * yields an empty list.
 */
using System;

using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts.CltPanelsConnectionDovetailMortises
{
	public class DovetailMortiseAlongSideByDetailCutParser : ICutParser
	{
		DocumentContainer _docH;

		public DovetailMortiseAlongSideByDetailCutParser(DocumentContainer docH)
        {
			_docH = docH;
		}

		public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
		{
			try
			{
				var dovetail = cutInfo?.CuttingElement as FamilyInstance;
				if (cutInfo != null && cutInfo.Type == CutType.DovetailMortiseAlongSideByDetail && dovetail != null && IsDovetailMortiseAlongSideCutElement(dovetail))
				{
					double cutWidth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(dovetail.GetParameter_InstanceOrType("t"));
					// The cut depth is half of CNC Depth, so a CNC Depth of 0.4 gives a cutDepth
					// of 0.2.
					double cutDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(dovetail.GetParameter_InstanceOrType("CNC Depth")) / 2.0;
					double cutLength = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(dovetail.GetParameter_InstanceOrType("CNC Length"));

					// A zero width, depth or length means there is nothing to cut, and the method
					// falls through to the empty list.
					if (!cutWidth.IsDoubleEqual(0) && !cutDepth.IsDoubleEqual(0) && !cutLength.IsDoubleEqual(0))
					{
						// From here on, every point and vector of the dovetail is mapped by df, so
						// it lives in the same frame as the element's BP planes.
						var df = Transform.Identity;

						if (element.PV.AppliedTransform != Transform.Identity)
						{
							df = element.PV.AppliedTransform;
						}

						var insertionPoint = df.OfPoint(dovetail.GetLocationPointPoint());

						// A detail whose location lies outside the element's BP is not treated as
						// cutting this element.
						if (insertionPoint != null && element.BP.IsPointInside(insertionPoint))
						{
							// The cross product of facing and hand gives the normal of the
							// detail's plane. It is zero, within 0.0001, when the two orientations
							// are parallel, and then no face can be found.
							var crossFVector = VectorUtils.GetCrossProduct(df.OfVector(dovetail.FacingOrientation), df.OfVector(dovetail.HandOrientation));

							if (crossFVector != null && !PointUtils.IsTwoPointsEqualByDoubleComparison(crossFVector, XYZ.Zero, 0.0001))
							{
								var zeroNormal = crossFVector.Negate();

								// These are the two opposite bounding planes along that normal.
								Plane planeA = element.BP.FindPlaneByNormal(zeroNormal);
								Plane planeB = element.BP.FindPlaneByNormal(crossFVector);

								if (planeA != null && planeB != null)
								{
									// planeA must be the face nearer the detail. For example,
									// distances of 0.5 to planeA and 0.1 to planeB swap them, so
									// planeA becomes the face being cut.
									if (planeB.DistanceTo(insertionPoint) < planeA.DistanceTo(insertionPoint))
									{
										SwapUtills.Swap(ref planeA, ref planeB);
									}

									var cutPosition = element.BP.FindPositionByNormal(planeA.Normal);

									// A face with no known position gives no cut.
									if (cutPosition == CutPosition.None)
									{
										return new List<ICut>();
									}

									// Left and Right faces keep the side type. Any other position
									// switches to the front variant.
									var cutType = cutPosition switch
									{
										CutPosition.Left => CutType.DovetailMortiseAlongSideByDetail,
										CutPosition.Right => CutType.DovetailMortiseAlongSideByDetail,
										_ => CutType.DovetailMortiseFrontAlongSideByDetail,
									};

									var vector = df.OfVector(dovetail.FacingOrientation);

									if (cutType == CutType.DovetailMortiseFrontAlongSideByDetail)
									{
										// In the front variant the point moves cutDepth along the
										// normal of the farther plane. The faces are then found
										// again along the facing direction, with planeA once more
										// the nearer one. Only planeA is required; when planeB is
										// null, no swap is done.
										insertionPoint = insertionPoint + planeB.Normal * cutDepth;

										planeA = element.BP.FindPlaneByNormal(vector);
										planeB = element.BP.FindPlaneByNormal(vector.Negate());

										if (planeA == null)
										{
											return new List<ICut>();
										}

										if (planeB != null && planeB.DistanceTo(insertionPoint) < planeA.DistanceTo(insertionPoint))
										{
											SwapUtills.Swap(ref planeA, ref planeB);
										}
									}

									// cutPossition comes from the final planeA, while cutPosition
									// still holds the face found first. In the front variant they
									// can differ, and both are used below.
									var cutPossition = element.BP.FindPositionByNormal(planeA.Normal);

									Plane leftSidePlane = null;
									Plane rightSidePlane = null;

									element.BP.FindLeftRightSidePlanesForCutPossition(planeA, ref leftSidePlane, ref rightSidePlane);

									if (leftSidePlane != null && rightSidePlane != null)
									{
										// The angle stays at 90 degrees unless it is measured
										// below.
										double angle = Math.PI / 2.0;

										if (cutType == CutType.DovetailMortiseAlongSideByDetail)
										{
											// When the facing direction matches the right side
											// normal, the reference point moves to the far end of
											// the cut and the direction is reversed. For example,
											// a cutLength of 2 shifts the point by 2 along the
											// facing direction.
											if (vector.AreEqual(rightSidePlane.Normal))
											{
												insertionPoint = insertionPoint + cutLength * vector;
												vector = vector.Negate();
											}


											Plane endPlaneA = null;
											Plane endPlaneB = null;

											element.BP.FindEndSidePlanesForCutPossition(planeA, leftSidePlane, ref endPlaneA, ref endPlaneB);

											// Without both end planes the default 90 degrees is
											// kept.
											if (endPlaneA != null && endPlaneB != null)
											{
												angle = vector.GetAngleOnPlane(endPlaneB.Normal, planeA, false, false, false);
											}
										}
										else
										{
											// The front variant measures from the right side
											// normal to the facing vector on the bounding plane of
											// the original face.
											var boundingPlaneC = element.BP.GetBoundingPlaneByPosition(cutPosition);
											angle = rightSidePlane.Normal.GetAngleOnPlane(vector, boundingPlaneC, false, false, true);
										}

										var dovtailMortise = new DovetailMortise();

										dovtailMortise.CutData = cutInfo;
										dovtailMortise.Type = cutType;

										// CrossMeas uses the point as shifted above, before the
										// front variant resets it.
										dovtailMortise.CrossMeas = insertionPoint.DistanceTo(rightSidePlane);

										if (cutType == CutType.DovetailMortiseFrontAlongSideByDetail)
										{
											// The front variant measures DistanceFromStart1 from
											// the detail's unshifted transformed location, not
											// from the depth-shifted point.
											insertionPoint = df.OfPoint(dovetail.GetLocationPointPoint());
										}

										dovtailMortise.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insertionPoint, element.BP.StartPlaneForDistance);
										dovtailMortise.Angle = angle;
										dovtailMortise.Bevel = Math.PI / 2.0;
										dovtailMortise.Rotation = Math.PI / 2.0;
										dovtailMortise.Position = cutPossition;
										dovtailMortise.CutLength = cutLength;
										dovtailMortise.CutDepth = cutDepth;
										dovtailMortise.CutWidth = cutWidth;

										// Orientation is set only for side faces. The front
										// variant keeps the DovetailMortise default.
										if (cutPosition == CutPosition.Left || cutPosition == CutPosition.Right)
										{
											dovtailMortise.Orientation = cutPosition == CutPosition.Left ? VectorDirection.Left : VectorDirection.Right;
										}

										return new List<ICut>() { dovtailMortise };
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}

			return new List<ICut>();
		}


		/// <summary>
		/// Accepts only an element whose lowercased detail command name is "clt-l", whose type
		/// carries the Champer Angle, Champer Length, Champer Depth, b, d and t parameters, and
		/// whose instance carries CNC Length, CNC Width and CNC Depth. Null input or any exception
		/// returns false.
		/// </summary>
		public static bool IsDovetailMortiseAlongSideCutElement(Element e)
		{
			try
			{
				if (e != null)
				{
					var commands = new List<string>();
					commands.Add("clt-l");

					return
						commands.Any(c => c == CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower()) &&
						ParameterUtilsAc.GetParameter(e.GetTypeElement(), "Champer Angle") != null &&
						ParameterUtilsAc.GetParameter(e.GetTypeElement(), "Champer Length") != null &&
						ParameterUtilsAc.GetParameter(e.GetTypeElement(), "Champer Depth") != null &&
						ParameterUtilsAc.GetParameter(e.GetTypeElement(), "b") != null &&
						ParameterUtilsAc.GetParameter(e.GetTypeElement(), "d") != null &&
						ParameterUtilsAc.GetParameter(e.GetTypeElement(), "t") != null &&
						ParameterUtilsAc.GetParameter(e, "CNC Length") != null &&
						ParameterUtilsAc.GetParameter(e, "CNC Width") != null &&
						ParameterUtilsAc.GetParameter(e, "CNC Depth") != null;
				}
			}
			catch
			{
			}

			return false;
		}
	}
}
