/*
 * Reconnects the plates on both sides of a corner after a ridge has been removed. Reconnect(doc)
 * moves the lower segment's plates onto a plane through the start of the element that deleted the
 * ridge. With higher reconnection on, the higher segment's plates go onto a plane of the same
 * kind. Otherwise they go onto a plane through the corner profile line's origin, with no element
 * to attach to. Each plate whose line changes is trimmed to the plane and gets start or end
 * connection data.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;

public class DeleteRidgeReconnectPlatesData {
	public		CornerRidgeHelper	Corner;
	public		FamilyInstance		ElementWhichDeletedRidge;
	private readonly bool			_reconnectHigher;
	private readonly Line			_cornerProfileLine;

	public DeleteRidgeReconnectPlatesData( CornerRidgeHelper corner, FamilyInstance elementWhichDeletedRidge, bool reconnectHigher, Line cornerProfileLine ) {
		_reconnectHigher = reconnectHigher;
		Corner = corner;
		ElementWhichDeletedRidge = elementWhichDeletedRidge;
		_cornerProfileLine = cornerProfileLine;
	}

	public void Reconnect( Document doc ) {
		Reconnect( doc, Corner.LowerSegment, true );
		if( _reconnectHigher ) {
			Reconnect( doc, Corner.HigherSegment, false );
		} else {
			// On this path the higher plates are trimmed at the corner line and connected to no
			// element.
			Reconnect( doc, Corner.HigherSegment, false, _cornerProfileLine );
		}
	}

	public void Reconnect( Document doc, ProfileSegment plateSegment, bool isLowerSidePlateSegment ) {
		// The plane normal points toward the lower side for the lower segment and away from it for
		// the higher one.
		Plane toInsideOfOpeningPlane = Plane.CreateByNormalAndOrigin( GetDirectionToInsideOfOpening( isLowerSidePlateSegment ), LanmeNo.Geometry.LocationUtils.GetLocationCurvesStartPoint( ElementWhichDeletedRidge ) );
		List<Element> beamsToReconnect = ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining( toInsideOfOpeningPlane, plateSegment, doc, out _ );
		Reconnect( doc, beamsToReconnect, ElementWhichDeletedRidge, toInsideOfOpeningPlane );
	}

	public void Reconnect( Document doc, ProfileSegment plateSegment, bool isLowerSidePlateSegment, Line cornerProfileLine ) {
		Plane toInsideOfOpeningPlane = Plane.CreateByNormalAndOrigin( GetDirectionToInsideOfOpening( isLowerSidePlateSegment ), cornerProfileLine.Origin );
		List<Element> beamsToReconnect = ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining( toInsideOfOpeningPlane, plateSegment, doc, out _ );
		Reconnect( doc, beamsToReconnect, null, toInsideOfOpeningPlane );
	}

	public void Reconnect( Document doc, IEnumerable<Element> beamsToReconnect, FamilyInstance reconnectTo, Plane reconnectToPlane ) {
		try {
			List<Element> reconnected = new List<Element>();
			foreach( Element beam in beamsToReconnect ) {
				Line old = LanmeNo.Geometry.LocationUtils.GetLocationCurveLine( beam );
				// Lines that already end on the plane, within 0.0001, are left as they are and get
				// no connection data.
				Line @new = LanmeNo.Geometry.LineUtils.TrimLineToPlane( old, reconnectToPlane, false );
				if( !LanmeNo.Geometry.CurveUtils.IsCurvesEqual( old, @new, 0.0001 ) ) {
					LanmeNo.Geometry.LocationUtils.SetLocationCurveCurveIfCurvesDiffers( beam, @new );
					reconnected.Add( beam );
				}
			}
			// A moved beam whose direction equals the plane normal gets start data, and any other
			// gets end data.
			SetStartEndData( reconnected, reconnectToPlane.Normal, reconnectTo );
		} catch {
			// ignored
		}
	}

	private void SetStartEndData( IEnumerable<Element> reconnected, XYZ vectorFromConnection, FamilyInstance reconnectTo ) {
		foreach( Element element in reconnected ) {
			// GetBeamEnd returns only 0 or 1, so each beam gets exactly one of the two calls.
			if( GetBeamEnd( element, vectorFromConnection ) == 0 ) {
				BeamCreator.SetStartData( element, reconnectTo, true, true, false, false, false, true );
			}
			if( GetBeamEnd( element, vectorFromConnection ) == 1 ) {
				BeamCreator.SetEndData( element, reconnectTo, true, true, false, false, false );
			}
		}
	}
	
	private XYZ GetDirectionToInsideOfOpening( bool isLowerSidePlateSegment ) {
		XYZ toInside = Corner.VectorToLowerSide;
		if( !isLowerSidePlateSegment ) {
			toInside = Corner.VectorToLowerSide.Negate();
		}
		return toInside;
	}


	private int GetBeamEnd( Element beam, XYZ vectorFromConnection ) {
		if( LanmeNo.Geometry.VectorUtils.IsVectorsEqual( LanmeNo.Geometry.LocationUtils.GetVectorOfElementLocationCurve( beam ), vectorFromConnection ) ) {
			return 0;
		}
		return 1;
	}
}
