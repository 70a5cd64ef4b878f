/*
 * Defines the option sets that control how a connecting detail attaches to its hosts: what it
 * attaches to, from which side or joint, which connection search runs, and what is cut. Each
 * member carries a key and an English caption through LocalizationKey or Localized;
 * ConnectToCategory instead takes fixed captions from Description in System.ComponentModel.
 * ConnectToCategory, ConnectionDirection and ConnectionType number their members from 0 in
 * declaration order, so any integer stored from them depends on member position.
 * CutConnectedElementWithDetailType sets its numbers explicitly. In every enum the member at 0
 * (Faces, Top, none, None) is what an unset value reads as.
 */
using System.ComponentModel;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Determines the category of elements to which the connecting object is attached.
    /// </summary>
    public enum ConnectToCategory
    {
        /// <summary>
        /// The connection adheres to the faces of elements.
        /// </summary>
        [Description("Faces")]
        Faces,

        /// <summary>
        /// The connection adheres to the framing of the elements.
        /// </summary>
        [Description("Elements")]
        StructuralFraming
    }

    /// <summary>
    /// Determines how to connect hosted objects.
    /// </summary>
    public enum ConnectionDirection
    {
        /// <summary>
        /// Connects a metal element to the elements of the host elements.
        /// </summary>
        [Localized("globalCaptionTop", "Top")]
        Top,

        /// <summary>
        /// Connects a metal element to the elements of the same host element.
        /// </summary>
        [Localized("globalCaptionTopByOwnFaces", "Top - by own Faces")]
        TopOwnFaces,

        /// <summary>
        /// Connects a metal object to the faces of elements hosting other elements.
        /// </summary>
        [Localized("globalCaptionBottomByOtherFaces", "Bottom - by other Faces")]
        BottomOtherFaces,

        /// <summary>
        /// The final value to add up "Top" and "Bottom".
        /// </summary>
        [Localized("globalCaptionTopBottom", "Top & Bottom")]
        TopAndBottom,

        /// <summary>
        /// Connects a metal element to the elements of the host.
        /// </summary>
        [Localized("globalCaptionBottom", "Bottom")]
        Bottom,

        /// <summary>
        /// Connects a metal element to the elements of the same host element.
        /// </summary>
        [Localized("globalCaptionBottomOwnFaces", "Bottom - by own Faces")]
        BottomOwnFaces,

        /// <summary>
        /// Connects a metal element to the faces of elements hosting other elements.
        /// </summary>
        [Localized("globalCaptionTopOtherFaces", "Top - by other Faces")]
        TopOtherFaces,

        /// <summary>
        /// The final value to add up "BottomOwnFaces" and "TopOwnFaces".
        /// </summary>
        [Localized("globalCaptionTopBottomOwnFaces", "Top & Bottom by own Faces")]
        TopAndBottomOwnFaces,

        /// <summary>
        /// Connects a metal element to the elements of the host.
        /// </summary>
        [Localized("globalCaptionLeft", "Left")]
        Left,

        /// <summary>
        /// Connects a metal element to the elements of the host.
        /// </summary>
        [Localized("globalCaptionRight", "Right")]
        Right,

        /// <summary>
        /// Specifies that the elements will be connected as "T" at 90°.
        /// </summary>
        [Localized("globalCaptionTConnection", "T Connection")]
        TConnection,

        /// <summary>
        /// Specifies that connections on both sides.
        /// </summary>
        [Localized("globalCaptionLeftAndRight", "Left & Right")]
        LeftAndRight,

        /// <summary>
        /// Connects the 'T' joints of the elements at 90°.
        /// </summary>
        [Localized("globalCaptionTButtConnection", "T Butt Connection")]
        TButtConnection,

        /// <summary>
        /// Specifies that the elements will be connected as "L".
        /// </summary>
        [Localized("globalCaptionLConnection", "L Connection")]
        LConnection,

        /// <summary>
        /// Connects the joints of the elements at 90°.
        /// </summary>
        [Localized("globalCaptionLButtConnection", "L Butt Connection")]
        LButtConnection,

        /// <summary>
        /// Specifies the type of connection between the start and end points of the elements.
        /// </summary>
        [Localized("globalCaptionEndConnection", "End Connection")]
        EndConnection,

        /// <summary>
        /// By position Perimeter is 16, so a member inserted anywhere above it would renumber it
        /// and every member after it.
        /// </summary>
        [Localized("globalCaptionPerimeter", "Perimeter")]
        Perimeter,

        /// <summary>
        /// TButtConnectionStart (17) and TButtConnectionEnd (18) are separate values from
        /// TButtConnection (12), so a comparison against TButtConnection does not match them.
        /// </summary>
        [Localized("globalCaptionTButtConnectionStart", "T Butt Connection Start")]
        TButtConnectionStart,

        /// <summary>
        /// Value 18, the last member before the Wall LIKE region, whose twelve intersection-point
        /// members take 19 through 30.
        /// </summary>
        [Localized("globalCaptionTButtConnectionEnd", "T Butt Connection End")]
        TButtConnectionEnd,

        #region Wall LIKE

        /// <summary>
        /// Specifies that the element will have connection at the same point.
        /// </summary>
        [Localized("globalCaptionTopByIntersectionPointBased", "Top Connections")]
        TopByIntersectionPointBased,

        /// <summary>
        /// Specifies that the element will have connection at the same point.
        /// </summary>
        [Localized("globalCaptionBottomByIntersectionPointBased", "Bottom Connections")]
        BottomByIntersectionPointBased,

        /// <summary>
        /// The final value to add up "Top" and "Bottom".
        /// </summary>
        [Localized("globalCaptionTopAndBottomByIntersectionPointBased", "Top & Bottom Connections")]
        TopAndBottomByIntersectionPointBased,

        /// <summary>
        /// Specifies that the element will have connection at the same point.
        /// </summary>
        [Localized("globalCaptionLeftByIntersectionPointBased", "Left Connections")]
        LeftByIntersectionPointBased,

        /// <summary>
        /// Specifies that the element will have connection at the same point.
        /// </summary>
        [Localized("globalCaptionRightByIntersectionPointBased", "Right Connections")]
        RightByIntersectionPointBased,

        /// <summary>
        /// Specifies that connections on both sides at the same point.
        /// </summary>
        [Localized("globalCaptionLeftAndRightByIntersectionPointBased", "Left & Right Connections")]
        LeftAndRightByIntersectionPointBased,

        /// <summary>
        /// Specifies that the element will have connection at the same point.
        /// </summary>
        [Localized("globalCaptionTopByIntersectionPointBasedSelf", "Top Self Connections")]
        TopByIntersectionPointBasedOwnHosted,

        /// <summary>
        /// Specifies that the element will have connection at the same point.
        /// </summary>
        [Localized("globalCaptionBottomByIntersectionPointBasedSelf", "Bottom Self Connections")]
        BottomByIntersectionPointBasedOwnHosted,

        /// <summary>
        /// The final value to add up "Top" and "Bottom".
        /// </summary>
        [Localized("globalCaptionTopAndBottomByIntersectionPointBasedSelf", "Top & Bottom Self Connections")]
        TopAndBottomByIntersectionPointBasedOwnHosted,

        /// <summary>
        /// Specifies that the element will have connection at the same point.
        /// </summary>
        [Localized("globalCaptionLeftByIntersectionPointBasedSelf", "Left Self Connections")]
        LeftByIntersectionPointBasedOwnHosted,

        /// <summary>
        /// Specifies that the element will have connection at the same point.
        /// </summary>
        [Localized("globalCaptionRightByIntersectionPointBasedSelf", "Right Self Connections")]
        RightByIntersectionPointBasedOwnHosted,

        /// <summary>
        /// Specifies that connections on both sides at the same point.
        /// </summary>
        [Localized("globalCaptionLeftAndRightByIntersectionPointBasedSelf", "Left & Right Self Connections")]
        LeftAndRightByIntersectionPointBasedOwnHosted,

        #endregion Wall LIKE

        /// <summary>
        /// Connects the L joints.
        /// </summary>
        [Localized("globalCaptionLButtConnectionStart", "L Butt Connection Start")]
        LButtStartConnection,

        /// <summary>
        /// Connects the L joints.
        /// </summary>
        [Localized("globalCaptionLButtConnectionEnd", "L Butt Connection End")]
        LButtEndConnection,

        /// <summary>
        /// EndConnectionStart is 33 and EndConnectionEnd is 34. Like the T butt pair, they stand
        /// apart from EndConnection (15), and code that handles EndConnection does not cover them.
        /// </summary>
        [Localized("globalCaptionEndConnectionStart", "End Connection Start")]
        EndConnectionStart,

        /// <summary>
        /// Value 34. A switch that lists only EndConnection or EndConnectionStart will not catch
        /// this member.
        /// </summary>
        [Localized("globalCaptionEndConnectionEnd", "End Connection End")]
        EndConnectionEnd,

        /// <summary>
        /// FreeStart (35) and FreeEnd (36) are the per-end choices beside FreeEndPoint (42), whose
        /// caption is just "Free".
        /// </summary>
        [Localized("globalCaptionFreeStart", "Free Start")]
        FreeStart,

        /// <summary>
        /// Value 36. This member and all after it, up to StartAndEndOwnFaces (50), shift by one if
        /// a member is added or removed above.
        /// </summary>
        [Localized("globalCaptionFreeEnd", "Free End")]
        FreeEnd,

        /// <summary>
        /// Specifies that the elements will be connected as "L".
        /// </summary>
        [Localized("globalCaptionLConnectionStart", "L Connection Start")]
        LConnectionStart,

        /// <summary>
        /// Specifies that the elements will be connected as "L".
        /// </summary>
        [Localized("globalCaptionLConnectionEnd", "L Connection End")]
        LConnectionEnd,

        /// <summary>
        /// The connection must be at the beginning of the element.
        /// </summary>
        [Localized("globalCaptionStart", "Start")]
        Start,

        /// <summary>
        /// The connection must be at the end of the element.
        /// </summary>
        [Localized("globalCaptionEnd", "End")]
        End,

        /// <summary>
        /// By default, the connection is made at the beginning and end of the element.
        /// </summary>
        [Localized("globalCaptionStartAndEnd", "Start & End")]
        StartAndEnd,

        /// <summary>
        /// The connection is not done.
        /// </summary>
        [Localized("globalCaptionFreeEndPoint", "Free")]
        FreeEndPoint,

        /// <summary>
        /// X Connection.
        /// </summary>
        [Localized("globalCaptionXConnection", "X Connection")]
        XConnection,

        /// <summary>
        /// Specifies that the split elements will be connected as "T" at 90°.
        /// </summary>
        [Localized("globalCaptionSplitTButtConnection", "S T Butt Connection")]
        STButtConnection,

        /// <summary>
        /// Specifies that the split elements will be connected as "T" at 90°.
        /// </summary>
        [Localized("globalCaptionSplitTConnection", "S T Connection")]
        STConnection,

        /// <summary>
        /// Specifies that the split elements will be connected as "T" at 90°.
        /// </summary>
        [Localized("globalCaptionSplitTStartConnection", "S T Connection Start")]
        STStartConnection,

        /// <summary>
        /// Specifies that the split elements will be connected as "T" at 90°.
        /// </summary>
        [Localized("globalCaptionSplitTEndConnection", "S T Connection End")]
        STEndConnection,

        /// <summary>
        /// Specifies that the split element will be connected at its beginning.
        /// </summary>
        [Localized("globalCaptionSplitTButtStartConnection", "S T Butt Connection Start")]
        STButtStartConnection,

        /// <summary>
        /// STButtEndConnection is 49, the last of the split T members from 44 to 49. The "S" in
        /// their captions matches the Split in their localization keys.
        /// </summary>
        [Localized("globalCaptionSplitTButtEndConnection", "S T Butt Connection End")]
        STButtEndConnection,

        /// <summary>
        /// The connection will be made at the start and end of the element.
        /// </summary>
        [Localized("globalCaptionStartEndOwnFaces", "Start & End by own Faces")]
        StartAndEndOwnFaces,
        Front,
        Back,
        TopLeft,
        Start180Pos,
        Start180Neg,
        End180Pos,
        End180Neg,
        OnPositivePlaneSide,
        OnNegativePlaneSide,
        UpDown,
        TowardRevitModel,
        TopRight,
        TButtOnPositivePlaneSide,
        TButtOnNegativePlaneSide,
        StartRight,
        StartOrEndConnection,
        StartOfJoinedWall180Degree,
        EndOfJoinedWall180Degree,
        StartLeft,
        StartEnd,
        SingleLineEndsConnection,
        SegmentPlane,
        RightUp,
        RightSide,
        RightRight,
        RightLeft,
        RightDown,
        RightConnection,
        OnOverlapingPlacesFB_NotIntersectingAnyOtherElement,
        OnOverlapOfFBAndLButtJoinHost,
        OnBoundaryOfPositiveAndNagativePlaneSidesOfJoinedWall,
        OnBoundaryOfPositiveAndNagativePlaneSidesOfBaseFramingAndJoinedWall,
        OnBoundaryOfPositiveAndNagativePlaneSidesOfBaseFramingAndAllItsJoins,
        OnBoundaryOfPositiveAndNagativePlaneSidesOfBaseFramingAllJoinedItsAlJoins,
        Length,
        LeftUp,
        LeftSide,
        LeftRight,
        LeftFront,
        LeftEnd,
        LeftDown,
        LeftConnection,
        LeftBack,
        LButtOnPositivePlaneSide,
        LButtOnNegativePlaneSide,
        LButtJoinerNormalyOn,
        InStartEndTouchejointConnection,
        InAngleOfJoinedEndings,
        HorizontalJoinOfMultipleWalls,
        FrontWithOffset,
        FrontEnd,
        Free,
        EndStart,
        EndRight,
        EndLeft,
        EndEnd,
        DownUp,
        DownDown,
        ConnectionInner,
        ConnectionBoth,
        Connection,
        Center2D,
        Center,
        BoundaryOfOtherFramingTypeJoinedAndFramingElementOverlapedByFB,
        BottomTop,
        BottomRight,
        BottomLeft,
        BothEnds,
        BackWithOffset,
        BackFront,
        BackEnd,
        AtEndpointConnection,
        ArrayTop
    }

    /// <summary>
    /// Determines what type of connection will be added.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// No connection will be added.
        /// </summary>
        [LocalizationKey("cNone", "--None--")]
        none,

        /// <summary>
        /// Specifies that the element will be Vertical Virtually Intersected between the Host Solids.
        /// </summary>
        [LocalizationKey("labelTopBottomVirtualIntersection", "Top & Bottom Virtual Intersection")]
        Vertical,

        /// <summary>
        /// Specifies that the element will be Horizontally Virtually Intersected between the Host Solids.
        /// </summary>
        [LocalizationKey("labelLeftRightVirtualIntersection", "Left & Right Virtual Intersection")]
        Horizontal,

        /// <summary>
        /// Specifies that the element will be inserted between two vertical elements, without intersection.
        /// </summary>
        [LocalizationKey("labelTopBottom", "Top & Bottom")]
        VerticalNoIntersection,

        /// <summary>
        /// Specifies that the element will be inserted between two horizontal elements, without intersection.
        /// </summary>
        [LocalizationKey("labelLeftRight", "Left & Right")]
        HorizontalNoIntersection,

        /// <summary>
        /// Specifies that the element will be Vertically connected between the Host Solids,
        /// will use the connections, but won't track updates from the host host solids.
        /// </summary>
        [LocalizationKey("labelTopBottomOwnNestedConnections", "T & B Own Nested Connections")]
        VerticalOwnNestedConnections,

        /// <summary>
        /// Specifies that the element will be Horizontally connected between the Host Solids,
        /// will use the connections, but won't track updates from the host host solids.
        /// </summary>
        [LocalizationKey("labelLeftRightOwnNestedConnections", "L & R Own Nested Connections")]
        HorizontalOwnNestedConnections,

        /// <summary>
        /// VerticalConnections is 7 by position; its caption "T &amp; B Connections" shortens the
        /// Top &amp; Bottom that Vertical (1) and VerticalNoIntersection (3) show in full.
        /// </summary>
        [LocalizationKey("labelTopBottomConnections", "T & B Connections")]
        VerticalConnections,

        /// <summary>
        /// HorizontalConnections is 8; "L &amp; R" in its caption stands for the Left &amp; Right
        /// written out in Horizontal (2) and HorizontalNoIntersection (4).
        /// </summary>
        [LocalizationKey("labelLeftRightConnections", "L & R Connections")]
        HorizontalConnections,

        /// <summary>
        /// FloorPerimeter (9) through StrColumnToStrFramingJoins (13) name the kind of host in
        /// their captions, such as floors, walls, parts, framing and columns, instead of a
        /// direction pair.
        /// </summary>
        [LocalizationKey("labelFloorPerimeter", "Floor Perimeter")]
        FloorPerimeter,

        /// <summary>
        /// WallJoins is 10. A saved 10 keeps meaning wall joins only while no member is inserted
        /// above it.
        /// </summary>
        [LocalizationKey("labelWallJoins", "Wall Joins")]
        WallJoins,

        /// <summary>
        /// PartJoins is 11; its caption "Part Joins" is what the user sees, and code compares the
        /// member itself.
        /// </summary>
        [LocalizationKey("labelPartJoins", "Part Joins")]
        PartJoins,

        /// <summary>
        /// StrFramingJoins is 12. ToString and Enum.Parse use this short name, not the caption
        /// "Structural Framing Joins", so a rename breaks any name stored as text.
        /// </summary>
        [LocalizationKey("labelStructuralFramingJoins", "Structural Framing Joins")]
        StrFramingJoins,

        /// <summary>
        /// StrColumnToStrFramingJoins is 13, captioned "Column &amp; Framing Joins".
        /// </summary>
        [LocalizationKey("labelColumnAndFramingJoins", "Column & Framing Joins")]
        StrColumnToStrFramingJoins,

        /// <summary>
        /// TopAndBottomFaces (14) and StartAndEndFaces (19) both attach by element faces, the first
        /// at top and bottom and the second at start and end.
        /// </summary>
        [LocalizationKey("labelTopAndBottomElementFaces", "Top & Bottom Element Faces")]
        TopAndBottomFaces,

        /// <summary>
        /// StartEndConnections is 15. Among the Start and End members here, only this one is
        /// captioned as connections rather than faces or a virtual intersection.
        /// </summary>
        [LocalizationKey("labelStartAndEndConnections", "Start & End Connections")]
        StartEndConnections,

        /// <summary>
        /// VerticalParallelElementBelowAbove is 16 and is shown as "T &amp; B Parallel"; its long
        /// name is the text form that ToString gives.
        /// </summary>
        [LocalizationKey("labelVerticalParallelElementBelowAbove", "T & B Parallel")]
        VerticalParallelElementBelowAbove,

        /// <summary>
        /// HorizontalRealIntersection is 17; its caption says real intersection, unlike the virtual
        /// intersection of Horizontal (2).
        /// </summary>
        [LocalizationKey("labelHorizontalRealIntersection", "Left & Right Real Intersection")]
        HorizontalRealIntersection,

        /// <summary>
        /// StartEndVirtualIntersection is 18. With Vertical (1) and Horizontal (2) it makes up the
        /// three choices captioned as virtual intersections.
        /// </summary>
        [LocalizationKey("labelStartEndVirtuallIntersection", "Start & End Virtual Intersection")]
        StartEndVirtualIntersection,

        /// <summary>
        /// Last member, value 19. Members added after it leave the values 0 to 19 unchanged.
        /// </summary>
        [LocalizationKey("labelStartAndEndElementFaces", "Start & End Element Faces")]
        StartAndEndFaces,
        HorizontalGapIntersection,
        DFFCGapBased,
        WidthIntersection,
        Round,
        RealIntersectionProject,
        HorizontalParallelElement,
        FFVWithArroundIntersections,
        DIRDPFPointBased,
        DFFCWithAppropriateConnectionHeight
    }

    /// <summary>
    /// Chooses which cut, if any, is applied between a detail and the elements around it. Each
    /// member sets its number explicitly from 0 to 7, so reordering keeps stored numbers valid, but
    /// changing a number does not.
    /// </summary>
    public enum CutConnectedElementWithDetailType
    {
        /// <summary>
        /// None is 0 and so is the default; it uses the same key, cNone, and the same caption,
        /// "--None--", as ConnectionType.none.
        /// </summary>
        [LocalizationKey("cNone", "--None--")]
        None = 0,

        /// <summary>
        /// 1: the connected element is cut by the detail, whereas in 2 the detail itself is cut.
        /// </summary>
        [LocalizationKey("cLabelCutConnectedElementWithDetail", "Cut Connected Element")]
        CutConnectedElementWithDetails = 1,

        /// <summary>
        /// 2: shown as "Cut Detail"; the member name adds that the cut comes from the connected
        /// element.
        /// </summary>
        [LocalizationKey("cLabelCutDetailWithConnectedElement", "Cut Detail")]
        CutDetailWithConnectedElement = 2,

        /// <summary>
        /// 3: per its caption, the host of the connected element is what gets cut.
        /// </summary>
        [LocalizationKey("cLabelCutConnectedElementsHost", "Cut Connected Element Host")]
        CutConnectedElementsHostWidthDetail = 3,

        /// <summary>
        /// 4: shown as "Cut by Connected Element", while ToString and Enum.Parse work with the
        /// longer member name.
        /// </summary>
        [LocalizationKey("cLabelCutAllAroundElementsIntersectingDetail", "Cut by Connected Element")]
        CutAllAroundElementsIntersectingDetail = 4,

        /// <summary>
        /// 5: the only choice whose caption mentions nested detail solids, cutting both the host
        /// and the connected element with them.
        /// </summary>
        [LocalizationKey("cLabelCutHostAndConnectedElementWithDetailsNestedSolids",
            "Cut Host and Connected Element with Nested Detail Solids")]
        CutHostAndConnectedElementWithDetailsNestedSolids = 5,

        /// <summary>
        /// 6: per its caption, cuts everything except the host and the connected element.
        /// </summary>
        [LocalizationKey("CutAllExceptConnectedElementAndHost", "Cut all Except Host and Connected Element")]
        CutAllWithDetailExceptConnectedElementAndHost = 6,

        /// <summary>
        /// 7: the doubled backslashes are C# escapes, so the caption displays as Cut
        /// Wall\Floor\Roof.
        /// </summary>
        [LocalizationKey("cLabelCutWallFloorRoofAroundDetail", "Cut Wall\\Floor\\Roof")]
        CutWallFloorRoof = 7,
    }
}
