/*
 * Places a stud at the centre of a frame, between its top and bottom plates. CreateUpdate makes
 * sure the frame has a MiddleStudBlockManager and finds the vertical segment through the frame
 * centre between the top and bottom profiles. It then stores that segment on the manager and hands
 * it to UpdateVertical. GetItemsToPlace supplies the members to place, found by analysing the
 * middle stud block as a T join along the frame direction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;

public class MiddleStudUpdater : StudCustomUpdater {
	private readonly WallFramingManager	_frameManager;

	public MiddleStudUpdater( WallFramingManager frameManager, FrameBoxes frameBoxes ) : base( new StudsUpdaterCustom( frameManager, frameBoxes, frameManager.Frame.DefaultFrameInfo.RidgeSettings.MiddleStudRidge.Block ), frameManager, frameManager.Frame.DefaultFrameInfo.RidgeSettings.MiddleStudRidge.Block ) {
		_frameManager = frameManager;
	}

	public void CreateUpdate() {
		if( _frameManager.Frame.MiddleStudManager == null ) {
			_frameManager.Frame.MiddleStudManager = new MiddleStudBlockManager();
		}
		CreateUpdateSegment( _frameManager.Frame.MiddleStudManager );
		// Segment can be null here when fewer than two profile intersections were found.
		UpdateVertical( _frameManager.Frame.MiddleStudManager.Segment );
	}

	protected override List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc) {
		CustomJoinAnalyzer joinAnalyzer = new CustomJoinAnalyzer( _frameManager.Frame.DefaultFrameInfo.RidgeSettings.MiddleStudRidge.Block, _frameManager.Frame.GetCurrentLayerWidth(), doc );
		return joinAnalyzer.AnalyzeT( XYZ.Zero, _frameManager.FrameHost.Fv.LeftToRight, _frameManager.FrameHost.Fv.Normal, _frameManager.FrameHost.Fv.Normal );
	}

	private void CreateUpdateSegment( MiddleStudBlockManager manager ) {
		VerticalFrameSegment segment = GetCenterSegment();
		// The first run, or any run that finds no segment, stores the new segment as it is; a run
		// that finds none first removes the beams of the stored one. Other runs store
		// segment.CloneWithUID, taking the previously stored segment.
		if( segment == null ) FramingServices.FrameDeleter.Delete( manager.Segment, _frameManager.FrameHost.Document );
		manager.Segment = manager.Segment == null || segment == null ? segment : segment.CloneWithUID( manager.Segment );
	}

	private VerticalFrameSegment GetCenterSegment() {
		IntersectManager intersections = new IntersectManager( TopBottomProfileDetector.GetFrameFrameHostProfileForStuds( _frameManager ), _frameManager.DatumPlane );
		XYZ middle = TotalFrameUtils.GetFrameCenter( _frameManager );
		XYZ topToDown = _frameManager.FrameHost.Fv.BottomToTop;
		// The line is unbound and runs through the centre along bottom-to-top, so it reaches the
		// top and bottom profiles whatever the frame height.
		Line intersectline = LanmeNo.Geometry.LineUtils.NewLineUnbound( middle, topToDown );
		List<XYZ> points = intersections.GetIntersectionsFromUnboundLine( intersectline, topToDown );
		// Fewer than two hits means there is no top and bottom pair, so null is returned.
		if( points != null && points.Count >= 2 ) {
			// Sorting along bottom-to-top makes First the lowest hit and Last the highest. These
			// become the segment ends and give BottomUID and TopUID.
			points.Sort( new LanmeNo.Geometry.Comparers.XYZ_ByDirectionComparer( topToDown ) );
			IntersectManager.FixMoreThenTwoPointsInStud( points );
			Line segmentLine = LanmeNo.Geometry.LineUtils.NewLineBound( points.First(), points.Last() );

			ConnectsToTopBottomProfileHelper helper = ConnectsToTopBottomProfileHelper.GetFromFrame( _frameManager.Frame );
			return new VerticalFrameSegment( segmentLine, 1, FrameSide.Center ) { TopUID = helper.GetConnectedTopSegmentUid( points.Last() ), BottomUID = helper.GetConnectedBottomSegmentUid( points.First() ) };
		}
		return null;
	}
}
