/*
 * Connects an inserted family instance to the nearest element of the rule's categories along a
 * vertical ray through the instance's location point, searched in every document of a
 * DocumentContainer. ProceedConnect2Category gathers ray hits per category and document and maps
 * them back to main-document coordinates. It also adds hits on the pEC element, drops candidates
 * parallel to the main element when several elements compete, and picks the nearest point. It then
 * records the attachment, copies parameters, cuts, writes the distance and deck slope parameters,
 * and returns the vector from the instance to the chosen point. PointComperer treats
 * PointElementAndCurve values as equal when their points coincide within 0.0001.
 */
using LanmeNo.Common;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LanmeNo.Utilities;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Events;
using Point = Autodesk.Revit.DB.Point;
#nullable disable

namespace LanmeNo.Revit.InsertExtensions
{
	public class PointComperer : IEqualityComparer<PointElementAndCurve>
	{
		public bool Equals(PointElementAndCurve x, PointElementAndCurve y)
		{
			return x.Point.IsAlmostEqualTo(y.Point, 0.0001);
		}

		public int GetHashCode([DisallowNull] PointElementAndCurve obj)
		{
			// A constant hash puts every item in one bucket, so hashed collections always fall
			// through to Equals; a position-based hash could separate points that lie within the
			// tolerance but differ slightly.
			return 0;
		}
	}

	public class Connect2Category
    {
        public static int times = 0;

