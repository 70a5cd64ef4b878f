/*
 * Places tags on the given elements in a view and records them as one tag group. CreateTags keeps
 * only elements that are visible in the view and not excluded by the special-parameter rule, and
 * finds a point for each with GetPointForTag. It creates the tag and may move its head or shift it
 * away from earlier tag outlines. It then saves all kept elements with the created tags into the
 * persister it returns. A failure on one element is swallowed, and the remaining elements are
 * still tagged.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.Tags;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Resources.ML;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions
{
	public class AssemblyDimensionManager
	{
		/// <summary>
		/// Creates tags for elements in curent view 
		/// </summary>
		/// <returns>returns the persister holding the created tag groups</returns>
		public static ViewTagGroupsPersister CreateTags(Document doc, View currentView, TagMode tagMode, bool useLeader, TagOrientation tagOrientation, List<Element> elements, bool check4Volume, FamilySymbol tagSymbol, ref List<Outline> tagOutlines, ViewTagGroupsPersister currentViewsPersistedTags = null, bool isFirst = false, bool filterOutElementsToTagBySpecialParameter = true, bool avoidTagOverlap = false)
		{

			ICollection<ElementId> visibleIds = new FilteredElementCollector(currentView.Document, currentView.Id).WhereElementIsNotElementType().ToElementIds();

			var skipElementTags = DoNotTagElementsWitSpecialParameters.GetSkipElementTaggingPredicate();
			if (!filterOutElementsToTagBySpecialParameter) skipElementTags = (e) => { return false; };
			var elementsOnCurView = elements.Where(x => visibleIds.Contains(x.Id) && !skipElementTags(x)).ToList();

			// A new persister is made when none is passed in, so the returned value is never null.
			currentViewsPersistedTags = currentViewsPersistedTags ?? new ViewTagGroupsPersister(null, null);

			try
			{
				var tagInstances = new List<ViewTagInstance>();
				foreach (var element in elementsOnCurView)
				{
					var point = GetPointForTag(element);

					if (point != null)
					{
						// With a distance of 0 the point stays where it is.
						point = PushTagPoint(point, element, 0);

						try
						{
							var tag = IndependentTagUtils.CreateTag(doc, currentView, element, useLeader, tagMode, tagOrientation, point);

							// When leaders are used and isFirst is set, the head is placed one
							// unit against the view's right direction from the tag point.
							if (useLeader & isFirst && tag != null) tag.TagHeadPosition = point + currentView.RightDirection.Negate() * 1;
							if (tagSymbol != null && tag != null) tag.ChangeTypeId(tagSymbol.Id);
							if (tag == null)
							{
								try
								{
									AssemblyErrorLoger.Log(ReportItemType.TagElementsFailed, currentView, string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnTagElementsFailed), element.Category.Name));
								}
								catch { }
							}
							else if (avoidTagOverlap)
							{
								var outline = tag.GetOutline(currentView);
								var newTagPoint = TagOverlapFixer.AvoidOverlapForTags(currentView, tagOutlines, element, tag, outline);
								TagOverlapFixer.ApplyMoveAfterOverlap(element, tag, newTagPoint, outline);
								// tagOutlines is passed by ref and grows with every placed tag, so
								// tags made here and in later calls steer clear of those already
								// placed.
								tagOutlines.Add(outline);
							}

							tagInstances.Add(new ViewTagInstance(tag));

						}
						catch{}
					}
				}

				// The group lists every kept element, including elements whose point was null or
				// whose tag failed.
				currentViewsPersistedTags.SaveTagInstancesGroup(new TaggingConfiguration(), elementsOnCurView.Select(x => new ElementInDocument(x.Id.IntOrLong(), null)).ToList(), tagInstances);
			}
			catch (Exception) { }

			return currentViewsPersistedTags;
		}

		/// <summary>
		/// Returns the location middle point when there is one. Otherwise it returns the bounding
		/// box centre for elements that have a Location or belong to the category checked by id. It
		/// returns null when nothing fits or an exception occurs.
		/// </summary>
		public static XYZ GetPointForTag(Element element)
		{
			try
			{
				if (element != null)
				{
					var a = element.GelLocationMiddlePoint();
					if (a != null) return a;

					if (element.Location != null || element.Category != null && element.Category.Id.IntOrLong() == -2000269L)
					{
						var c = element.GetBoundingBoxMidPoint();
						if (c != null) return c;

						return element.GelLocationMiddlePoint();
					}
				}
			}
			catch { }

			return null;
		}

		static XYZ PushTagPoint(XYZ point, Element element, double distance = 0.63507444965953, XYZ customPushDirection = null)
		{
			try
			{
				if (point != null && element != null && element.Location is LocationCurve lc)
				{
					var locationLine = lc.Curve;
					// The unit vector from start to end is crossed with Z and negated. For a line
					// along +X, (1,0,0)×(0,0,1) = (0,-1,0), which negates to (0,1,0), so the point
					// moves to the left of the curve's direction. Only LocationCurve elements
					// move; a custom direction replaces this one but is still scaled by distance.
					var pushDirection = (CurveUtils.GetEndPoint(locationLine, 1) - CurveUtils.GetEndPoint(locationLine, 0)).Normalize().CrossProduct(XYZ.BasisZ).Negate();
					if (customPushDirection != null) pushDirection = customPushDirection;

					point += (pushDirection * distance);
				}
			}
			catch { }

			return point;
		}
	}
}
