/*
 * Rebuilds the beams of each additional vertical block in a frame and drops blocks that can no
 * longer be placed. For each block it clears segment beams, finds the block's zero point, and lets
 * a custom join analyzer lay out the block's items from that point along the frame's left-to-right
 * and normal vectors. It then moves or creates one beam per item in the matching slot of the
 * segment's beam manager. Afterwards, frame studs that intersect the blocks are deleted through
 * the intersection resolver.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
	public class AdditionalStudBlockUpdater
	{
		private readonly Document _doc;
		private readonly TotalFrame _frame;
		private readonly FramingHost _frameHost;
		private readonly FrameVectorBase _fv;
		private readonly Level _level;
		private readonly FramingUpdater _updater;
		private readonly FramePolygon _framePolygon;
		private readonly double _currentLayerWidth;

		public AdditionalStudBlockUpdater(TotalFrame frame, FramingHost frameHost, FramingUpdater updater)
		{
			_frame = frame;
			_frameHost = frameHost;
			_doc = _frameHost.Document;
			_level = _frameHost.ParentHost.GetLevel();
			_currentLayerWidth = _frame.GetCurrentLayerWidth();
			_fv = _frame.CommonWallFrameInfo.FrameV;
			_updater = updater;
			_framePolygon = FramePolygon.GetFramePolygon(_updater);
		}

		public void Update()
		{
			try
			{
				// Walks the list backwards so that RemoveAt on a failed block does not shift the
				// indexes still to be visited.
				for (int i = _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.Count - 1; i >= 0; i--)
				{
					var block = _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks[i];
					// A block fails only when it has no zero point. Its beams are removed from the
					// document before the block leaves the list.
					if (!Update(block))
					{
						block.CreatedSegment.ProfileCurve.RemoveAllBeams(_doc);
						_frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.RemoveAt(i);
					}
				}

				// The full pass resolves intersections once for all blocks. The single-block path
				// does this itself when isFullUpdate is false.
				DeleteIntersectedFrameElements();
			}
			catch
			{
				//
			}
		}

		private void DeleteIntersectedFrameElements()
		{
			var resolver = new VerticalBlockIntersectsFrameElementResolver(_frame, _doc);
			resolver.Resolve();
		}

		public bool Update(AdditionalVerticalBlock block, bool isFullUpdate = true)
		{
			try
			{
				UtilsWallPlus.RemoveAddSegmentFramingBeams(block.CreatedSegment, block.Settings.Block.Definition.GetTotalBeamCount(), _doc);
				var zero = GetZeroPoint(block);
				if (zero is null)
				{
					return false;
				}

				// Layout starts at height zero, and counter gives each analyzed item its beam slot
				// in order: the first item maps to slot 0, the second to slot 1, and so on.
				double startPositionZ = 0;
				int counter = 0;
				var analyzer = new CustomJoinAnalyzer(block.Settings.Block, _currentLayerWidth, _doc);
				foreach (var item in analyzer.AnalyzeT(zero, _fv.LeftToRight, _fv.Normal, _fv.Normal, startPositionZ))
				{
					CreateUpdate(item, block.CreatedSegment, counter, zero);
					counter++;
				}

				CustomJoinUpdaterUtils.SetBuildInPlaceParameter(block.CreatedSegment, _doc, block.Settings.Block);

				// A single-block update also clears intersecting studs and marks the block. It
				// regenerates the document before computing beam formulas at both ends, so that
				// the formulas see the new geometry.
				if (!isFullUpdate)
				{
					DeleteIntersectedFrameElements();
					FrameMarker.GetFrameMarker(_frame, _frameHost).SetFramingMark(block);
					_doc.RegenerateDocument();
					BeamAutoParameterFiller.AutoCalculateFormulas(_doc, _frame,
						block.CreatedSegment.GetAllBeams(_doc),
						_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both, true);
				}
			}
			catch
			{
				//
			}

			// Exceptions inside the try still yield true, so a failing layout keeps the block in
			// the list instead of removing it.
			return true;
		}

		/// <summary>
		/// The insert point is the zero point shifted by the item's X-axis translation. The line
		/// computed from that point is then shifted by the X-to-Y translation when that is
		/// non-zero. For example, a zero point (0,0,0) with translations (2,0,0) and (0,0.5,0)
		/// gives the insert point (2,0,0) and a line moved 0.5 along Y.
		/// </summary>
		public void CreateUpdate(CustomJoinItemAnalyzed item, FrameSegment segment, int index, XYZ zero)
		{
			try
			{
				var point = zero.Add(item.TranslationFromZeroXAxis);
				Line insertLine = GetInsertLine(point, out VerticalFrameSegment verticalSegment, item.Symbol.Symbol);
				if (insertLine != null && !item.TranslationFromXAxisToYAxis.IsZeroLength())
				{
					insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis))
						as Line;
				}

				FamilyInstance beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;
				// Locked beams are left untouched, parameters included. Otherwise an existing beam
				// gets the new location curve, and a missing one is created and stored back in the
				// same slot.
				if (!BeamCreator.IsBeamLocked(beam))
				{
					bool disallowJoins =
						_frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins != null &&
						_frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

					// create beam if not exists
					if (beam != null)
					{
						UtilsWallPlus.AssignLocationCurve(beam, insertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr,
							disallowJoins);
					}
					else
					{
						beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol, _level,
							insertLine, disallowJoins);
						segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam);
					}

					UpdateParameters(beam, item, verticalSegment, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]);
				}
			}
			catch
			{
				//
			}
		}

		/// <summary>
		/// Common parameters are set first, and the result of the stud rotation then decides how
		/// the roof slope is applied.
		/// </summary>
		private void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, FramingBeam fb)
		{
			BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);
			bool isRotated = BeamRotator.RotateStud(_updater._frameManager, beam, fb, item?.Item?.JoinItemDefinition);
			BeamCreator.SetRoofSlope(beam, segment, _frame, item.Item?.JoinItemDefinition?.ExtendEnds, true, true, null, null, isRotated, false, true);
			FrameEndsUpdater.SetInsertLeftRight(beam, item.Item);
			CustomJoinUpdaterUtils.SetRowParameter(beam, item);
			BeamCreator.SetRotatedParametersSpecialCase180(beam, item);

			// Top angle parameters are set only for items whose join definition has Rotate90 set.
			if (item.Item.JoinItemDefinition.Rotate90)
			{
				VerticalFrameSegmentUtils.SetTopAngleParameters(beam, segment, _frame, false);
			}
		}

		private Line GetInsertLine(XYZ point, out VerticalFrameSegment verticalSegment, FamilySymbol symbol)
		{
			return AdditionalStudInsertLineCalculator.GetInsertLine(point, _updater._frameManager, symbol, out verticalSegment, _framePolygon);
		}

		private XYZ GetZeroPoint(AdditionalVerticalBlock block)
		{
			return VerticalBlockBase.GetZeroPoint(block, _updater?._frameManager,
				                block?.Settings?.LockToElementSettings);
		}
	}

}
