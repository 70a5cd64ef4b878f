/*
 * Picks how a plate, sill or header is cut against vertical members from the configured cut type.
 * Either the plate cuts the verticals or the verticals cut the plate, and None gives no cutter.
 * For steel top or bottom plates with separate end cuts allowed, it returns a nested cutter
 * instead. That cutter makes the same choice on every cut and also records which plate ends and
 * stud ends were cut, so CNC inverse parameters can be set for each end.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using FramingCutsCncInverseCommands = LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FramingCutsCncInverseCommands;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
	public static class PlateCutterFactory
	{
		public static ICutBeamsWithBeamEndCutter Create(
			BridgingCutType cutType,
			StudType plateType,
			TotalFrame frame)
		{
			// The callbacks and predicates stay null here, so the plain cutters run with no
			// end-cut recording and no filter.
			ICutBeamsWithBeamEndCutter resultCutter = null;
			System.Action<Element> onBeamInBBoxCut = null;
			System.Predicate<Element> allowBeamToCut = null;
			System.Predicate<Element> allowBeamInBoxToCut = null;

			// The steel check comes before the switch, so in that case even the None cut type
			// yields a cutter.
			if (GLOBAL_STATE.IsSteelTool() && plateType.IsTopOrBottomPlate()
			&&  GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
			{
				return new NestedPlateCutterSupportsInverseOnEnds(
					cutType, plateType, frame);
			}
			switch (cutType)
			{
				case BridgingCutType.BridgingElementCutsOtherElements:
					resultCutter = new CutBeamsWithBeam(onBeamInBBoxCut, allowBeamInBoxToCut);
					break;
				case BridgingCutType.OtherElementsCutsBridgingElement:
					resultCutter = new CutBeamWithBeams(onBeamInBBoxCut, allowBeamToCut);
					break;
				case BridgingCutType.None:
					break;
			}

			return resultCutter;
		}

		/// <summary>
		/// Wraps a plain cutter so that each cut also records end cuts for CNC inverse handling;
		/// the inner cutter is rebuilt on each Cut call because its callback captures the beam
		/// being cut.
		/// </summary>
		public class NestedPlateCutterSupportsInverseOnEnds : ICutBeamsWithBeamEndCutter
		{
			private ICutBeamsWithBeamEndCutter _nestedCutter;
			private readonly FramingCutsCncInverseCommands
				_framingCutsCncInverseCommands;

			private readonly System.Action<Element> _onBeamInBBoxCut;
			/// <summary>
			/// Reassigned on every Cut call so that it captures that call's beam.
			/// </summary>
			private System.Action<Element> _onBeamInBBoxCutNested;
			private readonly System.Predicate<Element> _allowBeamToCut;
			private readonly System.Predicate<Element> _allowBeamInBoxToCut;
			private readonly BridgingCutType _cutType;
			private Document _doc;

			public NestedPlateCutterSupportsInverseOnEnds(
				BridgingCutType cutType,
				StudType plateType,
				TotalFrame frame)
			{
				_cutType = cutType;
				_framingCutsCncInverseCommands = new (frame, false);
				// Top plates record the stud cut at the stud's Start, and any other plate type
				// records it at the stud's End.
				var cutEndPoint = plateType == StudType.TopStud
					? EndPointType.Start
					: EndPointType.End;

				_onBeamInBBoxCut = studCut =>
				{
					_framingCutsCncInverseCommands.OnStudEndsCut(studCut, cutType, cutEndPoint);
				};
				
				// Stops a vertical from cutting the plate when its end at cutEndPoint is already
				// inversed by a separate command; only the verticals-cut-plate mode receives this
				// predicate.
				_allowBeamToCut = studCuttingPlate =>
				{
					return !_framingCutsCncInverseCommands
						.ElementIsInversedWithSeparateCommandDoNotAllowToCut(
							studCuttingPlate, 
							cutEndPoint);
				};
			}

			/// <summary>
			/// Must run after _onBeamInBBoxCutNested is assigned, because a delegate passed to a
			/// constructor is the value at that moment; Cut keeps that order.
			/// </summary>
			public void Init()
			{
				switch (_cutType)
				{
					case BridgingCutType.BridgingElementCutsOtherElements:
						_nestedCutter = new CutBeamsWithBeam(_onBeamInBBoxCutNested, _allowBeamInBoxToCut);
						break;
					case BridgingCutType.OtherElementsCutsBridgingElement:
						_nestedCutter = new CutBeamWithBeams(_onBeamInBBoxCutNested, _allowBeamToCut);
						break;
					case BridgingCutType.None:
						break;
				}
			}

			public bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element {
				// Only verticals whose bounding box meets the plate's outline go to the inner
				// cutter, which narrows the set before any finer check.
				_doc = beam.Document;
				var intersectionFilter = new BoundingBoxIntersectsFilter(beam.GetOutline());
				var verticalsFormInBBox = allVertical
					.Where(x => intersectionFilter.PassesFilter(x));
				// For each vertical the inner cutter reports, the plate is checked for that
				// vertical on its ends twice, and the second check, called with the extra argument
				// 1, is recorded against the plate's End; each end that matches is marked as cut.
				_onBeamInBBoxCutNested = studCut =>
				{
					// проверяем на начале и на конце
					var fi = CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsOnEnd(
						_doc, beam, 
						new Element[]
						{
							studCut
						},
						beam.GetB(), beam.GetH(), 0);
					var startCe = fi.Any(); 
					
					fi = CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsOnEnd(
						_doc, beam, 
						new Element[]
						{
							studCut
						},
						beam.GetB(), beam.GetH(), 1);
					var endCe = fi.Any(); 
					if (startCe)
					{
						_framingCutsCncInverseCommands
							.OnOtherTypeOfElementCut(beam, _cutType, EndPointType.Start);
					}
					if (endCe)
					{
						_framingCutsCncInverseCommands
							.OnOtherTypeOfElementCut(beam, _cutType, EndPointType.End);
					}
					// Afterwards the vertical's own end at cutEndPoint is recorded through the
					// constructor's callback.
					_onBeamInBBoxCut(studCut);
				};
				
				Init();
				
				return _nestedCutter?.Cut(beam, verticalsFormInBBox) ?? false;
			}
		}
	}
}
