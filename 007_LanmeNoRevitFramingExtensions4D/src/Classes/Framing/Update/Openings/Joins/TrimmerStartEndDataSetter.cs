/*
 * Works out where each trimmer stud beside an opening starts and ends, then applies those ends to
 * the placed trimmer family instances. GetStartPointForTrimmer and GetEndPointForTrimmer shift the
 * segment's profile-curve points by header or sill offsets chosen by trimmer type, and
 * GetInitialPointsForTrimmer combines the two. GetStartEndPointsForTrimmer refines the points
 * against top and bottom plates or a virtual calculation mode, and
 * GetStartEndPointForTrimmerIntersectsToOtherElements moves them to intersections with other
 * elements. Along the way the point methods write JoinstoOnStart and JoinstoOnEnd on the segment's
 * framing beam at index totalCounter. SetForTrimmerManager reads those join entries back as the
 * preferred connection for each trimmer, falls back to header or sill beams by type, and sets end
 * data and extensions.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
	/// <summary>
	/// Sets start and end data for trimmers.
	/// </summary>
	public static class TrimmerStartEndDataSetter
	{
		/// <summary>
		/// Sets start and end data for trimmers.
		/// </summary>
		/// <param name="trimmerManager"></param>
		/// <param name="openingHeader"></param>
		/// <param name="openingSill"></param>
		/// <param name="doc"></param>
		/// <param name="normal"></param>
		public static void SetForTrimmerManager(SingleTrimmerStudManager trimmerManager, SharedSegmentAndHeader openingHeader, SharedSegmentAndSill openingSill, Document doc, XYZ normal)
		{
			// For every trimmer beam on the current layer, picks the element its bottom (start)
			// and top (end) should join to, passes it to BeamCreator, and then applies end
			// extensions. setData is passed as true to every BeamCreator call.
			bool setData = true;

			// Each tuple pairs the placed FamilyInstance with its FramingBeam and its
			// ItemInJoinVm. The FramingBeam's JoinstoOnStart and JoinstoOnEnd hold joins found
			// during point calculation, and the ItemInJoinVm carries the trimmer type and
			// ExtendEnds.
			var beamsAndFramingBeams = trimmerManager.GetAllBeamsAndFramingBeamsOnlyCurrentLayer(doc);

			foreach (Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>> keyVal in beamsAndFramingBeams)
			{
				// Despite the names, headerConnectionPoint always holds the element for the
				// trimmer's end and sillConnectionPoint the element for its start, whichever
				// member that is. Both stay null for types the switch does not handle.
				FamilyInstance headerConnectionPoint = null;
				FamilyInstance sillConnectionPoint = null;

				// In every case a recorded join element overrides the default header or sill beam
				// through PickConnection.
				switch (keyVal.Item2.Item2.TrimmerData.TrimmerType)
				{
					case TrimmerType.BottomFrameToHeader:
						// Top-only connection: the bottom rests on the bottom frame, so no start
						// data is set here.
						headerConnectionPoint = PickConnection(openingHeader.Header.GetFirstHeaderBeam(doc), keyVal.Item2.Item1?.JoinstoOnEnd);
						BeamCreator.SetEndData(keyVal.Item1, headerConnectionPoint, setData);
						break;

					case TrimmerType.SillToHeader:
						headerConnectionPoint = PickConnection(openingHeader.Header.GetFirstHeaderBeam(doc), keyVal.Item2.Item1?.JoinstoOnEnd);
						sillConnectionPoint = PickConnection(openingSill.Sill.GetMostTopSillBeam(doc), keyVal.Item2.Item1?.JoinstoOnStart);
						BeamCreator.SetStartData(keyVal.Item1, sillConnectionPoint, setData, false, beamIsNotTrimmer: true);
						BeamCreator.SetEndData(keyVal.Item1, headerConnectionPoint, setData);
						break;

					case TrimmerType.SplittedSillToHeader:
						// With the closest-element setting, the start joins the topmost sill beam;
						// otherwise it joins the bottommost one. The same setting also switches
						// the sill offset used in GetStartPointForTrimmer.
						if (TrimmerTypeUtils.TrimmerConnectsToClosestElementsWhenSplitedSillHeader)
						{
							sillConnectionPoint = PickConnection(openingSill.Sill.GetMostTopSillBeam(doc), keyVal.Item2.Item1?.JoinstoOnStart);
							BeamCreator.SetStartData(keyVal.Item1, sillConnectionPoint, setData, false, beamIsNotTrimmer: true);
						}
						else
						{
							sillConnectionPoint = PickConnection(openingSill.Sill.GetMostBottomSillBeam(doc, false), keyVal.Item2.Item1?.JoinstoOnStart);
							BeamCreator.SetStartData(keyVal.Item1, sillConnectionPoint, setData, false, beamIsNotTrimmer: true);
						}
						headerConnectionPoint = PickConnection(openingHeader.Header.GetFirstHeaderBeam(doc), keyVal.Item2.Item1?.JoinstoOnEnd);
						BeamCreator.SetEndData(keyVal.Item1, headerConnectionPoint, setData);
						break;

					case TrimmerType.SillToSplittedHeader:
						// A split header is joined at its last header beam rather than its first.
						headerConnectionPoint = PickConnection(openingHeader.Header.GetLastHeaderBeam(doc, false), keyVal.Item2.Item1?.JoinstoOnEnd);
						sillConnectionPoint = PickConnection(openingSill.Sill.GetMostTopSillBeam(doc), keyVal.Item2.Item1?.JoinstoOnStart);
						BeamCreator.SetStartData(keyVal.Item1, sillConnectionPoint, setData, false, beamIsNotTrimmer: true);
						BeamCreator.SetEndData(keyVal.Item1, headerConnectionPoint, setData);
						break;

					case TrimmerType.SplittedSillToSplittedHeader:
						// The setting switches both ends together: topmost sill beam with first
						// header beam, or bottommost sill beam with last header beam.
						if (TrimmerTypeUtils.TrimmerConnectsToClosestElementsWhenSplitedSillHeader)
						{
							sillConnectionPoint = PickConnection(openingSill.Sill.GetMostTopSillBeam(doc), keyVal.Item2.Item1?.JoinstoOnStart);
							headerConnectionPoint = PickConnection(openingHeader.Header.GetFirstHeaderBeam(doc), keyVal.Item2.Item1?.JoinstoOnEnd);
							BeamCreator.SetStartData(keyVal.Item1, sillConnectionPoint, setData, false, beamIsNotTrimmer: true);
							BeamCreator.SetEndData(keyVal.Item1, headerConnectionPoint, setData);
						}
						else
						{
							sillConnectionPoint = PickConnection(openingSill.Sill.GetMostBottomSillBeam(doc, false), keyVal.Item2.Item1?.JoinstoOnStart);
							headerConnectionPoint = PickConnection(openingHeader.Header.GetLastHeaderBeam(doc, false), keyVal.Item2.Item1?.JoinstoOnEnd);
							BeamCreator.SetStartData(keyVal.Item1, sillConnectionPoint, setData, false, beamIsNotTrimmer: true);
							BeamCreator.SetEndData(keyVal.Item1, headerConnectionPoint, setData);
						}
						break;

					// Only the start is set; the top end goes to the top frame.
					case TrimmerType.SillToTopFrame:
						sillConnectionPoint = PickConnection(openingSill.Sill.GetMostTopSillBeam(doc), keyVal.Item2.Item1?.JoinstoOnStart);
						BeamCreator.SetStartData(keyVal.Item1, sillConnectionPoint, setData, false, beamIsNotTrimmer: true);
						break;

					case TrimmerType.BottomFrameToSill:
						// This trimmer runs up to the sill, so its end, held in
						// headerConnectionPoint, joins the bottommost sill beam. That call passes
						// true, unlike the split-sill cases.
						headerConnectionPoint = PickConnection(openingSill.Sill.GetMostBottomSillBeam(doc, true), keyVal.Item2.Item1?.JoinstoOnEnd);
						BeamCreator.SetEndData(keyVal.Item1, headerConnectionPoint, setData);
						break;

					case TrimmerType.BottomFrameToTopSupportHeader:
						// A support header has no default beam here. End data is set only when a
						// join element was recorded, and the cast yields null if that element is
						// not a FamilyInstance.
						if (keyVal.Item2.Item1?.JoinstoOnEnd?.Element != null)
						{
							BeamCreator.SetEndData(keyVal.Item1, keyVal.Item2.Item1.JoinstoOnEnd.Element as FamilyInstance, setData);
						}
						break;

					case TrimmerType.HeaderToTopFrame:
						// This trimmer starts on top of the header and runs to the top frame, so
						// the last header beam fills the start slot in sillConnectionPoint.
						sillConnectionPoint = PickConnection(openingHeader.Header.GetLastHeaderBeam(doc, true), keyVal.Item2.Item1?.JoinstoOnStart);
						BeamCreator.SetStartData(keyVal.Item1, sillConnectionPoint, setData, false, beamIsNotTrimmer: true);
						break;

					default:
						break;
				}

				// These fallbacks only reach the extension calls, not BeamCreator. For types that
				// set one end or none, the recorded join element is still used so the extension
				// can reach it.
				if (sillConnectionPoint == null)
				{
					if (keyVal.Item2.Item1?.JoinstoOnStart?.Element != null)
					{
						sillConnectionPoint = keyVal.Item2.Item1?.JoinstoOnStart?.Element as FamilyInstance;
					}
				}
				if (headerConnectionPoint == null)
				{
					if (keyVal.Item2.Item1?.JoinstoOnEnd?.Element != null)
					{
						headerConnectionPoint = keyVal.Item2.Item1?.JoinstoOnEnd?.Element as FamilyInstance;
					}
				}

				//extend trimmer with end with data
				BeamEndExtendService.SetEndExtended(keyVal.Item1, headerConnectionPoint, keyVal.Item2.Item2.ExtendEnds, normal);
				// Both ends are extended using their connection element, the ExtendEnds setting
				// and the wall normal. The element passed may still be null here.
				BeamEndExtendService.SetStartExtended(keyVal.Item1, sillConnectionPoint, keyVal.Item2.Item2.ExtendEnds, normal);
			}
		}

		/// <summary>
		/// Prefers the connectsToItem element first.<br/>
		/// Defaults to the default item is that element does not exist.
		/// This is when e.g. traversing an intersection to the closest split element and
		/// the connsection to that element should be chosen instead of the BeamsInLine CalculationPoints.SillCenterLineSplitted[0] element,
		/// e.g. the element that would be the default connection
		/// </summary>
		/// <param name="defaultItem"></param>
		/// <param name="connectsToItem"></param>
		/// <returns></returns>
		private static FamilyInstance PickConnection(FamilyInstance defaultItem, PointAndElement connectsToItem)
		{
			// Returns the recorded join element when it is a FamilyInstance. A null entry, a null
			// element or another element type falls back to defaultItem, which may itself be null.
			return connectsToItem?.Element is FamilyInstance ? connectsToItem.Element as FamilyInstance : defaultItem;
		}

		/// <summary>
		/// Returns the start and end points for a trimmer
		/// </summary>
		/// <param name="trimmerType"></param>
		/// <param name="doc"></param>
		/// <param name="segment"></param>
		/// <param name="frame"></param>
		/// <param name="frameTopToBottomVector">Main Frame Vector from Top to Bottom</param>
		/// <param name="intersectManager"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="connectsToTopPlate"></param>
		/// <param name="connectsToBottomPlate"></param>
		/// <param name="startFlange"></param>
		/// <param name="endFlange"></param>
		/// <param name="openingUid"></param>
		/// <param name="totalCounter"></param>
		/// <param name="openingData"></param>
		public static void GetStartEndPointsForTrimmer(TrimmerType trimmerType, Document doc, VerticalFrameSegment segment, TotalFrame frame, XYZ frameTopToBottomVector,
				  IProfileIntersectionProvider intersectManager, ref XYZ start, ref XYZ end,
				  out bool connectsToTopPlate, out bool connectsToBottomPlate, out double startFlange,
				  out double endFlange, string openingUid, int totalCounter, OpeningTrimmerCalculationData openingData)
		{
			// All out values start at zero or false so every path leaves them defined. start and
			// end keep their incoming values unless a branch below replaces them.
			startFlange = 0;
			endFlange = 0;
			connectsToTopPlate = false;
			connectsToBottomPlate = false;
			// Types that by default reach the top frame are checked against the top plates first.
			bool isTopTrimmerDefaultConnectingToTopFrame = TrimmerTypeUtils.IsTrimmerByDefaultConnectingToTopFrame(trimmerType);

			if (openingData.CalculationMode == LinesCalculationMode.Normal)
			{
				// In Normal mode the analyzer tests whether the trimmer running from start to end
				// meets a top plate. A header found higher than the plate also routes a header
				// trimmer to the plate.
				TrimmerConnectionWithTopBottomPlate trimmerConnectionWithTopBottomPlate = new TrimmerConnectionAnalyzer().CheckConnectionWithTopPlates(frame, segment, doc, openingData.Header, intersectManager, start, end, isTopTrimmerDefaultConnectingToTopFrame);

				if (isTopTrimmerDefaultConnectingToTopFrame || trimmerConnectionWithTopBottomPlate.TriedToConnectToHeaderButHeaderWasHigherThanPlate)
				{
					// When no plate connection is found, end, endFlange and TopUID stay as they
					// were.
					if (trimmerConnectionWithTopBottomPlate.ConnectsToTopBottomPlate)
					{
						connectsToTopPlate = true;
						endFlange = trimmerConnectionWithTopBottomPlate.Flange;
						end = trimmerConnectionWithTopBottomPlate.ConnectionPoint;
						// The plate segment's UID is stored on the segment as its top reference.
						segment.TopUID = trimmerConnectionWithTopBottomPlate.TopBottomPlateSegmentUid;

						// The plate element is recorded as the end join, so SetForTrimmerManager
						// later picks it through PickConnection.
						if (trimmerConnectionWithTopBottomPlate.ConnectsTo != null)
						{
							//down join data here by using beamsupport and calculation data from above
							segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].JoinstoOnEnd = new PointAndElement(trimmerConnectionWithTopBottomPlate.ConnectionPoint,
																																trimmerConnectionWithTopBottomPlate.ConnectsTo);
						}
					}
				}
				else
				{
					// Only endFlange is taken from this call. Its returned point and connectsTo
					// are discarded, so end keeps the value passed in.
					GetEndPointForTrimmer(trimmerType, segment, openingData, out endFlange, out PointAndElement connectsTo, doc);
				}
			}
			else
			{
				// Outside Normal mode no plate analysis runs. A top-frame trimmer ends at the
				// virtual top-stud connection found from start, while other types only get their
				// flange.
				if (isTopTrimmerDefaultConnectingToTopFrame)
				{
					connectsToTopPlate = true;
					end = openingData.GetConnectionWithVirtual(start, StudType.TopStud);
				}
				else
				{
					GetEndPointForTrimmer(trimmerType, segment, openingData, out endFlange, out PointAndElement connectsTo, doc);
				}
			}

			// The bottom pass runs after the top pass. In virtual mode it derives start from end,
			// so it uses the end just computed above.
			if (openingData.CalculationMode == LinesCalculationMode.Normal)
			{
				// The bottom analysis receives start and the opening UID. It can report either a
				// plate below or an element of another opening.
				TrimmerConnectionWithTopBottomPlate trimmerConnectionWithTopBottomPlate = new TrimmerConnectionAnalyzer().CheckConnectionWithBottomPlates(frame, segment, doc, openingData.Header, intersectManager, start, TrimmerTypeUtils.IsTrimmerByDefaultConnectingToBottomFrame(trimmerType), openingUid);

				// A sill trimmer whose bottom hit belongs to another opening is rejected when the
				// vector from that hit to start passes IsVectorPointingToSide against the frame's
				// bottom-to-top direction. It then falls to the else branch, which only sets
				// startFlange.
				bool connectsToOtherOpeningAboveSill = TrimmerTypeUtils.IsFromSill(trimmerType) && trimmerConnectionWithTopBottomPlate.ConnectsToOtherOpeningAboveOpeningElement &&
												VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(trimmerConnectionWithTopBottomPlate.ConnectionPoint, start), frame.CommonWallFrameInfo.FrameV.BottomToTop );

				if (trimmerConnectionWithTopBottomPlate.ConnectsToTopBottomPlate && !(TrimmerTypeUtils.IsFromSill(trimmerType) && connectsToOtherOpeningAboveSill))
				{
					// A hit on another opening's element still moves start and sets the flange,
					// but connectsToBottomPlate stays false.
					connectsToBottomPlate = !trimmerConnectionWithTopBottomPlate.ConnectsToOtherOpeningAboveOpeningElement;
					startFlange = trimmerConnectionWithTopBottomPlate.Flange;
					start = trimmerConnectionWithTopBottomPlate.ConnectionPoint;
					segment.BottomUID = trimmerConnectionWithTopBottomPlate.TopBottomPlateSegmentUid;

					// The plate or opening element is recorded as the start join for
					// SetForTrimmerManager.
					if (trimmerConnectionWithTopBottomPlate.ConnectsTo != null)
					{
						segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].JoinstoOnStart = new PointAndElement(trimmerConnectionWithTopBottomPlate.ConnectionPoint,
																															trimmerConnectionWithTopBottomPlate.ConnectsTo);
					}
				}
				else
				{
					// As on the top side, only startFlange is kept from this call; start is not
					// reassigned.
					GetStartPointForTrimmer(trimmerType, segment, openingData, out startFlange, out PointAndElement connectsTo, doc);
				}
			}
			else
			{
				if (TrimmerTypeUtils.IsTrimmerByDefaultConnectingToBottomFrame(trimmerType))
				{
					connectsToBottomPlate = true;
					// The virtual bottom-stud connection is measured from end, so a trimmer that
					// by default reaches both frames gets both ends from the virtual lines.
					start = openingData.GetConnectionWithVirtual(end, StudType.BottomStud);
				}
				else
				{
					GetStartPointForTrimmer(trimmerType, segment, openingData, out startFlange, out PointAndElement connectsTo, doc);
				}
			}
		}

		/// <summary>
		/// Returns the start and end point of a trimmer<br/>
		/// Used to create the initial trimmer in <see cref="LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer.SingleTrimmerStudManager.AddTrimmer"/>
		/// </summary>
		/// <param name="trimmerType"></param>
		/// <param name="segment"></param>
		/// <param name="openingData"></param>
		/// <param name="doc"></param>
		/// <param name="startLengthened"></param>
		/// <param name="endLengthened"></param>
		/// <param name="totalCounter"></param>
		public static void GetInitialPointsForTrimmer(TrimmerType trimmerType, VerticalFrameSegment segment, OpeningTrimmerCalculationData openingData, Document doc, out XYZ startLengthened, out XYZ endLengthened, int totalCounter = -1)
		{
			// Both flanges are discarded; only the shifted points and the join elements are used.
			double dummy = 0;
			PointAndElement connectsToStart;
			startLengthened = GetStartPointForTrimmer(trimmerType, segment, openingData, out dummy, out connectsToStart, doc);

			double startFlange;
			PointAndElement connectsToEnd;

			endLengthened = GetEndPointForTrimmer(trimmerType, segment, openingData, out startFlange, out connectsToEnd, doc);

			// With the default totalCounter of -1, nothing is written back. Otherwise each found
			// join element is stored on that framing beam with XYZ.Zero as its point, and an
			// existing join is kept when none is found.
			if (totalCounter >= 0)
			{
				if(connectsToStart?.Element != null)
				{
					segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].JoinstoOnStart = new PointAndElement(XYZ.Zero, connectsToStart?.Element);
				}

				if (connectsToEnd?.Element != null)
				{
					segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].JoinstoOnEnd = new PointAndElement(XYZ.Zero, connectsToEnd?.Element);
				}
			}
		}

		/// <summary>
		/// End point of a trimmer
		/// </summary>
		/// <param name="trimmerType"></param>
		/// <param name="segment"></param>
		/// <param name="openingData"></param>
		/// <param name="endFlange"></param>
		/// <param name="connectsTo"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static XYZ GetEndPointForTrimmer(TrimmerType trimmerType, VerticalFrameSegment segment, OpeningTrimmerCalculationData openingData,
			out double endFlange, out PointAndElement connectsTo, Document doc)
		{
			// Starts from the profile curve end and shifts it along Fv.BottomToTop by an offset
			// the header or sill reports for the trimmer type. The offset call also returns the
			// flange and, when a custom join applies, the index of the joined beam.
			XYZ end = segment.ProfileCurve.GetEndPoint();

			endFlange = 0;
			int traverserNumIndex = -1;
			connectsTo = null;

			switch (trimmerType)
			{
				// Top-frame and support-header trimmers keep the curve end unchanged.
				case TrimmerType.SillToTopFrame:
				case TrimmerType.BottomFrameToTopFrame:
				case TrimmerType.HeaderToTopFrame:
				case TrimmerType.BottomFrameToTopSupportHeader:
					end = end;
					break;
				case TrimmerType.BottomFrameToHeader:
				case TrimmerType.SillToHeader:
				case TrimmerType.SplittedSillToHeader:
					// Example: with Fv.BottomToTop (0,0,1), curve end (2,0,10) and a returned
					// offset of 0.5, end becomes (2,0,10.5).
					end = end.Add(openingData.Fv.BottomToTop * openingData.Header.GetTopOffsetForTrimerWithoutOpeningOffset(openingData.Offsets.TopOffset, out endFlange, out traverserNumIndex));
					break;
				// A split header uses its bottom offset for top trimmers instead of the top
				// offset.
				case TrimmerType.SillToSplittedHeader:
					end = end.Add(openingData.Fv.BottomToTop * openingData.Header.GetBottomOffsetForTopTrimmer(openingData.Offsets.TopOffset, out endFlange, out traverserNumIndex));
					break;
				case TrimmerType.SplittedSillToSplittedHeader:
					if (TrimmerTypeUtils.TrimmerConnectsToClosestElementsWhenSplitedSillHeader)
					{
						end = end.Add(openingData.Fv.BottomToTop * openingData.Header.GetTopOffsetForTrimerWithoutOpeningOffset(openingData.Offsets.TopOffset, out endFlange, out traverserNumIndex));
					}
					else
					{
						end = end.Add(openingData.Fv.BottomToTop * openingData.Header.GetBottomOffsetForTopTrimmer(openingData.Offsets.TopOffset, out endFlange, out traverserNumIndex));
					}
					break;
				// The end is measured from the curve start and shifted along the negated
				// BottomToTop by the sill's top offset. Example: start (0,0,0), BottomToTop
				// (0,0,1) and offset -3 give (0,0,-1)*(-3), so end is (0,0,3).
				case TrimmerType.BottomFrameToSill: // reverse direction
					end = segment.ProfileCurve.GetStartPoint().Add(openingData.Fv.BottomToTop.Negate() *
						openingData.Sill.GetTopOffsetForBottomTrimmer(openingData.Offsets.BottomOffset, out endFlange, out traverserNumIndex));
					break;

				// Other types keep the curve end, a flange of 0 and an index of -1.
				default:// BottomTrimmer.
					break;
			}
			// An index other than -1 means the offset came from a custom connection. The beams of
			// the sill's bottom segment or the header's top segment are bound to the custom join
			// items, and the entry at that index becomes connectsTo. If binding or indexing
			// throws, the exception is swallowed and connectsTo stays null.
			if (traverserNumIndex != -1)
			{
				//try catch -> checked 2019-09-25
				try
				{
					// Only the bottom-frame-to-sill type ends at the sill; all others end at the
					// header.
					if (trimmerType == TrimmerType.BottomFrameToSill)
					{
						var data = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(openingData?.Sill?.Sill?.BottomSegment?.ProfileCurve?.GetAllFramingBeams()
							, openingData?.Sill?.SillSettings?.CustomConnection, doc);
						connectsTo = new  PointAndElement(null, data[traverserNumIndex].Item1);
					}
					else
					{
						var data = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(openingData?.Header?.Header?.TopSegment?.ProfileCurve?.GetAllFramingBeams()
						, openingData?.Header?.HeaderSettings?.CustomConnection, doc);
						connectsTo = new PointAndElement(null, data[traverserNumIndex].Item1);
					}
				}
				catch
				{

				}
			}
			return end;
		}

		/// <summary>
		/// Start point of a trimmer
		/// </summary>
		/// <param name="trimmerType"></param>
		/// <param name="segment"></param>
		/// <param name="openingData"></param>
		/// <param name="startFlange"></param>
		/// <param name="connectsTo"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static XYZ GetStartPointForTrimmer(TrimmerType trimmerType, VerticalFrameSegment segment, OpeningTrimmerCalculationData openingData,
			out double startFlange, out PointAndElement connectsTo, Document doc)
		{
			// Mirrors GetEndPointForTrimmer for the bottom end: it starts from the curve start
			// and, for sill types, shifts it along the negated BottomToTop by the sill offset.
			startFlange = 0;
			XYZ start = segment.ProfileCurve.GetStartPoint();

			int traverserNumIndex = -1;
			connectsTo = null;

			switch (trimmerType)
			{
				// Bottom-frame trimmers start at the curve start unchanged.
				case TrimmerType.BottomFrameToHeader:
				case TrimmerType.BottomFrameToSill:
				case TrimmerType.BottomFrameToTopFrame:
				case TrimmerType.BottomFrameToTopSupportHeader:
					start = segment.ProfileCurve.GetStartPoint();
					break;

				case TrimmerType.SillToHeader:
				case TrimmerType.SillToTopFrame:
				case TrimmerType.SillToSplittedHeader:
					// Example: curve start (0,0,4), BottomToTop (0,0,1) and an offset of 1 give
					// start (0,0,3).
					start = start.Add(openingData.Fv.BottomToTop.Negate() * openingData.Sill.GetBottomOffsetForTrimmerWithoutOpeningOffset(openingData.Offsets.BottomOffset, out startFlange, out traverserNumIndex));
					break;
				case TrimmerType.SplittedSillToHeader:
				case TrimmerType.SplittedSillToSplittedHeader:
					// The closest-element setting switches a split sill between its bottom offset
					// and its top offset for bottom trimmers, matching the sill beam chosen in
					// SetForTrimmerManager.
					if (TrimmerTypeUtils.TrimmerConnectsToClosestElementsWhenSplitedSillHeader)
					{
						start = start.Add(openingData.Fv.BottomToTop.Negate() * openingData.Sill.GetBottomOffsetForTrimmerWithoutOpeningOffset(openingData.Offsets.BottomOffset, out startFlange, out traverserNumIndex));
					}
					else
					{ 
						start = start.Add(openingData.Fv.BottomToTop.Negate() * openingData.Sill.GetTopOffsetForBottomTrimmer(openingData.Offsets.BottomOffset, out startFlange, out traverserNumIndex));
					}
					break;
				// The start comes from the curve end plus the header's bottom offset. This is the
				// same offset a SillToSplittedHeader trimmer uses for its end.
				case TrimmerType.HeaderToTopFrame://The only case when the end point is not from top but started from the bottom
					start = segment.ProfileCurve.GetEndPoint().Add(openingData.Fv.BottomToTop * openingData.Header.GetBottomOffsetForTopTrimmer(openingData.Offsets.TopOffset, out startFlange, out traverserNumIndex));
					break;
				default:
					break;
			}
			if (traverserNumIndex != -1)
			{
				//try catch -> checked 2019-09-25
				try
				{
					// HeaderToTopFrame is the only type whose start joins the header beams; all
					// other types look up the sill beams.
					if (trimmerType != TrimmerType.HeaderToTopFrame)
					{
						var data = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(openingData?.Sill?.Sill?.BottomSegment?.ProfileCurve?.GetAllFramingBeams()
							, openingData?.Sill?.SillSettings?.CustomConnection, doc);
						connectsTo = new  PointAndElement(null, data[traverserNumIndex].Item1);
					}
					else
					{
						var data = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(openingData?.Header?.Header?.TopSegment?.ProfileCurve?.GetAllFramingBeams()
							, openingData?.Header?.HeaderSettings?.CustomConnection, doc);
						connectsTo = new PointAndElement(null, data[traverserNumIndex].Item1);
					}
				}
				catch
				{

				}
			}
			return start;
		}

		/// <summary>
		/// Gets the start and end points for a trimmer by intersecting the trimmer with other elements.<br/>
		/// If the trimmer is sloped and connects to a sloped header or sloped sill, the
		/// intersection must be done post creation of the trimmers to ensure that
		/// the final calculation of all trimmer lengths are correct
		/// </summary>
		/// <param name="trimmerPossition"></param>
		/// <param name="segment"></param>
		/// <param name="openingUid"></param>
		/// <param name="frameBottomToTopVector"></param>
		/// <param name="totalCounter"></param>
		/// <param name="isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader"></param>
		/// <param name="isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill"></param>
		/// <param name="isSlopedHeader"><see cref="OpeningMemberExtensions.IsSloped(SillMember)"/></param>
		/// <param name="isSlopedSill"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="originalStart"></param>
		/// <param name="header"></param>
		/// <param name="doc"></param>
		/// <param name="frame"></param>
		/// <param name="connectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints"></param>
		public static void GetStartEndPointForTrimmerIntersectsToOtherElements(TrimmerType trimmerPossition, VerticalFrameSegment segment, string openingUid,
			XYZ frameBottomToTopVector, int totalCounter, bool isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader,
			bool isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill, bool isSlopedHeader,
			bool isSlopedSill, ref XYZ start, ref XYZ end, XYZ originalStart, SharedSegmentAndHeader header, Document doc,  TotalFrame frame, 
			bool connectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints)
		{
			// For bottom-frame trimmers, or sill trimmers of a triangle frame with no horizontal
			// sill, start is cast downward. For top-frame trimmers, or header-bound sloped or
			// triangle cases, end is cast upward. Each hit moves the point and is stored as the
			// framing beam's join.
			bool intersectWithBeams = true;

			// The sill flags only count when the trimmer actually starts at a sill. The result
			// also decides whether the intersector considers beams.
			isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill = isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill && TrimmerTypeUtils.IsFromSill(trimmerPossition);

			isSlopedSill = isSlopedSill && TrimmerTypeUtils.IsFromSill(trimmerPossition);

			intersectWithBeams = isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill || isSlopedSill;

			if (TrimmerTypeUtils.IsTrimmerByDefaultConnectingToBottomFrame(trimmerPossition) || isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill)
			{
				//Intersect with elements on start
				var data = OpeningUpdater.OverlayManagerSingelton.Intersector.IntersectWithElement(start, frameBottomToTopVector.Negate(), frame.CommonWallFrameInfo.FrameV.Normal, openingUid, StudType.TrimmerStud, false,
					false, isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill, intersectWithBeams, false, isSlopedSill);
				// With no hit, start stays unchanged.
				if (data != null)
				{
					start = data.Point;
					try
					{
						// The try swallows failures of the indexed write, such as a totalCounter
						// outside the list. In that case start has moved but no join is stored.
						segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].JoinstoOnStart = data;
					}
					// try catch -> checked 2019-09-25
					catch
					{
					}
				}
			}

			// The same narrowing applies on the header side and requires a trimmer that runs to a
			// header.
			isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader = isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader && TrimmerTypeUtils.IsToHeader(trimmerPossition);

			isSlopedHeader = isSlopedHeader && TrimmerTypeUtils.IsToHeader(trimmerPossition);

			// A support-header trimmer also intersects with beams unless
			// connectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints is true.
			intersectWithBeams = isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader || isSlopedHeader || (trimmerPossition == TrimmerType.BottomFrameToTopSupportHeader && !connectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints);

			// The upward cast starts from originalStart, not start, so a start already moved by
			// the downward cast does not shift this search.
			if (TrimmerTypeUtils.IsTrimmerByDefaultConnectingToTopFrame(trimmerPossition) || isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader || isSlopedHeader)
			{
				//Intersect with elements on end
				var data = OpeningUpdater.OverlayManagerSingelton.Intersector.IntersectWithElement(originalStart, frameBottomToTopVector, frame.CommonWallFrameInfo.FrameV.Normal, openingUid, StudType.TrimmerStud, 
					trimmerPossition == TrimmerType.BottomFrameToTopSupportHeader,
					isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader, false, intersectWithBeams, isSlopedHeader, false);
				if (data != null)
				{
					end = data.Point;
					try
					{
						segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].JoinstoOnEnd = data;
					}
					// try catch -> checked 2019-09-25
					catch
					{
					}
				}
			}

			// For trimmers starting on a header, start is finally replaced by the intersection
			// with the header frame, overriding any earlier value.
			if (TrimmerTypeUtils.IsFromHeader(trimmerPossition))
			{
				//Intersect with header frame
				InersectionResult headerTopPoint = TopCrippleUpdater.GetStartIntersectionWithHeaderFrameIfNeeded(doc, null, start,
					frame.CommonWallFrameInfo.FrameV, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], header, openingUid, frame);

				start = headerTopPoint.Point;
			}


		}
	}
}
