/*
 * Reads CNC settings from machining details and decides how a detail relates to a beam: hosted on
 * it, nested in it, cutting it, or unhosted with its point inside the beam's bounds. Position and
 * orientation helpers prefer a nested "CNC Connector" subcomponent, found by
 * GetDetailsLocationConnector, and fall back to the detail's own values. Most methods catch every
 * exception and return a neutral value: empty string, false, null, -1 or Round.
 */
using System;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Utilities.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts
{
	public static class CutsByDetailsHelperUtils
	{
		/// <summary>
		/// Returns the "CNC Command" value, or an empty string when the type check fails or reading
		/// throws. Only the parameter value is lowercased before comparing, so cncType must be
		/// passed in lowercase: "BVX" would never match.
		/// </summary>
		public static string GetDetailCommandName(this Element detail, bool checkForCncType = false, string cncType = "bvx")
		{
			string command = string.Empty;
			try
			{
				if (checkForCncType)
				{
					string detailCommandType = detail.GetParameter_InstanceOrType("CNC Type").GetParameterValueAsStringNotNullable();
					if (detailCommandType?.ToLower() != cncType)
					{
						return command;
					}
				}

				command = detail.GetParameter_InstanceOrType("CNC Command").GetParameterValueAsStringNotNullable();
			}
			catch
			{
			}
			return command;
		}

		/// <summary>
		/// True when the detail's host is the beam, or the detail is a subcomponent of the beam,
		/// or, failing both, the detail's super component is hosted on the beam.
		/// </summary>
		public static bool IsHostedOrNested(Element host, Element detail)
		{
			var hostedOrNestedToHost = HostId(detail) == host.Id.IntOrLong() ||
			                           SubComponentsUtils.IsSubcomponent(host as FamilyInstance,
				                           detail);

			if (!hostedOrNestedToHost && detail is FamilyInstance)
			{
				if ((detail as FamilyInstance).SuperComponent != null)
				{
					hostedOrNestedToHost =
						HostId((detail as FamilyInstance).SuperComponent) == host.Id.IntOrLong();
				}
			}

			return hostedOrNestedToHost;
		}

		/// <summary>
		/// Checks only the super component case: the detail's super component must be hosted on the
		/// beam.
		/// </summary>
		public static bool IsNestedInsideHosted(Element host, Element detail)
		{
			var isNested = false;
			try
			{
				var famInstNestedElement = detail as FamilyInstance;
				if (famInstNestedElement?.SuperComponent != null)
				{
					isNested = HostId(famInstNestedElement.SuperComponent) == host.Id.IntOrLong() ;
				}
			}
			catch
			{
			}

			return isNested;
		}

		/// <summary>
		/// Needs both a family named "cnc command" in any letter case and a connector-based point
		/// inside host.BP; any exception yields false.
		/// </summary>
		public static bool IsCncCommandConnectorAndInsideBoundings(IParsedElement host, Element detail)
		{
			try
			{
				FamilyInstance detailFamInst = (detail as FamilyInstance);
				if (detailFamInst != null && detailFamInst.Symbol.Family.Name.ToLower() == "cnc command" && host.BP.IsPointInside(GetLocationPointByConnector(detailFamInst), true, 0.017))
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Relies on HostId returning -1 for unhosted elements; such a detail counts only if its
		/// connector-based point lies inside host.BP.
		/// </summary>
		public static bool IsWithoutHostAndInsideBounding(IParsedElement host, Element detail)
		{
			try
			{
				return HostId(detail) == -1L &&
				       host.BP.IsPointInside(GetLocationPointByConnector(detail as FamilyInstance), true, 0.017);
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Returns -1 when the element is not a FamilyInstance, has no host, or reading fails.
		/// </summary>
		public static long HostId(Element detail)
		{
			try
			{
				if ((detail as FamilyInstance) != null && (detail as FamilyInstance).Host != null)
				{
					return (detail as FamilyInstance).Host.Id.IntOrLong();
				}
			}
			catch { }

			return -1L;
		}

		/// <summary>
		/// Matches by UniqueId against both the solid and the instance-void cutting elements; a
		/// match in either list is enough.
		/// </summary>
		public static bool IsCutting(Element host, Element detail)
		{
			try
			{
				var isInSolidCut = host.GetSolidCuttingElements().Any(x => detail.UniqueId == x.UniqueId);
				var isInVoidCut = host.GetInstanceVoidCuttingElements().Any(x => detail.UniqueId == x.UniqueId);

				return isInSolidCut || isInVoidCut;
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Returns the first subcomponent with the given category id, instance name "Connector" and
		/// family name "CNC Connector", with case-sensitive names, or null when none matches or the
		/// lookup throws.
		/// </summary>
		public static FamilyInstance GetDetailsLocationConnector(FamilyInstance element)
		{
			try
			{
				return element.GetSubComponents()?
					.Find(x => x.Category != null && x is FamilyInstance &&
					           x.Category.Id.IntOrLong() == -2009030L &&
					           (x as FamilyInstance).Name == "Connector" &&
					           (x as FamilyInstance).Symbol.Family.Name == "CNC Connector") as FamilyInstance;
			}
			catch
			{
			}

			return null;
		}

		public static bool HasLocationPointConnector(this FamilyInstance e)
		{
			return GetDetailsLocationConnector(e) != null;
		}

		/// <summary>
		/// The connector's location point replaces the element's own when a connector exists.
		/// </summary>
		public static XYZ GetLocationPointByConnector(this FamilyInstance element)
		{
			try
			{
				var lp = element.GetLocationPointPoint();
				var connector = GetDetailsLocationConnector(element);
				if (connector != null)
				{
					lp = connector.GetLocationPointPoint();
				}

				return lp;
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Shifts the connector's point by CNC xOffset and yOffset along the normalized axes, so
		/// vector lengths don't scale the shift: point (0,0,0), xvec (3,0,0), yvec (0,2,0) and
		/// offsets 2 and 1 give (2,1,0).
		/// </summary>
		public static XYZ GetLocationPointByConnectorAndParameters(FamilyInstance element, XYZ xvec, XYZ yvec)
		{
			xvec = xvec.Normalize();
			yvec = yvec.Normalize();

			var lp = GetLocationPointByConnector(GetDetailsLocationConnector(element)) ?? GetLocationPointByConnector(element);
			var xOffset = element.GetParameter_InstanceOrType("CNC xOffset").GetParameterValueAsDoubleNotNullable();
			var yOffset = element.GetParameter_InstanceOrType("CNC yOffset").GetParameterValueAsDoubleNotNullable();
			var offsetPoint = lp + xvec * xOffset + yvec * yOffset;
			return offsetPoint;
		}

		/// <summary>
		/// Length follows FacingOrientation and width, in GetDetailWidthDirection, follows
		/// HandOrientation, each taken from the connector when present.
		/// </summary>
		public static XYZ GetDetailLengthDirection(this FamilyInstance detail)
		{
			try
			{
				var direction = detail.FacingOrientation;
				var connector = GetDetailsLocationConnector(detail);
				if (connector != null)
				{
					direction = connector.FacingOrientation;
				}

				return direction;
			}
			catch
			{
			}

			return null;
		}

		public static XYZ GetDetailWidthDirection(this FamilyInstance detail)
		{
			try
			{
				var direction = detail.HandOrientation;
				var connector = GetDetailsLocationConnector(detail);
				if (connector != null)
				{
					direction = connector.HandOrientation;
                }

				return direction;
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Prefers the connector's transform Z axis and falls back to the cross product of length
		/// and width, which needs no connector.
		/// </summary>
		public static XYZ GetDetailNormalByPriority(this FamilyInstance detail)
		{
			try
			{
				var normal = GetDetailNormalByInsideConnector(detail);
				if (normal != null)
				{
					return normal;
				}

				return GetDetailNormalByCrossProduct(detail);
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Not part of the priority chain: returns the normal of the host face, or null when that
		/// geometry is not a Face.
		/// </summary>
		public static XYZ GetDetailNormalByHostFace(FamilyInstance detail)
		{
			if (detail == null)
		{
			return null;
		}
			try
			{
				return (detail.GetGeometryObjectFromFamilyInstanceHostByHostFace() as Face)
					?.ComputeNormalByUV();
			}
			catch
			{
			}

			return null;
		}

		public static XYZ GetDetailNormalByInsideConnector(FamilyInstance detail)
		{
			try
			{
				var connector = GetDetailsLocationConnector(detail);
				if (connector != null)
				{
					return connector.GetTransform().BasisZ;
				}
			}
			catch
			{
			}

			return null;
		}

		public static XYZ GetDetailNormalByCrossProduct(FamilyInstance detail)
		{
			try
			{
				var xvec = GetDetailLengthDirection(detail);
				var yvec = GetDetailWidthDirection(detail);

				// Operand order and Negate fix the sign; swapping xvec and yvec or dropping Negate
				// flips the normal.
				var normal = xvec.GetCrossProduct(yvec).Negate();
				return normal;
			}
			catch
			{
			}
			return null;
		}

		public static TenonShape GetShapeFromCNCShapeParameter(FamilyInstance tenonElement)
		{
			// Round is kept for unrecognised text and for any exception; lowercasing lets "Corner
			// Radius" and "SQUARE" match.
			var shape = TenonShape.Round;
			try
			{
				var tenonShape =
					tenonElement.GetParameter_InstanceOrType("CNC Shape").GetParameterValueAsStringNotNullable("Round")
						?.ToLower();
				switch (tenonShape)
				{
					case "corner radius":
						shape = TenonShape.CornerRadius; 
						break;
					case "square":
						shape = TenonShape.Square;
						break;
					default:
						shape = TenonShape.Round;
						break;
				}
			}
			catch
			{
			}
			return shape;
		}
	}
}
