/*
 * Decides where a trimmer stud's top or bottom end meets the wall: a plate segment, a trimmer stud
 * of another opening below it, or a profile intersection. Each check starts from the flag that
 * says whether the trimmer connects to the frame by default. It then asks
 * ConnectsToTopBottomProfileHelper for a plate segment at the stud's end and shifts the point
 * found by the profile offset. When no segment is found, it falls back to the intersection
 * provider. The results go into a TrimmerConnectionWithTopBottomPlate, and GetConnectsToElement
 * picks the plate beam nearest the connection point.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Geometry;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// Result of one check. Fields the checks do not set keep their defaults, so ConnectionPoint
    /// stays null unless a plate, stud or intersection point was chosen.
    /// </summary>
    public class TrimmerConnectionWithTopBottomPlate
    {
        /// <summary>
        /// means that bottom of a studs is at the top of the top plate or studs bottom segment is equal bottom plate segment that connects to it
        /// </summary>
        public bool ConnectsToTopBottomPlate;
        public Element ConnectsTo;
        /// <summary>
        /// does not provide connection point of that stud with the header or other studs
        /// same goes for trimmer which connects with plate
        /// </summary>
        public XYZ ConnectionPoint;
        /// <summary>
        /// UID of the plate segment the profile helper found, or null when none was found.
        /// </summary>
        public string TopBottomPlateSegmentUid;
        /// <summary>
        /// Flange of the plate's last connectable element, read through PlateFrameExtensionUtils
        /// for top plates and BottomProfileInsertLineCalculator for bottom plates.
        /// </summary>
        public double Flange;
        /// <summary>
        /// Set only by the bottom check, when a trimmer stud of another opening is hit below the
        /// start point.
        /// </summary>
        public bool ConnectsToOtherOpeningAboveOpeningElement;
        /// <summary>
        /// Set only by the top check, whenever it chooses the plate point, including when the
        /// default flag forces that choice.
        /// </summary>
        public bool TriedToConnectToHeaderButHeaderWasHigherThanPlate;
    }
    public class TrimmerConnectionAnalyzer
    {
	    /// <summary>
	    /// end is the trimmer's upper point and is used to find the top plate. The intersection
	    /// fallback starts from start, searches along BottomToTop and uses the far intersection
	    /// point.
	    /// </summary>
	    public TrimmerConnectionWithTopBottomPlate CheckConnectionWithTopPlates(TotalFrame frame, VerticalFrameSegment segment,
		    Document doc, SharedSegmentAndHeader openingHeader, IProfileIntersectionProvider intersectManager, XYZ start, XYZ end,
		    bool isTrimmerByDefaultConnectingToTopFrame)
	    {
		    var connection = new TrimmerConnectionWithTopBottomPlate {ConnectsToTopBottomPlate = isTrimmerByDefaultConnectingToTopFrame};
		    var fVector = frame.CommonWallFrameInfo.FrameV.BottomToTop;
		    XYZ connectsToPoint;
		    // The helper returns the top segment touching end and gives the point through
		    // connectsToPoint; the segment can be null, hence the ?. on UID.
		    var topPlateSegment = ConnectsToTopBottomProfileHelper.GetFromFrame(frame).GetConnectedTopSegment(end, out connectsToPoint);
		    connection.TopBottomPlateSegmentUid = topPlateSegment?.UID;
		    if (connectsToPoint != null)
		    {
			    connection.Flange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, topPlateSegment, doc, true);

			    // Moves the plate point down, against BottomToTop, by the segment's top offset; if
			    // the offset calculation throws, the plate point is used unchanged.
			    try
			    {
				    var topOffset = ProfileTopOffsetCalculator.GetTopOffset(frame, topPlateSegment);
				    connectsToPoint += fVector.Negate() * topOffset;
			    }
			    catch
			    {
				    //ignored
			    }

			    //means trimmer connection point is higher than the beginning of the header, meaning that trimmer starts higher
			    if (VectorUtils.IsVectorPointingToSideOrZero(VectorUtils.GetVector(connectsToPoint, end), frame.CommonWallFrameInfo.FrameV.BottomToTop) ||
			           isTrimmerByDefaultConnectingToTopFrame)
			    {
				    //the stud connects with top plate with bottom point, not with header
				    connection.TriedToConnectToHeaderButHeaderWasHigherThanPlate = true;
				    connection.ConnectionPoint = connectsToPoint;
				    connection.ConnectsToTopBottomPlate = true;
				    // With one or more top plates the flange is read again from the same call;
				    // with zero plates the value set above stays.
				    if (PlateFrameExtensionUtils.GetTopPlateCount(frame, topPlateSegment) > 0)
				    {
					    connection.Flange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, topPlateSegment, doc, true);
				    }
			    }
			    // Runs whether or not the plate point was chosen, so ConnectsTo can name a plate
			    // beam while ConnectionPoint stays null.
			    connection.ConnectsTo = GetConnectsToElement(doc, topPlateSegment, connectsToPoint);
		    }
		    else
		    {
			    XYZ startConnectsToPoint, endConnectsToPoint;
			    // With no plate point, the provider is asked along BottomToTop from start. Only
			    // endConnectsToPoint is used, and ConnectsTo stays null because no element is
			    // known.
			    intersectManager.ProvideIntersection(doc, start, fVector, out startConnectsToPoint, out endConnectsToPoint);
                if (endConnectsToPoint != null && (VectorUtils.IsVectorPointingToSideOrZero(VectorUtils.GetVector(endConnectsToPoint, end), frame.CommonWallFrameInfo.FrameV.BottomToTop) ||
				       isTrimmerByDefaultConnectingToTopFrame))
			    {
					connection.ConnectionPoint = endConnectsToPoint;
					connection.ConnectsToTopBottomPlate = true;
					connection.ConnectsTo = null;

			    }
		    }

		    return connection;
	    }

        /// <summary>
        /// Searches below start in three stages: a trimmer stud of another opening, then a bottom
        /// plate segment, then a profile intersection. An exception is swallowed and leaves the
        /// fields as they were set before it.
        /// </summary>
        public TrimmerConnectionWithTopBottomPlate CheckConnectionWithBottomPlates(TotalFrame frame, VerticalFrameSegment segment,
            Document doc, SharedSegmentAndHeader openingHeader, IProfileIntersectionProvider intersectManager, XYZ start, bool isTrimmerByDefaultConnectingToBottomFrame,
            string openingUid)
        {
            var connection = new TrimmerConnectionWithTopBottomPlate {ConnectsToTopBottomPlate = isTrimmerByDefaultConnectingToBottomFrame};
            try
            {
                var fVector = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                // The overlay intersector searches from start along the reversed BottomToTop for a
                // TrimmerStud. A hit takes priority over any plate and is marked as a connection
                // to another opening.
                var preExistingStud = OpeningUpdater.OverlayManagerSingelton.Intersector.IntersectWithElement(start, fVector.Negate(), frame.CommonWallFrameInfo.FrameV.Normal, openingUid,
                    StudType.TrimmerStud,false,false,false,false);
                if (preExistingStud != null)
                {
                    connection.ConnectionPoint = preExistingStud.Point;
                    connection.ConnectsToTopBottomPlate = true;
                    connection.ConnectsTo = preExistingStud.Element;
                    connection.ConnectsToOtherOpeningAboveOpeningElement = true;
                }
                else
                {
                    XYZ connectsToPoint;
                    var profileHelper = ConnectsToTopBottomProfileHelper.GetFromFrame(frame);
                    var bottomPlateSegment = profileHelper.GetConnectedBottomSegment(start, out connectsToPoint);
                    // When no segment is found, the search is repeated once after SetTolerance(1).
                    if (connectsToPoint == null)
                    {
                        profileHelper.SetTolerance(1);
                        bottomPlateSegment = profileHelper.GetConnectedBottomSegment(start, out connectsToPoint);
                    }

                    connection.TopBottomPlateSegmentUid = bottomPlateSegment?.UID;

                    // Computed before the null check, so the offset also applies to the
                    // intersection fallback point.
                    var bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffset(frame, bottomPlateSegment);

                    if (connectsToPoint != null)
                    {
                        connection.Flange = BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame,
                            doc, bottomPlateSegment, true);

                        // Shifts the plate point up by the bottom offset. For example, a plate
                        // point at height 0 with an offset of 0.1 gives a connection 0.1 along
                        // BottomToTop.
                        var connectionPoint = connectsToPoint + fVector * bottomOffset;

                        if (VectorUtils.IsVectorPointingToSideOrZero(VectorUtils.GetVector(start, connectionPoint), frame.CommonWallFrameInfo.FrameV.BottomToTop) ||
                               isTrimmerByDefaultConnectingToBottomFrame)
                        {
                            connection.ConnectionPoint = connectionPoint;
                            connection.ConnectsToTopBottomPlate = true;
                            connection.Flange = BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, bottomPlateSegment, true);
                        }

                        // Uses the shifted point, and runs even when the point was not chosen.
                        connection.ConnectsTo = GetConnectsToElement(doc, bottomPlateSegment, connectionPoint);
                    }
                    else
                    {
                        XYZ startConnectsToPoint, endConnectsToPoint;
                        intersectManager.ProvideIntersection(doc, start, fVector, out startConnectsToPoint, out endConnectsToPoint);
                        // Unlike the top check, this uses the near intersection point
                        // startConnectsToPoint, and the bottom offset is added to it.
                        if (startConnectsToPoint != null && (VectorUtils.IsVectorPointingToSideOrZero(VectorUtils.GetVector(start, startConnectsToPoint), frame.CommonWallFrameInfo.FrameV.BottomToTop) ||
                               isTrimmerByDefaultConnectingToBottomFrame))
                        {
                            connection.ConnectionPoint = startConnectsToPoint + fVector * bottomOffset;
                            connection.ConnectsToTopBottomPlate = true;
                            connection.ConnectsTo = null;
                        }
                    }
                }
            }
            catch
            { }
            return connection;
        }

        /// <summary>
        /// Collects the segment's beams and then those of its UnCutSegment. A single beam is
        /// returned directly, and null comes back when the segment is null or has no beams.
        /// </summary>
        public static FamilyInstance GetConnectsToElement(Document doc, ProfileSegment joinsToBottomSegment, XYZ testPoint)
        {
            var connectsTo = joinsToBottomSegment?.GetAllBeams(doc);
            if (joinsToBottomSegment?.UnCutSegment != null)
            {
                if (connectsTo == null)
                {
                    connectsTo = new List<FamilyInstance>();
                }
                var connectsToUncut = joinsToBottomSegment?.UnCutSegment?.GetAllBeams(doc);
                if (connectsToUncut != null && connectsToUncut.Any())
                {
                    connectsTo.AddRange(connectsToUncut);
                }
            }
            if (connectsTo != null && connectsTo.Any())
            {
                if (connectsTo.Count > 1)
                {
                    // Example: with beams whose location lines lie 0.3 and 0.1 from testPoint, the
                    // beam at 0.1 is returned.
                    return connectsTo.OrderBy(x => x.GetLocationCurveLine().Distance(testPoint)).FirstOrDefault();
                }
                return connectsTo.FirstOrDefault();
            }

            return null;
        }
    }
}
