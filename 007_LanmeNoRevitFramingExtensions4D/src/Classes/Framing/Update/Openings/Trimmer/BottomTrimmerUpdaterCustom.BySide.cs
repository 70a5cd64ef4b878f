/*
 * One side of the bottom trimmers of a single opening, written from its caller (Update) and from
 * BottomTrimmerJoinedOpeningUpdaterCustom.CreateUpdateBottomTrimmerBySide beside it, with the side
 * offset applied as the top trimmers apply theirs.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
	public partial class BottomTrimmerUpdaterCustom
	{
		/// <summary>
		/// The segment's ends are shifted back against the push vector by the side offset; each
		/// item of the side's block gets its own curve and beam slot.
		/// </summary>
		private void Update(VerticalFrameSegment segment, CustomConnectionBase block, XYZ pushVector, double offset)
		{
			try
			{
				if (segment?.ProfileCurve == null)
				{
					return;
				}

				UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, block.Definition.GetTotalBeamCount(), _doc);
				var vec = pushVector.Negate() * offset;
				var start = segment.ProfileCurve.GetStartPoint().Add(vec);
				var end = segment.ProfileCurve.GetEndPoint().Add(vec);

				var totalCounter = 0;
				var analyzer = new CustomJoinAnalyzer(block, _frameManager);
				foreach (var item in analyzer.AnalyzeT(start, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal,
					         _frame.CommonWallFrameInfo.FrameV.Normal))
				{
					var widthFromSill = 0.0;
					var sillOffset = 0.0;
					if (_sill.Sill.HasSillBeams(_doc))
					{
						_sill.GetTopOffsetForBottomTrimmer(0, out sillOffset);
					}

					var insertCurve = GetBottomTrimmerInsertCurve(segment, _sill, _openingUid, end.Add(item.TranslationFromZeroXAxis),
						_frame.CommonWallFrameInfo.FrameV.BottomToTop, totalCounter, start.Add(item.TranslationFromZeroXAxis),
						out _, ref widthFromSill);
					insertCurve = insertCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));

					CreateUpdate(segment, totalCounter, insertCurve, item, insertCurve.GetLength() - sillOffset / 2 - widthFromSill / 2);
					totalCounter++;
				}
			}
			catch
			{
			}
		}
	}
}
