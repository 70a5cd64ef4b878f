/*
 * Numbers the framing around an opening. The innermost left and right trimmer or king studs, the
 * top sill and bottom header beams, and for joined openings the first beam of each in-between
 * trimmer all get siding number 101. Every other beam of the opening gets 0, except top and bottom
 * cripple beams, which keep their value.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Number
{
	public class MostInsideOpeningElementsNumbering
	{
		readonly FrameOpening _fOpening;
		readonly Document _doc;

		public MostInsideOpeningElementsNumbering(FrameOpening fOpening, Document doc)
		{
			_fOpening = fOpening;
			_doc = doc;
		}

		public void Number()
		{
			try
			{
				//Number most left right
				FamilyInstance mostLeft = _fOpening.GetMostInsideTrimmerOrKingStud(_doc, FrameSide.Left, null);
				FamilyInstance mostRight = _fOpening.GetMostInsideTrimmerOrKingStud(_doc, FrameSide.Right, null);
				FamilyInstance mostTop = _fOpening.GetMostTopSillBeam(_doc);
				FamilyInstance mostBottom = _fOpening.GetMostBottomHeaderBeam(_doc);

				List<FamilyInstance> mostLeftRightOpeningBeams = new List<FamilyInstance> { mostLeft, mostRight, mostTop, mostBottom };

				if (_fOpening.IsJoinedOpening())
				{
					// Each in-between trimmer contributes at most one beam per side, and any
					// missing part in the chain yields null.
					_fOpening.JoinedOpening.OtherTrimmerManagers?.ForEach(inBetweenTrimmer =>
					{
						mostLeftRightOpeningBeams.Add(inBetweenTrimmer?.Left?.GetAllBeams(_doc, null)?.FirstOrDefault());
						mostLeftRightOpeningBeams.Add(inBetweenTrimmer?.Right?.GetAllBeams(_doc, null)?.FirstOrDefault());
					});
				}

				// Nulls come from any lookup that finds nothing and must go before
				// SetParameterValue is called on each item.
				mostLeftRightOpeningBeams.RemoveAll(x => x == null);
				int value = 101;
				mostLeftRightOpeningBeams.ForEach(beam => beam.SetParameterValue(GLOBAL_PARAMETERS.SIDING_NUMBER, value));

				List<FamilyInstance> beams = _fOpening.GetAllBeams(_doc, false, false);
				List<FamilyInstance> beamsToConnectToExisting = _fOpening.GetBottomCrippleBeams(_doc);
				beamsToConnectToExisting.AddRange(_fOpening.GetTopCrippleBeams(_doc));
				beamsToConnectToExisting.AddRange(mostLeftRightOpeningBeams);
				// Elements are matched through ElementComparer, so the same element found by two
				// lookups is still excluded. An exception anywhere stops numbering silently, and
				// beams already written keep their new values.
				beams.Except(beamsToConnectToExisting, new ElementComparer<FamilyInstance>()).ForEachExt(e =>
				{
					e.SetParameterValue(GLOBAL_PARAMETERS.SIDING_NUMBER, 0);
				});
			}
			catch { }
		}
	}
}
