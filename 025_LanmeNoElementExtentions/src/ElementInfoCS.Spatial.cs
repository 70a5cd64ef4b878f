/*
 * The room and space lookups that ElementInfoCS reads its room and space fields from. A room is
 * the element's own (SpatialElementUtils: its room parameter, or the room of its phase at its
 * point); an element with no room of its own is looked up at its location point in each linked
 * document given. A space is the one a family instance reports, else the one at the element's
 * location point, else one found a short step to either side of it (SetSpaceByVector), which also
 * reaches the spaces around an element of a linked document.
 */
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Space = Autodesk.Revit.DB.Mechanical.Space;

namespace LanmeNo.ElementExtentions
{
	public partial class ElementInfoCS
	{
		public static Room GetRoom(Element element, List<Document> linkedDocuments, bool skipIfPhaseNull)
		{
			Room room = SpatialElementUtils.GetRoom(element, true, skipIfPhaseNull);
			if (room != null || linkedDocuments == null)
			{
				return room;
			}

			XYZ point = LocationUtils.GetLocationPointPoint(element);
			if (point == null)
			{
				return null;
			}

			foreach (Document linkedDocument in linkedDocuments)
			{
				room = linkedDocument?.GetRoomAtPoint(point);
				if (room != null)
				{
					return room;
				}
			}
			return null;
		}

		public static Space GetSpace(Element element, List<DocumentInfo> linkedDocuments, bool skipIfPhaseNull)
		{
			Space space = (element as FamilyInstance)?.Space;
			if (space != null)
			{
				return space;
			}

			if (skipIfPhaseNull && PhaseUtils.GetPhase(element) == null)
			{
				return null;
			}

			XYZ point = LocationUtils.GetLocationPointPoint(element);
			if (point != null)
			{
				SetSpace(ref space, element, point);
			}

			if (space == null)
			{
				SetSpaceByVector(ref space, element, linkedDocuments);
			}
			return space;
		}
	}
}
