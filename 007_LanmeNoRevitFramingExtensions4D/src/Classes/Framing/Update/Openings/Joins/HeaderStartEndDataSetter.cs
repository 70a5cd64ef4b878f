/*
 * Works out how far a header, top support header or sill reaches past the opening edge on the left
 * or right side. It also works out the flange width it meets there and whether that joint is an L
 * or a T. The result is collected in HorOpeningElementConnectionData, which BeamEndExtendService
 * reads to decide end extension. The offset starts from the opening's per-side default. It then
 * grows by king and trimmer widths or pass-through lengths, depending on which studs exist and on
 * the setting for connecting headers to the internal king. A side cut-out opening overrides the
 * offset and flange.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
	public static class HeaderStartEndDataSetter
	{
		public static HorOpeningElementConnectionData GetSideOffsetForHeaderLeft(this FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerType)
		{
			return GetSideOffsetForHeader(fOpening, frame, doc, FrameSide.Left, headerType);
		}
		public static HorOpeningElementConnectionData GetSideOffsetForHeaderRight(this FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerType)
		{
			return GetSideOffsetForHeader(fOpening, frame, doc, FrameSide.Right, headerType);
		}
		public static HorOpeningElementConnectionData GetSideOffsetForSillLeft(this FrameOpening fOpening, Document doc, TotalFrame frame)
		{
			return GetSideOffsetForHeader(fOpening, frame, doc, FrameSide.Left, StudType.SillStud);
		}
		public static HorOpeningElementConnectionData GetSideOffsetForSillRight(this FrameOpening fOpening, Document doc, TotalFrame frame)
		{
			return GetSideOffsetForHeader(fOpening, frame, doc, FrameSide.Right, StudType.SillStud);
		}

		/// <summary>
		/// Any exception is swallowed, and the data filled in so far is returned. An empty object
		/// has FinalOffset 0 and the default Connection.
		/// </summary>
		private static HorOpeningElementConnectionData GetSideOffsetForHeader(this FrameOpening fOpening, TotalFrame frame, Document doc, FrameSide side, StudType headerStudType)
		{
			var offset = new HorOpeningElementConnectionData();
			try
			{
				double defaultAdditionalOffset = fOpening.OpeningInfo.OffsetInfo.GetOffsetBySide(side);
				// Later branches add to this default with +=, except the side cut-out case, which
				// replaces it.
				offset.FinalOffset = defaultAdditionalOffset;
				double widthForFlange = fOpening.TrimmerStudsManager.GetOffsetWidth(side);
				// With king studs present, the joint is always reported as T, whatever the trimmer
				// branch.
				if (fOpening.HasKingBeams(side))
				{
					var kingPassTrough = fOpening.GetKingPassTrough(doc, side, out double kingWidthWereTrimmersBegins, headerStudType, frame);
					if (fOpening.TrimmerStudsManager.HasTrimmers())
					{
						// If headers are not connected to the internal king, the header runs over
						// the full trimmer width up to the king pass-through point.
						if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(frame.CommonWallFrameInfo.ToolsSettings, headerStudType))
						{
							offset.Flange = kingWidthWereTrimmersBegins;
							offset.FinalOffset += widthForFlange + kingPassTrough;
						}
						else
						{
							bool isTrimmerPassTrough;
							double firstTrimmerWidth, firstTrimmerLength;
							// Sill-like types measure pass-through at the bottom of the trimmers,
							// and the other types at the top.
							if (!headerStudType.IsSillLikeStud())
							{
								isTrimmerPassTrough = fOpening.TrimmerStudsManager.GetPassThroughDistanceTop(doc, out firstTrimmerLength, out firstTrimmerWidth, headerStudType, side);
							}
							else
							{
								isTrimmerPassTrough = fOpening.TrimmerStudsManager.GetPassThroughDistanceBottom(doc, out firstTrimmerLength, out firstTrimmerWidth, side);
							}
							bool _OpeningIsExtendedButThisElementIsDisabledForExtension = OpeningIsExtendedButThisElementIsDisabledForExtension(fOpening, side, headerStudType);

							// Passing through the trimmer is skipped when the opening is extended
							// but this element type is excluded from extension; the header then
							// stops on the first trimmer.
							if (isTrimmerPassTrough && !_OpeningIsExtendedButThisElementIsDisabledForExtension)
							{
								offset.Flange = kingWidthWereTrimmersBegins;
								offset.FinalOffset += firstTrimmerLength + kingPassTrough;
							}
							else
							{
								offset.Flange = firstTrimmerWidth;
								// The header stops at the middle of the first trimmer. For
								// example, with trimmer length 0.3 and width 0.15 the offset grows
								// by 0.3 + 0.075 = 0.375.
								offset.FinalOffset += firstTrimmerLength + offset.Flange / 2;
							}
						}
					}
					else
					{
						offset.Flange = kingWidthWereTrimmersBegins;

						offset.FinalOffset += kingPassTrough;
					}
					offset.Connection = TwoElementsConnectionType.T;
				}
				else if (fOpening.TrimmerStudsManager.HasTrimmers())
				{
					bool isTrimmerPassTrough;
					double firstTrimmerWidth, firstTrimmerLength;
					if (!headerStudType.IsSillLikeStud())
					{
						isTrimmerPassTrough = fOpening.TrimmerStudsManager.GetPassThroughDistanceTop(doc, out firstTrimmerLength, out firstTrimmerWidth, headerStudType, side);
					}
					else
					{
						isTrimmerPassTrough = fOpening.TrimmerStudsManager.GetPassThroughDistanceBottom(doc, out firstTrimmerLength, out firstTrimmerWidth, side);
					}
					var lengthen = firstTrimmerWidth / 2;
					offset.Flange = firstTrimmerWidth;
					if (isTrimmerPassTrough)
					{
						// A pass-through trimmer gives an L joint ending at the trimmer group's
						// midline. For example, widthForFlange 0.3 and trimmer width 0.1 add 0.25.
						offset.FinalOffset += widthForFlange - lengthen;
						offset.Lengthen = firstTrimmerWidth;
						offset.Connection = TwoElementsConnectionType.L;
					}
					else
					{
						if (GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(frame.CommonWallFrameInfo.ToolsSettings, headerStudType))
						{
							offset.FinalOffset += firstTrimmerLength + lengthen;
						}
						else
						{
							// When headers don't go to the internal king, the flange is taken from
							// the last trimmer item, and the end sits at its middle.
							offset.Flange = fOpening.TrimmerStudsManager.GetLastItemDimension(side);
							lengthen = offset.Flange / 2;
							offset.FinalOffset += widthForFlange - lengthen;
						}
						offset.Connection = TwoElementsConnectionType.T;
					}
				}
				if (fOpening.OpeningInfo.IsSideCutOutOpening(side, false))
				{
					FamilySymbol symbol = SideCutOutOpeningManager.GetFamilySymbolOnFrameSide(fOpening, doc, frame);
					// The cut-out family's face offset is negated and replaces the accumulated
					// offset; Connection is left as already set.
					offset.FinalOffset = -symbol.GetFaceOffset();
					offset.Flange = symbol.GetB();
				}
			}
			catch { }
			return offset;
		}

		/// <summary>
		/// The opening counts as extended when the king stud manager reports a non-zero additional
		/// offset on that side.
		/// </summary>
		public static bool OpeningIsExtendedButThisElementIsDisabledForExtension(FrameOpening fOpening, FrameSide side, StudType headerStudType)
		{
			bool openingIsExtended = !fOpening.KingStudsManager.GetAdditionalOffset(side).IsZero();
			bool thisElementIsDisabledForExtension = !fOpening.TrimmerStudsManager.CustomTrimmerType.IsExtendSillAndHeaderRequired(side, headerStudType);
			return openingIsExtended && thisElementIsDisabledForExtension;
		}
	}

	/// <summary>
	/// FinalOffset is the distance along the header past the opening edge, Flange is the width of
	/// the member met, and Connection is read by BeamEndExtendService.
	/// </summary>
	public class HorOpeningElementConnectionData
	{
		private double _lengthen;

		public double FinalOffset { get; set; }
		public double Flange { get; set; }
		public double Lengthen { get => 0; set => _lengthen = value; }
		public TwoElementsConnectionType Connection { get; set; }
	}
}
