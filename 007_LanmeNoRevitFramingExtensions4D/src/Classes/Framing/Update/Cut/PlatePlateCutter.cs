/*
 * Settles how a frame's top and bottom plates cut each other where they overlap. Every top plate
 * first has its cuts against the bottom plates removed. Then the frame's plate-to-plate cut type
 * decides whether the top plates cut the bottom plates or the bottom plates cut the top plates,
 * and None stops after the removal.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
	public class PlatePlateCutter
	{
		private readonly TotalFrame _frame;
		private readonly Document _doc;
		private readonly ICutBeamsWithBeamEndCutter _unCutter = new BeamsUnCuter();

		public PlatePlateCutter(TotalFrame frame, Document doc)
		{
			_frame = frame;
			_doc = doc;
		}

		public void Cut()
		{
			try
			{
				// An exception while fetching the plates or removing cuts ends the call with
				// nothing more done.
				var topPlates = _frame.GetAllTopPlateBeams(_doc);
				var bottomPlates = _frame.GetAllBottomPlateBeams(_doc);
				switch (_frame.DefaultFrameInfo.PlatePlateCutType)
				{
					case PlatePlateCutType.None:
						topPlates.ForEach(plate =>
						{
							_unCutter.Cut(plate, bottomPlates);
						});
						break;
					case PlatePlateCutType.TopPlateCutsBottomPlate:
						topPlates.ForEach(plate =>
						{
							_unCutter.Cut(plate, bottomPlates);
						});
						// In this branch the bottom plates are the ones cut, each of them by the
						// whole list of top plates.
						CutPlatesWithPlates(bottomPlates, topPlates);
						break;
					case PlatePlateCutType.BottomPlateCutsTopPlate:
						topPlates.ForEach(plate =>
						{
							_unCutter.Cut(plate, bottomPlates);
						});
						CutPlatesWithPlates(topPlates, bottomPlates);
						break;
				}
			}
			catch {  }
		}

		/// <summary>
		/// Each plate to cut is cut by the full cutWith list; an exception on one plate does not
		/// stop the plates after it.
		/// </summary>
		private void CutPlatesWithPlates<T>(List<T> platesToCut, List<T> cutWith) where T : Element
		{
			try
			{
				platesToCut.ForEach(plateToCut =>
				{
					try { MultiHostCutBeamsService.CutBeam(plateToCut, cutWith); } catch {  }
				});
			}
			catch {  }
		}
	}
}
