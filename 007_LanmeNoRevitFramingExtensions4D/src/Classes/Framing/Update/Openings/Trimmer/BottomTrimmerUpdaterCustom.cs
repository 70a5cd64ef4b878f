/*
 * Updates the bottom trimmer studs of a single opening. The base receives the opening's uid and a
 * SharedSegmentAndSill built from the opening, the document and the frame. Update runs the side
 * update twice, first for the left segment and then for the right one. Each side gets its own
 * custom trimmer type, side offset and push direction: LeftToRight for the left side and its
 * negation for the right side.
 */
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Windows;
using LanmeNo.Wpf.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Repository;
using Line = Autodesk.Revit.DB.Line;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
	public partial class BottomTrimmerUpdaterCustom : BottomTrimmerUpdaterBase, IUpdater
	{
		private readonly FrameOpening _fOpening;
		/// <summary>
		/// fOpening must be non-null, because its OpeningInfo and the frame manager's host are
		/// dereferenced in the base call before the constructor body runs.
		/// </summary>
		public BottomTrimmerUpdaterCustom(WallFramingManager frameManager, FrameOpening fOpening, 
			IProfileIntersectionProvider intersectManager)
			: base(frameManager, intersectManager, fOpening.OpeningInfo.OpeningUID, new SharedSegmentAndSill(fOpening, frameManager.FrameHost.Document, frameManager.Frame))
		{
			_fOpening = fOpening;
		}

		public void Update()
		{
			try
			{
				// Nothing happens when the opening or its bottom trimmer manager is missing. A
				// caught exception in the left call also means the right side is never updated.
				if (_fOpening?.BottomTrimmerStudsManager != null)
				{
					// The left-side offset call passes an extra true that the right-side call does
					// not.
					Update(_fOpening.BottomTrimmerStudsManager.GetLeftSegment(), _fOpening.OpeningSettings.CustomBottomTrimmerType.Left,
						_frame.CommonWallFrameInfo.FrameV.LeftToRight, _fOpening.GetSideOffsetForBottomTrimmerLeft(_doc, _frame, true));

					Update(_fOpening.BottomTrimmerStudsManager.GetRightSegment(), _fOpening.OpeningSettings.CustomBottomTrimmerType.Right,
						_frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), _fOpening.GetSideOffsetForBottomTrimmerRight(_doc, _frame));
				}
			}
			catch
			{
			}
		}
	}
}
