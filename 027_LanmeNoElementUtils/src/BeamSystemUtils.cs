/*
 * Provides helpers for roof beam systems: captions for roof beam kinds, listing a system's beams,
 * filtering systems by beam family name, deriving the profile plane and slope, picking rafter
 * systems, and disabling joins on member beams. GetAllBeamsAsElementSet resolves the system's beam
 * ids into elements, and GetAllBeams and DissalowJoinForBeamSystemMembers build on it. SlopeAngle
 * relies on GetPlaneInfo for an upward profile normal. Most methods swallow exceptions and return
 * null, an empty list or nothing.
 */
using Ac.Mui;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace LanmeNo.ElementUtils
{
	public static class RoofBeamTypeExtensions
	{
		/// <summary>
		/// Gives fixed captions for the listed values, and any other value falls back to its
		/// ToString name.
		/// </summary>
		public static string GetCaption(this RoofBeamType enu)
		{
			return enu switch
			{
				RoofBeamType.Rafter => "Rafter",
				RoofBeamType.Hip => "Hip",
				RoofBeamType.Valley => "Valley",
				RoofBeamType.Ridge => "Ridge",
				RoofBeamType.Trimer => "Trimer",
				RoofBeamType.Girder => "Girder",
				RoofBeamType.Sleeper => "Sleeper",
				_ => enu.ToString(),
			};
		}
	}

	public class BeamSystemUtils
	{
		/// <summary>
		/// Gets all beams in beam system.
		/// </summary>
		/// <param name="beamSystem">Source beam system.</param>
		/// <returns>Collection of the all beams in beam system.</returns>
		public static List<FamilyInstance> GetAllBeams(BeamSystem beamSystem)
		{
			// Returns null, not an empty list, when the set is null or empty.
			ElementSet allBeams = GetAllBeamsAsElementSet(beamSystem);

			if (allBeams is not null && allBeams.Size > 0)
			{
				return GeneralUtils.ConvertToList(allBeams).Cast<FamilyInstance>().ToList();
			}

			return null;
		}

		public static ElementSet GetAllBeamsAsElementSet(BeamSystem beamSystem)
		{
			ElementSet es = null;

			try
			{
				ICollection<ElementId> beamIds = beamSystem.GetBeamIds();

				if (beamIds is not null && beamIds.Count > 0)
				{
					foreach (ElementId id in beamIds)
					{
						if (id != null)
						{
							Element element = CollectorUtils.GetElement(beamSystem.Document, id);

							if (element is not null)
							{
								// The set is created only when the first element resolves, so the
								// result is either null or non-empty.
								es ??= new ElementSet();
								es.Insert(element);
							}
						}
					}
				}
			}
			catch
			{
			}

			return es;
		}

		/// <summary>
		/// Filters the beam systems list.
		/// </summary>
		/// <param name="beamSystems">Initial list of the beam systems</param>
		/// <param name="desiredBeamsFamilyNameStart">Initial part of family name</param>
		/// <returns>Filtered list of the beam systems</returns>
		public static List<Element> FilterBeamSystemsList(List<Element> beamSystems, string desiredBeamsFamilyNameStart)
		{
			// Returns an empty list for null or empty input, a blank name string, or any
			// exception. Otherwise it keeps only BeamSystem elements whose beam type family name
			// passes StringUtils.CompareByLeft against the string.
			try
			{
				if (!beamSystems.IsNullOrEmpty() && !string.IsNullOrWhiteSpace(desiredBeamsFamilyNameStart))
				{
					return beamSystems.FindAll(x => x is not null && x is BeamSystem && (x as BeamSystem).BeamType is not null && (x as BeamSystem).BeamType.Family is not null &&
													LanmeNo.Utilities.StringUtils.CompareByLeft((x as BeamSystem).BeamType.Family.Name, desiredBeamsFamilyNameStart));
				}
			}
			catch
			{
			}

			return new List<Element>();
		}

		public static void GetPlaneInfo(BeamSystem objBeamSystem, ref XYZ normal, ref XYZ origin)
		{
			CurveArray crvAr = objBeamSystem.Profile;
			XYZ vector;

			// The first profile curve's direction is the first in-plane axis, and the loop looks
			// for the first curve not almost parallel to it as the second axis. For example,
			// (1,0,0) and (0,-1,0) cross to (0,0,-1), which the flip below turns into (0,0,1).
			XYZ vector0 = CurveUtils.GetEndPoint(crvAr.get_Item(0), 1) - CurveUtils.GetEndPoint(crvAr.get_Item(0), 0);

			vector0 = vector0.Normalize();
			XYZ vector1 = new();

			foreach (Curve crv in crvAr)
			{
				vector1 = VectorUtils.GetVectorOfCurve(crv);

				if (!vector0.IsAlmostEqualTo(vector1))
					break;
			}

			vector = vector0.CrossProduct(vector1);

			//make the normal to the roof instance always upward
			if (vector.Z < 0)
				vector *= -1;

			vector = vector.Normalize();

			// The origin is the start point of the first profile curve.
			var start = CurveUtils.GetEndPoint(crvAr.get_Item(0), 0);
			XYZ origin2 = start;

			normal = vector;
			origin = origin2;
		}

		public static double SlopeAngle(BeamSystem oBeamSystem)
		{
			XYZ normal = null;
			XYZ origin = null;

			GetPlaneInfo(oBeamSystem, ref normal, ref origin);

			return SlopeAngle(normal);
		}

		public static double SlopeAngle(XYZ normal)
		{
			double z = AngleUtils.SlopeAngle(normal);

			//Angle from Z axis to normal
			//Default Z axis in the z Up template
			double angle = Math.PI / 2 - z;

			return angle;
		}

		/// <summary>
		/// Get or prompt user to select BeamSystem.
		/// </summary>
		/// <param name="uiApp">UIApplication object.</param>
		/// <param name="beamsMaterialType">type of material of the beams in system</param>
		/// <returns>Selected beam systems.</returns>
		public static List<Element> GetOrPromptToSelectRafterSystem(UIApplication uiApp, StructuralMaterialType beamsMaterialType)
		{
			// Existing selection is read first, filtered by the category id list, then pruned by
			// the same beam type, material and Rafter_CONFIG rules that BeamSystemSelectionFilter
			// applies.
			List<Element> element_s = SelectionUtils.GetElementsFromSelection(uiApp.ActiveUIDocument, new List<long>() { -2001327 });

			if (!element_s.IsNullOrEmptyIList())
				element_s.RemoveAll(x => (x as BeamSystem).BeamType is null || (x as BeamSystem).BeamType.Family.StructuralMaterialType != beamsMaterialType
										|| ParameterUtilsAc.GetParameter(x, "Rafter_CONFIG") is null);

			// If nothing suitable was selected, the user picks one element. The list can still
			// come back empty if nothing is picked.
			if (element_s.Count == 0)
			{
				ISelectionFilter beamSystemSelectionFilter = new BeamSystemSelectionFilter(beamsMaterialType);

				Element system = SelectionUtils.PromptUserToSelectInModel(uiApp.ActiveUIDocument, Autodesk.Revit.UI.Selection.ObjectType.Element, beamSystemSelectionFilter, Localization.GetString("messagePleaseSelectRafterSystem"));

				if (system is not null)
					element_s.Add(system);
			}

			return element_s;
		}

		public static void DissalowJoinForBeamSystemMembers(BeamSystem beamSystem)
		{
			try
			{
				var allBeams = GetAllBeams(beamSystem);

				// Three separate passes unpin all beams before any join change and then re-pin
				// them. On success every beam ends pinned, whatever its earlier pin state.
				allBeams.ForEach(x => x.Pinned = false);
				allBeams.ForEach(x => BeamUtils.DisallowJoins(x));
				allBeams.ForEach(x => x.Pinned = true);

			}
			catch
			{
			}
		}
	}
}