        /// <summary>
        /// Returns the vector from the instance's location point to the chosen connection point, or
        /// XYZ.Zero when nothing is found or any step throws, since every exception is swallowed.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ ProceedConnect2Category(UIApplication uiApp, FamilyInstance oFamilyInstance,
	        PointElementAndCurve pEC,
	        LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.SDRule rule, Autodesk.Revit.DB.Curve detailsHostElementCurve, 
	        Autodesk.Revit.DB.Element mainElement, bool isEndFace)
        {
	        var ret = XYZ.Zero;
	        try
	        {
		        // The slope is copied first and the document regenerated next, so the location
		        // point read below reflects the updated instance.
		        LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules.CopySlopeFromHost(oFamilyInstance,
			        HostUtils.GetHost(oFamilyInstance), detailsHostElementCurve);

				var docContainer = new DocumentContainer(uiApp, true,true);

				// forcing regeneration
				docContainer.RegenerateDocument();

				var pConnectionRotation = oFamilyInstance.GetParameter("Connection Rotation");
		        // When the family has no deck slope parameter this stays null and the deck slope
		        // step near the end is skipped.
		        var pDeckSlope = oFamilyInstance.GetParameter(LanmeNo.Revit.Extentions.MEP.Common.HangersManager.DeckSlope_ParameterName);

		        var RevitCategories = new List<BuiltInCategory>();
		        if (rule.ConnTypeSettings.Categories.Any())
		        {
			        RevitCategories.AddRange(rule.ConnTypeSettings.Categories);
		        }
		        var uniqueID = oFamilyInstance.UniqueId;
		        var pThis = oFamilyInstance.GetLocationPointPoint();

		        Autodesk.Revit.DB.Line mEnd = null;
		        // Search direction is straight up along Z; its sign is flipped through
		        // maxSearchLength rather than through this vector.
		        var bound = new XYZ(0, 0, 1);
		        var maxSearchLength = 999 * 1000.0;
		        try
		        {
			        var valueInFt = rule.ConnTypeSettings.MaximalSearchingDistance;
			        // A setting of zero or within 0.001 of zero counts as unset and keeps the
			        // 999000 default.
			        if (Math.Abs(valueInFt) > 0.001)
			        {
				        maxSearchLength = valueInFt;
			        }
		        }
		        catch (Exception)
		        {
		        }

		        if (rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.TowardRevitModel)
		        {
			        // Negating the length moves the segment end below the instance, e.g. 10
			        // becomes -10 so the search runs 10 units downward.
			        maxSearchLength *= -1;
		        }

		        var foundPoints = new List<PointAndElement>();

		        foreach (var category in RevitCategories)
		        {
			        foreach (var docInfo in docContainer.AllDocumentsInfo)
			        {
				        // Point and direction are expressed in that document's coordinates so the
				        // collector and intersections work in its space.
				        var localPoint = docInfo.OfPointInInstance(pThis);
				        var localVector = docInfo.OfVectorInInstance(bound);
				        var lineTest = LineUtils.NewLineUnbound(localPoint, localVector);
				        var fClass = docInfo.Doc.GetFilteredElementCollectorByOutlinePointsVertical(localPoint, localPoint + localVector * maxSearchLength);
				        // mEnd keeps the segment of the last visited document; it is non-null
				        // after the loops only if at least one category and document were visited.
				        mEnd = LineUtils.NewLineBound(localPoint, localPoint + localVector * maxSearchLength);
						fClass.OfCategory(category);

						if (category == BuiltInCategory.OST_CLines)
						{
							// This replaces the whole collector, so reference planes are not
							// limited by the outline or the category filter.
							fClass = docInfo.Doc.GetFilteredElementCollectorByClass(typeof(ReferencePlane));
						}

						foreach (var p in fClass)
				        {
					        if (p.Id != mainElement.Id)
					        {
						        var skip = false;
						        {
									//Don't connect to a beam, handrail, etc... if is built by assembly!
									List<Element> components = null;
									// An element whose super-component chain contains the inserted
									// instance is skipped, so the instance never connects to its
									// own assembly.
									SubComponentsUtils.GetAllSuperComponents(p, ref components);

									if (components != null && components.Count > 1)
							        {
								        foreach (var comp in components)
								        {
									        if (comp.UniqueId == uniqueID)
									        {
										        skip = true;
										        break;
									        }
								        }
							        }
						        }
						        if (!skip)
							        {
								        List<PointAndElement> aaa = null;
								        // The intersection search runs with the flag set first and
								        // is retried with it cleared only when that yields no
								        // hits.
								        PointAndElement.FindIntersectionsMethod(lineTest, p, ref aaa, true);

								        if (aaa.Count==0)
								        {
									        PointAndElement.FindIntersectionsMethod(lineTest, p, ref aaa, false);
								        }

								        if (p is ReferencePlane)
								        {
									        var rp = p as ReferencePlane;
									        // A reference plane is intersected as a plane with the
									        // bounded segment, and the plane is stored as
									        // additional data, which later drives the deck slope.
									        var rpInter = IntersectionUtils.LinePlaneIntersection(rp.GetPlane(), mEnd);
									        if (rpInter != null)
									        {
										        if (aaa == null)
										        {
											        aaa = new();
										        }
										        aaa.Add(new PointAndElement(rpInter,rp,rp.GetPlane()));
									        }
								        }
								        if (aaa != null)
								        {
									        foreach (var pp in aaa)
									        {
										        // Hits are kept only when their perpendicular
										        // projection onto the bounded segment exists, which
										        // limits them to the searched length and direction.
										        if (ProjectionUtils.GetPointProjectedPerpendicular(mEnd, pp.Point) != null)
										        {
											        var realP = docInfo.OfPointInMainDocument(pp.Point, false);
											        foundPoints.Add(new PointAndElement(realP, pp.Element, pp.AdditionalData));
										        }
									        }
								        }
							        }
					        }
				        }
			        }
		        }

		        try
		        {
			        // The pEC element is added as a candidate when the ray search missed it, using
			        // an unbound vertical line in main-document coordinates, so no search distance
			        // applies.
			        if (pEC.Element != null)
			        {
				        if (!foundPoints.Any(x => x.Element.UniqueId == pEC.Element.UniqueId))
						{
					        var lineTest = LineUtils.NewLineUnbound(pEC.Point, bound);
					        List<PointAndElement> aaa = null;
					        PointAndElement.FindIntersectionsMethod(lineTest, pEC.Element, ref aaa, true);

					        if (aaa.Count == 0)
					        {
						        PointAndElement.FindIntersectionsMethod(lineTest, pEC.Element, ref aaa, false);
					        }
					        
					        if (!CollectionUtils.IsNullOrEmptyIList(aaa))
					        {
						        foreach (var pp in aaa)
						        {
							        if (ProjectionUtils.GetPointProjectedPerpendicular(lineTest, pp.Point) != null)
							        {
								        foundPoints.Add(new PointAndElement(pp.Point, pp.Element, pp.AdditionalData));
							        }
						        }
					        }
				        }
			        }
		        }
		        catch
		        {
		        }	        

		        // Collects distinct elements by Id to tell whether candidates come from more than
		        // one element.
		        var toCompare = new List<Element>();
		        foreach (var pande in foundPoints)
		        {
			        if (toCompare.Find(x => x.Id == pande.Element.Id) == null)
			        {
				        toCompare.Add(pande.Element);
			        }
		        }

		        // With competing elements, every element parallel to the main element is dropped;
		        // if all are parallel, foundPoints ends empty and no attachment is made.
		        if (toCompare.Count > 1)
		        {
			        var removed = new List<PointAndElement>(foundPoints);
			        foreach (var iElement in foundPoints)
			        {
				        var mainLine = mainElement.GetLocationCurveLine();
				        var iLine = iElement.Element.GetLocationCurveLine();
				        var same = LineUtils.IsLinesParallel(mainLine, iLine);
				        if (same)
				        {
					        removed.RemoveAll(x=>x.Element.Id==iElement.Element.Id);
				        }
			        }

			        foundPoints = removed;
		        }

		        if (foundPoints.Count > 0)
		        {
			        // The candidate closest to the instance's location point wins.
			        var cc = PointAndElement.GetNearestPoint(pThis, foundPoints);
			        LanmeNo.Revit.Extentions.MEP.Common.HangersManager.AddNewAttachment(oFamilyInstance, cc, rule.ConnTypeSettings.ConnectionType.ToString());
			        ParameterCopier.CopyParametersFromConnectsToInsertedElement(cc.Element, oFamilyInstance, GroupTypeId.Structural, true, true);
			        ParameterCopier.CopyParametersFromConnectsToInsertedElement(cc.Element, oFamilyInstance, GroupTypeId.Construction, true, true);


			        // The host curve is rebuilt as an unbound line through the instance point,
			        // along the main element for an end face or along the given host line
			        // otherwise, so the projection below measures from the instance.
			        if (mEnd != null)
			        {
				        if (isEndFace)
				        {
					        var lineT = mainElement.GetLocationCurveLine();
					        detailsHostElementCurve = LineUtils.NewLineUnbound(pThis, lineT.Direction);
				        }
				        else
				        {

					        var detailsHostElementLine = detailsHostElementCurve as Autodesk.Revit.DB.Line;
					        detailsHostElementCurve = LineUtils.NewLineUnbound(pThis, detailsHostElementLine.Direction);
				        }
			        }

			        LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules.CutConnected(cc.Element, oFamilyInstance);
					
			        var xyzProjected = ProjectionUtils.GetPointProjected(detailsHostElementCurve, cc.Point);
			        var parDistanceTo = GetDistanceToParameter(oFamilyInstance, rule);
			        if (parDistanceTo != null)
			        {
				        double valueDistance = 0;
				        if (rule.ConnTypeSettings.ConnectionType.IsVertical())
				        {
					        // Vertical connections store the gap between the hit and its
					        // projection, e.g. a hit 3 units above the line gives 3.
					        valueDistance = xyzProjected.DistanceTo(cc.Point);
				        }
				        else if (rule.ConnTypeSettings.ConnectionType.IsHorizontal())
				        {
					        var point = ((Autodesk.Revit.DB.LocationCurve)pEC.Element.Location).Curve as Autodesk.Revit.DB.Line;
					        // Horizontal connections measure from the pEC element's location line
					        // to the recalculated point when present, else to pEC.Point.
					        valueDistance = point.Distance(pEC.RecalulatedPoint != null ? pEC.RecalulatedPoint : pEC.Point);
				        }

				        parDistanceTo.Set(valueDistance);
			        }

				        ret = VectorUtils.GetVector(pThis, cc.Point);
				        try
				        {
					        if (pDeckSlope != null)
					        {
						        if (cc.AdditionalData is PlanarFace)
						        {
							        var oFace = (cc.AdditionalData as PlanarFace);
							        XYZ resultProduct = cc.AdditionalDataNormal;
							        if (!VectorUtils.IsCollinearVectors(XYZ.BasisZ, resultProduct, 0.001))
							        {
								        // The signed angle from Z to the face normal is taken
								        // about the reversed hand direction and falls in 0 to 2π.
								        var deckSlopeV = XYZ.BasisZ.AngleOnPlaneTo(resultProduct, oFamilyInstance.HandOrientation * -1);


								        // Angles within π/2 of 2π become negative, e.g. 6.196 rad
								        // (about 355°) becomes about -0.087 rad, so small tilts
								        // read as small signed slopes.
								        if (Math.Abs(2 * Math.PI - deckSlopeV) < Math.PI / 2)
								        {
									        deckSlopeV -= (2 * Math.PI);
								        }
								        pDeckSlope.Set(deckSlopeV);
							        }
							        else
							        {
								        pDeckSlope.Set(0);
							        }
						        }
						        else if (cc.AdditionalData is Plane)
						        {
							        var oFace = (cc.AdditionalData as Plane);
							        XYZ resultProduct = cc.AdditionalDataNormal;
							        // A plane normal pointing down or horizontal is flipped upward
							        // before the angle is measured, keeping the slope sign
							        // consistent with face normals.
							        if (resultProduct.Z < 0.001)
							        {
								        resultProduct *= -1;
							        }
							        if (!VectorUtils.IsCollinearVectors(XYZ.BasisZ, resultProduct, 0.001))
							        {
								        var deckSlopeV = XYZ.BasisZ.AngleOnPlaneTo(resultProduct, oFamilyInstance.HandOrientation * -1);


								        if (Math.Abs(2 * Math.PI - deckSlopeV) < Math.PI / 2)
								        {
									        deckSlopeV -= (2 * Math.PI);
								        }
								        pDeckSlope.Set(deckSlopeV);
							        }
							        else
							        {
								        pDeckSlope.Set(0);
							        }
						        }
						        else
						        {
							        // Hits without face or plane data get a deck slope of 0.
							        pDeckSlope.Set(0);
						        }
					        }
				        }
				        catch
				        {}
			        }

		        // Regenerates again so the parameter and attachment changes are reflected in the
		        // model.
		        docContainer.RegenerateDocument();
	        }
	        catch
	        {
	        }

	        return ret;
        }

        /// <summary>
        /// Returns the distance parameter only when the rule and its settings exist and the
        /// connection type is valid; a null result skips the distance step.
        /// </summary>
        private static Parameter GetDistanceToParameter(FamilyInstance instance, SDRule rule)
        {
	        if (rule != null && rule.ConnTypeSettings != null && rule.ConnTypeSettings.ConnectionType.IsValidConnection())
	        {
		        return instance.GetParameter(LanmeNo.Revit.Extentions.MEP.Common.HangersManager.DistanceTo_ParameterName);
	        }
	        return null;
        }
    }
}
