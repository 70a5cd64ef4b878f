/*
 * After a king stud is removed, moves the ends of headers, top support headers or sills on one
 * side of an opening so they meet the outermost remaining trimmer or king stud. Each beam's
 * location line is trimmed to a plane at that stud. The beam's start or end connection data is
 * then reset through BeamCreator. The two protected virtual methods supply the beams, so a
 * subclass can change which elements are involved.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
	public class KingDeletedReconnectSillHeaders
	{
		readonly FrameOpening _fOpening;
		readonly Document _doc;
		readonly FrameVectorBase _fv;

		public KingDeletedReconnectSillHeaders(FrameOpening fOpening, Document doc, FrameVectorBase fv)
		{
			_fOpening = fOpening;
			_doc = doc;
			_fv = fv;
		}

		public void Reconnect(FrameSide side, List<StudType> horizontalBeamTypesToReconnect)
		{
			// Nothing happens for a null or empty type list, or when no vertical beams remain on
			// that side.
			if (horizontalBeamTypesToReconnect != null && horizontalBeamTypesToReconnect.Any())
			{
				List<FamilyInstance> beamsFromOpeningToOutside = GetBeamsFromOpeningToOutsideOnSide(side);
				if (beamsFromOpeningToOutside.Any())
				{
					// The document is regenerated once before any location is read, so the
					// geometry reflects earlier edits.
					DocumentRefreshUtils.RegenerateDocument(_doc);
					foreach (var horizontalBeamType in horizontalBeamTypesToReconnect)
					{
						List<FamilyInstance> beamsToReconnect = GetBeams(horizontalBeamType);
						FamilyInstance reconnectTo = GetVerticalBeamToReconnectTo(beamsFromOpeningToOutside, horizontalBeamType);
						Reconnect(beamsToReconnect, reconnectTo, side);
					}
				}
			}
		}

		private FamilyInstance GetVerticalBeamToReconnectTo(List<FamilyInstance> beamsFromOpeningToOutside, StudType studType)
		{
			// The list runs from inside the opening outwards, so the last item is the outermost
			// stud.
			return beamsFromOpeningToOutside.LastOrDefault();
		}

		protected virtual List<FamilyInstance> GetBeamsFromOpeningToOutsideOnSide(FrameSide side)
		{
			return _fOpening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(_doc, side, false);
		}

		private void Reconnect(List<FamilyInstance> beamsToReconnect, FamilyInstance reconnectTo, FrameSide side)
		{
			try
			{
				// The plane faces into the opening and passes through the target stud's start
				// point, so trimming cuts each horizontal beam at that stud.
				var plane = Plane.CreateByNormalAndOrigin(GetDirectionToInsideOfOpening(side), reconnectTo.GetLocationCurvesStartPoint());
				var reconnected = new List<FamilyInstance>();
				foreach (var connectMeWithElement in beamsToReconnect)
				{
					Line localLocation = connectMeWithElement.GetLocationCurveLine();
					Line trimmedLocation = localLocation.TrimLineToPlane(plane, true);
					// Beams whose line is unchanged within 0.0001 are neither moved nor given new
					// start or end data. If an exception is swallowed here, beams already moved
					// keep their new lines without updated data.
					if (!localLocation.IsCurvesEqual(trimmedLocation, 0.0001))
					{
						connectMeWithElement.SetLocationCurveCurveIfCurvesDiffers(trimmedLocation);
						reconnected.Add(connectMeWithElement);
					}
				}
				SetStartEndData(reconnected, side, reconnectTo);
			}
			catch { }
		}

		private void SetStartEndData(List<FamilyInstance> reconnected, FrameSide side, FamilyInstance reconnectTo)
		{
			foreach (var beam in reconnected)
			{
				// The left side updates the beam's start (end 0), and the right side its end (end
				// 1).
				if (GetBeamEnd(side) == 0)
					BeamCreator.SetStartData(beam, reconnectTo, true, true, false, false, false, true);
				if (GetBeamEnd(side) == 1)
					BeamCreator.SetEndData(beam, reconnectTo, true, true, false, false, false);
			}
		}

		private XYZ GetDirectionToInsideOfOpening(FrameSide side)
		{
			if (side == FrameSide.Left)
				return _fv.LeftToRight;
			return _fv.LeftToRight.Negate();
		}

		protected virtual List<FamilyInstance> GetBeams(StudType studType)
		{
			if (studType == StudType.HeaderStud)
				return _fOpening.GetHeaderAndHeaderFrameBeams(_doc, false);
			if (studType == StudType.TopSupportHeaderStud)
				return _fOpening.GetTopSupportHeaderBeams(_doc, false);
			if (studType == StudType.SillStud)
				return _fOpening.GetSillAndSillFrameBeams(_doc, false);
			// Any other stud type yields no beams, so nothing is reconnected for it.
			return new List<FamilyInstance>();
		}

		private int GetBeamEnd(FrameSide side)
		{
			return side == FrameSide.Right ? 1 : 0;
		}
	}
}
