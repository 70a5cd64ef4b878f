/*
 * Cuts every nogging row of a frame against the frame's beams and, when enabled, against opening
 * elements. For each nogging manager it gathers the nogging beams and, in the steel tool, sets
 * their end extensions to zero. It then sets every join item in the manager's block so that the
 * bridging element cuts the others. Each segment is then cut through a cutter that can leave
 * bracing uncut. Cut returns the nogging beams of all managers together.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters
{
	public class CutOpeningNoggingCutter
	{
		private readonly TotalFrame _frame;
		private readonly Document _doc;
		private readonly List<FamilyInstance> _allFrameBeamsToCutAgainstNoggings;

		public CutOpeningNoggingCutter(
			TotalFrame frame, 
			Document doc, 
			List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
		{
			_frame = frame;
			_doc = doc;
			_allFrameBeamsToCutAgainstNoggings = allFrameBeamsToCutAgainstNoggings;
		}
		public List<FamilyInstance> Cut()
		{
			var allBeams = new List<FamilyInstance>();
			// Managers are handled in order and their beams joined into one list; a manager with
			// no beams adds nothing.
			foreach (var nm in _frame.GetNoggingManagers())
			{
				allBeams.AddRange(CutNoggingBeams(nm));
			}
			return allBeams;
		}

		private List<FamilyInstance> CutNoggingBeams(NoggingsManager nm)
		{
			var beams = new List<FamilyInstance>();
			if (nm != null)
			{
				beams = nm.GetAllBeams(_doc);
				if (beams.Any() )
				{
					List<FamilyInstance> openingElements = null;
					// The opening elements stay null when opening cuts are off or the lookup
					// throws, and the segment cutters then get null for the void elements.
					if (_frame.CommonWallFrameInfo.ToolsSettings.CutNoggingsWithOpenings)
					{
						try
						{
							openingElements = _frame.GetFrameOpeningElements(_doc);
						}
						catch {  }
					}
					
					try
					{
						if (GLOBAL_STATE.IsSteelTool())
						{
							// Both extensions are set to 0.0 and the document regenerated before
							// cutting, so later geometry checks see the beams at their unextended
							// length.
							beams.ForEach(x =>
							{
								x.SetStartExtension(0.0);
							});
							beams.ForEach(x =>
							{
								x.SetEndExtension(0.0);
							});
							_doc.RegenerateDocument();
						}
					}
					catch {  }
					try
					{
						// Every join item in the block definition is switched so that the noggings
						// cut the other elements; if this throws it is skipped and the segment
						// cuts still run.
						var cb = nm.Settings.Block.Block.Definition;
						if (cb != null)
						{
							cb.Items.ForEachExt(x =>
							{
								x.JoinItemDefinition.CutSettings.SetForAll(BridgingCutType.BridgingElementCutsOtherElements);
							});
						}
					}
					catch {  }
					var segments = nm.GetAllSegments();
					foreach (var seg in segments)
					{
						// Each segment gets its own cutter, given that segment's beams and the
						// full list of frame beams to cut.
						var segmentBeams = seg.GetAllBeams(_doc);
						new CutOpeningCutterWithExcludedBraces(_frame, nm,
								nm.Settings.Block.Block, segmentBeams,
								_allFrameBeamsToCutAgainstNoggings, openingElements)
							.Cut();
					}
				}
			}

			// Returns the manager's beams whatever the segment cuts did; a null manager gives an
			// empty list.
			return beams;
		}
	}

	/// <summary>
	/// Keeps the base class's choice of beams to cut, but when the nogging settings do not allow
	/// cutting bracing it drops every element whose stud type in the frame is any kind of bracing.
	/// </summary>
	public class CutOpeningCutterWithExcludedBraces : CustomConnectionDoubleCutSettingsCutter
	{
		private TotalFrame _frame;
		private NoggingsManager _nm;

		/// <summary>
		/// Defaults to accepting every beam, so bracing is cut unless CutBracing is off.
		/// </summary>
		private System.Func<FamilyInstance, bool> _canCutElement = x => true;
		public CutOpeningCutterWithExcludedBraces(
			TotalFrame frame, 
			NoggingsManager nm,
			CustomConnectionBase customConnection,
			List<FamilyInstance> customConnectionBeams,
			IEnumerable<FamilyInstance> beamsToCut,
			List<FamilyInstance> elementsCuttingNoggingsWithVoid = null,
			bool useUnCut = false)
			: base(customConnection, customConnectionBeams, beamsToCut, elementsCuttingNoggingsWithVoid, useUnCut)
		{
			_nm = nm;
			_frame = frame;
			if (!_nm.Settings.Settings.CutBracing)
			{
				_canCutElement = x => !SearchInFrameUtils.GetStudTypeOfElement(_frame, x).IsAnyKindOfBracing();
			}
		}
		protected override IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
		{
			// This filter is applied on top of the base selection for each cutting element.
			return base.GetBeamsToCut(beamsToCut, cuttingElement).Where(_canCutElement);
		}
	}
}
