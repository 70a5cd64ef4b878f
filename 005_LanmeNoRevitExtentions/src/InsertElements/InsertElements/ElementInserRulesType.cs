/*
 * Names the insert rules that RulesListItem.Rule holds; no member is given a value, so each is
 * numbered by its place from zero, with In_CenterLineAndPlinth as 0 and
 * VerticalLineFaceRulesLineTop as 39.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The kind of insert rule. The first eighteen are the built-in rule list, in its order.
    /// </summary>
    public enum ElementInserRulesType
    {
        /// <summary>
        /// Adding, removing or moving a member above another changes the numbers of every member
        /// after it.
        /// </summary>
        In_CenterLineAndPlinth,
        Floor_Plinth,
        Floor_Ceiling,
        Door_Or_Window_Frame,
        FaceCurveIntersection,
        In_BottomLineAndPlinth,
        In_TopLineAndPlinth,
        LocationPointAdaptiveCommittedType,
        GenericLineBasedAdaptiveComponentType,
        LocationLineBaseComponentType,
        LocationLineTopComponentType,
        LocationLineHostHcentered,
        PowerLines,
        PowerLinesVertical,
        PowerLinesVertical2,
        LocationCurveVerticalComponentXOY,
        SplitMEPcurvesByElementTypes,
        ElementsInWall,
        /// <summary>
        /// The members from here on, after the built-in eighteen, run in alphabetical order,
        /// starting at number 18.
        /// </summary>
        AreaBasedPlacement,
        Ceiling,
        ColumnConnection,
        ConnectedLine,
        ConnectorLine,
        FaceLocationCurveIntersection,
        LineBasedPlacement,
        LineFaceRulesLineBottom,
        LineFaceRulesLineTop,
        LineRules,
        LineRulesSplit,
        MassBasedPlacement,
        NearDoors,
        Plintus,
        PointFaceRulesPoint,
        PointFaceRulesPointBottom,
        RoomLocationPoint,
        UnconnectedLine,
        UnderWindowsPower,
        UnderWindowsPowerCenter,
        UnderWindowsPowerParallelWindows,
        VerticalLineFaceRulesLineTop
    }
}
