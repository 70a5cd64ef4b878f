/*
 * Places family instances beside existing hosted elements listed in the rule's data rows, and
 * aligns each new instance to the room boundary segment that runs along the element's host wall.
 * For every row it resolves the element, its wall and its room, then picks the boundary segment
 * beside the element. It shifts a positioning point along that segment by justification and
 * offset, and a routine chosen by host type creates the instance. When a row yields no element in
 * Point mode, the spatial-element variant retries the lookup with linked-document information.
 * Each created instance then gets its phase, an offset parameter and copied parameters, and the
 * pair is recorded in the element set.
 */
#pragma warning disable
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using Autodesk.Revit.UI;
using System.Xml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Calculate;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using LanmeNo.Revit.Extentions.Common.Controls;
using ElementsCalculate = LanmeNo.Revit.Extentions.Calculate.Heating.RadiatorParameters.InserRadiatorData;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using RevitDocumentsInfo = LanmeNo.ElementExtentions.DocumentInfo;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using Autodesk.Revit.DB.Analysis;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory;
using CreateElementUtils = LanmeNo.ElementUtils.CreateElementUtils;

namespace LanmeNo.Revit.Extentions.VB
{
	public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
	{
		/// <summary>
		/// Runs over all rows, or only the first row when item is supplied, because item replaces
		/// the row's element and the loop breaks after it. The ref arguments return the last
		/// created instance, the last chosen boundary segment and the linked-document list. That
		/// list is filled lazily, so later rows reuse it. An error in one row is caught and the
		/// loop moves on to the next row.
		/// </summary>
		private void InsetElements2Wall(UIApplication uiApp, InsertedElementData oElementSet, FamilySymbol oFamilySymbol, double HorizontalOffset, double elevation, double offset, Justification _justification, HostType hostType, LayoutDirection _layoutDirection, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValueAttribute(null)] ElementsCalculate item, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValueAttribute(null)] ref FamilyInstance oFamilyInstance, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValueAttribute(null)] ref Line boundaryLine, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValueAttribute(null)] ref List<LanmeNo.ElementExtentions.DocumentInfo> documentsInfo)
		{
			List<DataRow> rows = null;
			var parameterChanger = new ParameterChanger(_relatedElements1, true);

			var normal = new XYZ(0, 0, 1);
			// Only the user offset is mirrored when positioning. With height 2 and
			// HorizontalOffset 0.5, Left justification moves the point 1 + 0.5 = 1.5 along the
			// segment, while Inverted gives 1 - 0.5 = 0.5.
			double direction = 1;
			if (_layoutDirection == LayoutDirection.Inverted)
				direction = -1;

			Exception ex;
			try
			{
				// Insertion goes ahead only when the symbol's document is the active UI document;
				// otherwise a message is shown and nothing is placed.
				if (uiApp.IsActiveUIDocument(oFamilySymbol.Document) == false)
				{
					UtilitiesVB.ShowMessage("message100");
					return;
				}

				rows = GetRows();
				if (rows == null)
					return;
			}
			catch (Exception ex1)
			{
				ex = ex1;
				return;
			}

			// With no rows, loopTo is -1 and the body never runs.
			for (int n = 0, loopTo = checked(rows.Count - 1); n <= loopTo; n++)
			{
				try
				{
					DataRow row = rows[n];
					Element hostElement = GetElement(uiApp, row, false);
					if (item != null)
						hostElement = item.RelatedElement;

					// A row with no directly resolvable element is retried only in Point mode,
					// through a second lookup with the flag set to true and then the
					// spatial-element variant. In every other mode the row is skipped.
					if (hostElement is null)
					{
						if (hostType == HostType.Point)
						{
							var data = new LanmeNo.Revit.Extentions.Calculate.Heating.RadiatorParameters.InserRadiatorData();
							data.RelatedElement = GetElement(uiApp, row, true);
							if (data.RelatedElement is object)
							{
								if (documentsInfo == null)
									documentsInfo = LanmeNo.ElementExtentions.DocumentInfo.GetLinkedDocumentsInformation(oFamilySymbol.Document);
								Line spatialBoundaryLine = null;
								InsetElements2Wall4SpatialElement(uiApp, oElementSet, oFamilySymbol, HorizontalOffset, elevation, offset, _justification, hostType, _layoutDirection, data, ref oFamilyInstance, ref spatialBoundaryLine, documentsInfo);
							}
						}

						continue;
					}

					// A host that is not a FamilyInstance, or whose host element is not a Wall,
					// throws on the cast, and the row catch skips it.
					var relatedElement = (FamilyInstance)hostElement;
					if (relatedElement.Location is null)
						continue;
					ElementInfo _ElementInfo = null;
					_ElementInfo = new ElementInfo(relatedElement, true, null, null);
					if (_ElementInfo is null)
						continue;
					if (_ElementInfo.LevelObject is null)
						continue;
					var wall = (Wall)_ElementInfo.HostElement;
					if (wall is null)
						continue;
					var locationPoint = (LocationPoint)relatedElement.Location;
					SpatialElement room = relatedElement.GetSpatialElement(false);
					if (room is null)
						continue;
					// point1 is the room's location point, which Wall mode uses to pick the wall
					// face nearest the room. point3 is the element's plan position at the room's
					// elevation.
					XYZ point1 = LocationUtils.GetLocationPointPoint(room);
					XYZ point2 = locationPoint.Point + relatedElement.FacingOrientation.Normalize() * (wall.Width + 0.1);
					var point3 = new XYZ(locationPoint.Point.X, locationPoint.Point.Y, ((LocationPoint)room.Location).Point.Z);

					// The first boundary segment whose projection of the element's location lies
					// closer to point3 than the wall thickness becomes the segment beside the
					// element. Curves are cast to Line, so a curved segment throws and the row is
					// skipped.
					var boundaryCurves = RoomWalls.GetBoundaryCurves(room, wall);
					if (boundaryCurves is null)
						continue;
					if (boundaryCurves.Count == 0)
						continue;
					boundaryLine = null;
					foreach (Curve curve in boundaryCurves)
					{
						var curveBoundary = (Line)curve;
						XYZ projectedPoint = ProjectionUtils.GetPointProjected(curveBoundary, locationPoint.Point);
						if (point3.DistanceTo(projectedPoint) < wall.Width)
						{
							boundaryLine = curveBoundary;
							break;
						}
					}

					if (boundaryLine is null)
						continue;

					Justification justification = _justification;
					double depth = 0d;
					double height = 0d;
					// Only height is read afterwards. Below 0.001 it forces Middle, so the
					// instance sits at point3; otherwise half of it plus the offset sets how far
					// along the segment the point moves.
					RoomWalls.GetWidthAndHeight(relatedElement, ref height, ref depth);

					if (height < 0.001d)
						justification = Justification.Middle;

					XYZ legthLineDirection = null;
					XYZ depthLineDirection = null;
					XYZ projectDepth = null;
					projectDepth = new XYZ(CurveUtils.GetEndPoint(boundaryLine, 0).X, CurveUtils.GetEndPoint(boundaryLine, 0).Y, CurveUtils.GetEndPoint(boundaryLine, 0).Z);
					// This is the unit vector from the segment's start to its end. Left moves
					// along it and Right against it; any justification other than Left, Right or
					// Middle skips the row.
					depthLineDirection = (new XYZ(CurveUtils.GetEndPoint(boundaryLine, 1).X, CurveUtils.GetEndPoint(boundaryLine, 1).Y, CurveUtils.GetEndPoint(boundaryLine, 1).Z) - projectDepth).Normalize();

					switch (justification)
					{
						case Justification.Left:
						{
							legthLineDirection = depthLineDirection;
							break;
						}

						case Justification.Right:
						{
							legthLineDirection = depthLineDirection * -1d;
							break;
						}

						case Justification.Middle:
						{
							legthLineDirection = null;
							break;
						}

						default:
							continue;
					}

					XYZ positioningPoint = null;
					if (legthLineDirection is object)
						positioningPoint = point3 + legthLineDirection * (height / 2d + HorizontalOffset * direction);
					else
						positioningPoint = point3;

					if (positioningPoint is null)
						continue;
					// Reset so that a failed or skipped creation does not leave the previous row's
					// instance to be post-processed.
					oFamilyInstance = null;
					// Face and Wall modes snap the point onto a wall face, using a line through it
					// along the wall orientation. Point, Line and the remaining ceiling case hand
					// the point to other routines of this class.
					if (hostType == HostType.Face)
						InsetElementFace(uiApp, oFamilySymbol, wall, positioningPoint, room, elevation, boundaryLine, ref oFamilyInstance);
					else if (hostType == HostType.Wall)
						InsetElementWall(uiApp, oFamilySymbol, wall, positioningPoint, point1, elevation, boundaryLine, relatedElement.Level(), ref oFamilyInstance, room);
					else if (hostType == HostType.Point)
						InsetElementPoint(uiApp, oFamilySymbol, positioningPoint, relatedElement, wall, room, boundaryLine, offset, elevation, ref oFamilyInstance);
					else if (hostType == HostType.Line)
					{
						// Line mode spans k = height/2 + HorizontalOffset each way from
						// positioningPoint along the segment. With k = 1.5, B - A is -3 along the
						// segment, an angle of pi. Normal therefore keeps A and B, while Inverted
						// swaps them so that A to B follows the segment direction.
						XYZ pointA = positioningPoint + depthLineDirection * (height / 2d + HorizontalOffset);
						XYZ pointB = positioningPoint + depthLineDirection * (height / 2d + HorizontalOffset) * -1d;
						XYZ newPointA = pointA;
						XYZ newPointB = pointB;
						double resultAngle = (newPointB - newPointA).Normalize().AngleTo(depthLineDirection);
						if (_layoutDirection == LayoutDirection.Normal && !(Math.Abs(resultAngle - Math.PI) < 0.001d))
						{
							newPointA = pointB;
							newPointB = pointA;
						}

						if (_layoutDirection == LayoutDirection.Inverted && !(Math.Abs(resultAngle) < 0.001d))
						{
							newPointA = pointB;
							newPointB = pointA;
						}

						InsetElementLine(uiApp, oFamilySymbol, positioningPoint, newPointA, newPointB, relatedElement, wall, room, boundaryLine, offset, elevation, ref oFamilyInstance);
					}
					else
						InsetElementCeiling(uiApp, oFamilySymbol, positioningPoint, relatedElement, wall, room, boundaryLine, offset, elevation, ref oFamilyInstance);

					// The phase-created value is set to the instance's own phase, the offset goes
					// into the parameter named from the host type, and parameters are copied from
					// the related element. The document is regenerated before the pair is
					// recorded. Phase and regeneration errors are ignored, so the instance is
					// still recorded.
					if (oFamilyInstance is object)
					{
						try
						{
							Phase phase = oFamilyInstance.GetPhase();
							oFamilyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(phase.Id);
						}
						catch (Exception ex2)
						{
							ex = ex2;
						}

						string strParameterName = "Offset " + FamilyInstanceHost.TranslateHostTypesBased(hostType);
						oFamilyInstance.SetParameterValue(strParameterName, offset);

						parameterChanger.Change(relatedElement, oFamilyInstance, true);
						_relatedElementsParametersChanged = true;

						try
						{
							uiApp.ActiveUIDocument.Document.Regenerate();
						}
						catch (Exception ex3)
						{
							ex = ex3;
						}

						oElementSet.AddItem(relatedElement, oFamilyInstance);
					}

					if (item is object)
						break;
				}
				catch (Exception ex4)
				{
					ex = ex4;
				}
			}
		}

		/// <summary>
		/// Handles elements reached through the second lookup. ElementInfo, the location point and
		/// the room search all take documentsInfo, and only Point mode creates an instance.
		/// </summary>
		private void InsetElements2Wall4SpatialElement(UIApplication uiApp, InsertedElementData oElementSet, FamilySymbol oFamilySymbol, double HorizontalOffset, double elevation, double offset, Justification _justification, HostType hostType, LayoutDirection _layoutDirection, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValueAttribute(null)] ElementsCalculate item, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValueAttribute(null)] ref FamilyInstance oFamilyInstance, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValueAttribute(null)] ref Line boundaryLine, List<RevitDocumentsInfo> documentsInfo = null)
		{
			List<DataRow> rows = null;

			var parameterChanger = new ParameterChanger(_relatedElements1, true);

			var normal = new XYZ(0, 0, 1);
			double direction = 1;
			if (_layoutDirection == LayoutDirection.Inverted)
				direction = -1;

			Exception ex;
			try
			{
				if (uiApp.IsActiveUIDocument(oFamilySymbol.Document) == false)
				{
					UtilitiesVB.ShowMessage("message100");
					return;
				}

				rows = GetRows();
				if (rows == null)
					return;
			}
			catch (Exception ex1)
			{
				ex = ex1;
				return;
			}

			for (int n = 0, loopTo = checked(rows.Count - 1); n <= loopTo; n++)
			{
				try
				{
					DataRow row = rows[n];
					Element hostElement = GetElement(uiApp, row, false);
					if (item != null)
						hostElement = item.RelatedElement;

					if (hostElement is null)
						continue;

					var relatedElement = (FamilyInstance)hostElement;
					if (relatedElement.Location is null)
						continue;
					ElementInfo _ElementInfo = null;
					_ElementInfo = new ElementInfo(relatedElement, true, null, documentsInfo);
					if (_ElementInfo is null)
						continue;
					if (_ElementInfo.LevelObject is null)
						continue;
					Wall wall = null;
					// Only windows, hosted directly, and generic models, hosted through their
					// super component, yield a wall. For other categories wall stays null, the
					// dereference below throws, and the row catch skips the row.
					if (relatedElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
					{
						wall = (Wall)relatedElement.Host;
					}
					else if (relatedElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
					{
						wall = (Wall)((FamilyInstance)relatedElement.SuperComponent).Host;
					}
					XYZ locationPoint = RevitDocumentsInfo.GetLocationPointPoint(relatedElement, documentsInfo);
					SpatialElement room = null;
					// Fills room by ref when a spatial element is found beside the element's
					// location, probed with the wall's normal and thickness. Rows without one are
					// skipped.
					if (HaveSpatialElementOnLocationPoint(relatedElement, wall.Orientation.Normalize(), wall.Width, row, ref room, documentsInfo) == false)
						continue;
					XYZ point1 = ((LocationPoint)room.Location).Point;
					XYZ point2 = locationPoint + relatedElement.FacingOrientation.Normalize() * (wall.Width + 0.1);
					var point3 = new XYZ(locationPoint.X, locationPoint.Y, ((LocationPoint)room.Location).Point.Z);

					List<Curve> boundaryCurves = null;
					// When the element belongs to the active document, only boundary segments of
					// its wall are searched; otherwise every boundary curve of the room is
					// considered.
					if (uiApp.ActiveUIDocument.Document.IsActiveUIDocument(relatedElement.Document))
					{
						boundaryCurves = RoomWalls.GetBoundaryCurves(room, wall);
					}
					else
					{
						boundaryCurves = RoomWalls.GetBoundaryCurves(room);
					}

					if (boundaryCurves is null)
						continue;
					if (boundaryCurves.Count == 0)
						continue;
					boundaryLine = null;
					foreach (Curve curve in boundaryCurves)
					{
						var curveBoundary = (Line)curve;
						XYZ projectedPoint = ProjectionUtils.GetPointProjected(curveBoundary, locationPoint);
						if (point3.DistanceTo(projectedPoint) < wall.Width)
						{
							boundaryLine = curveBoundary;
							break;
						}
					}

					if (boundaryLine is null)
						continue;

					Justification justification = _justification;
					double height = 0d;
					double depth = 0d;
					// Here the first out value lands in depth. That value drives both the Middle
					// fallback below 0.001 and the half-extent shift along the segment.
					RoomWalls.GetWidthAndHeight(relatedElement, ref depth, ref height);
					if (depth < 0.001d)
						justification = Justification.Middle;

					XYZ legthLineDirection = null;
					XYZ depthLineDirection = null;
					XYZ projectDepth = null;
					projectDepth = new XYZ(CurveUtils.GetEndPoint(boundaryLine, 0).X, CurveUtils.GetEndPoint(boundaryLine, 0).Y, CurveUtils.GetEndPoint(boundaryLine, 0).Z);
					depthLineDirection = (new XYZ(CurveUtils.GetEndPoint(boundaryLine, 1).X, CurveUtils.GetEndPoint(boundaryLine, 1).Y, CurveUtils.GetEndPoint(boundaryLine, 1).Z) - projectDepth).Normalize();

					switch (justification)
					{
						case Justification.Left:
						{
							legthLineDirection = depthLineDirection;
							break;
						}

						case Justification.Right:
						{
							legthLineDirection = depthLineDirection * -1d;
							break;
						}

						case Justification.Middle:
						{
							legthLineDirection = null;
							break;
						}

						default:
							continue;
					}

					XYZ positioningPoint = null;
					if (legthLineDirection is object)
						positioningPoint = point3 + legthLineDirection * (depth / 2d + HorizontalOffset * direction);
					else
						positioningPoint = point3;

					if (positioningPoint is null)
						continue;
					oFamilyInstance = null;
					if (hostType == HostType.Point)
						InsetElementPoint2SpatialElement(uiApp, oFamilySymbol, positioningPoint, relatedElement, wall, room, boundaryLine, offset, elevation, ref oFamilyInstance);

					if (oFamilyInstance is object)
					{
						try
						{
							// Unlike the direct variant, the phase comes from the related element
							// rather than from the new instance.
							Phase phase = relatedElement.GetPhase();
							oFamilyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(phase.Id);
						}
						catch (Exception ex2)
						{
							ex = ex2;
						}

						string strParameterName = "Offset " + FamilyInstanceHost.TranslateHostTypesBased(hostType);
						oFamilyInstance.SetParameterValue(strParameterName, offset);

						// Parameters are copied, and the changed flag set, only when the new
						// instance and the related element share a document.
						if (oFamilyInstance.Document.IsActiveUIDocument(relatedElement.Document))
						{
							parameterChanger.Change(relatedElement, oFamilyInstance, true);
							_relatedElementsParametersChanged = true;
						}

						try
						{
							uiApp.ActiveUIDocument.Document.Regenerate();
						}
						catch (Exception ex3)
						{
							ex = ex3;
						}

						oElementSet.AddItem(relatedElement, oFamilyInstance);
					}

					if (item is object)
						break;
				}
				catch (Exception ex4)
				{
					ex = ex4;
				}
			}
		}

		/// <summary>
		/// Casts an unbound line along the wall orientation through the insertion point raised by
		/// elevation. It keeps the first wall intersection whose spatial element, in the wall's
		/// phase, is the given room. The intersection points and faces are parallel lists, so one
		/// index selects both. If no intersection lies in that room, nothing is created and
		/// oFamilyInstance stays unchanged. Creation runs in a sub-transaction, which is handed by
		/// ref to CheckIfInBoundery together with the boundary line.
		/// </summary>
		private void InsetElementFace(UIApplication uiApp, FamilySymbol oFamilySymbol, Wall wall, XYZ oInsertionPoint, SpatialElement room, double elevation, Line line, ref FamilyInstance oFamilyInstance)
		{
			Face faceNew = null;
			var newLine3 = LineUtils.NewLineUnbound(new XYZ(oInsertionPoint.X, oInsertionPoint.Y, oInsertionPoint.Z + elevation), wall.Orientation);
			List<Face> faces = null;
			var pointsIntersection = newLine3.GetIntersections(wall, ref faces);
			for (int nIndex = 0, loopTo = checked(pointsIntersection.Count - 1); nIndex <= loopTo; nIndex++)
			{
				Phase phase = wall.GetPhase();
				SpatialElement sp = uiApp.ActiveUIDocument.Document.GetSpatialElementAtPoint(phase, pointsIntersection[nIndex], false);
				if (sp is object && sp.UniqueId == room.UniqueId)
				{
					oInsertionPoint = pointsIntersection[nIndex];
					faceNew = faces[nIndex];
					break;
				}
			}

			if (faceNew is object)
			{
				var transaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
				if (transaction.Start() == TransactionStatus.Started)
				{
					oFamilyInstance = InsetElementFace(uiApp, oInsertionPoint, faceNew, oFamilySymbol);
					CheckIfInBoundery(uiApp, ref transaction, ref oFamilyInstance, line);
				}
			}
		}

		/// <summary>
		/// Picks the wall intersection nearest roomPoint instead of testing room membership. With
		/// intersections 3.2 and 3.6 from the room point, the 3.2 one and its face are used. An
		/// empty intersection list leaves faceNew null, and nothing is created.
		/// </summary>
		private void InsetElementWall(UIApplication uiApp, FamilySymbol oFamilySymbol, Wall wall, XYZ oInsertionPoint, XYZ roomPoint, double elevation, Line line, Level level, ref FamilyInstance familyInstance, SpatialElement spatialElement)
		{
			Face faceNew = null;
			var newLine3 = LineUtils.NewLineUnbound(new XYZ(oInsertionPoint.X, oInsertionPoint.Y, oInsertionPoint.Z + elevation), wall.Orientation);
			List<Face> faces = null;
			var pointsIntersection = newLine3.GetIntersections(wall, ref faces);
			double distanceMin = default;
			distanceMin = double.MaxValue;
			for (int index = 0, loopTo = checked(pointsIntersection.Count - 1); index <= loopTo; index++)
			{
				double distance = roomPoint.DistanceTo(pointsIntersection[index]);
				if (distance < distanceMin)
				{
					distanceMin = distance;
					oInsertionPoint = pointsIntersection[index];
					faceNew = faces[index];
				}
			}

			if (faceNew is object)
			{
				var transaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
				if (transaction.Start() == TransactionStatus.Started)
				{
					try
					{
						// The instance is hosted on the wall at the given level as non-structural.
						// Regeneration runs before NeedFlip reads the facing orientation. NeedFlip
						// uses that facing, the wall thickness and the spatial element to decide
						// whether both facing and hand are flipped.
						familyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, oInsertionPoint, oFamilySymbol, wall, level, StructuralType.NonStructural);
						try
						{
							uiApp.ActiveUIDocument.Document.Regenerate();
						}
						catch (Exception ex)
						{
						}

						if (NeedFlip(familyInstance, familyInstance.FacingOrientation.Normalize(), wall.Width, spatialElement))
						{
							familyInstance.flipFacing();
							familyInstance.flipHand();
						}

						try
						{
							uiApp.ActiveUIDocument.Document.Regenerate();
						}
						catch (Exception ex)
						{
						}

						CheckIfInBoundery(uiApp, ref transaction, ref familyInstance, line);
					}
					catch
					{
						// Any failure rolls the sub-transaction back and rethrows, so the caller's
						// row catch receives it.
						SubTransactionUtilities.RollBack(transaction);
						throw;
					}
				}
			}
		}
	}
}
