/*
 * Classifies trimming curves by side, by inner or round loop, or as internal part curves.
 * The CNC export names each category in several ways (the sheet trimming curve adds the
 * Trim names, the profile collector fills the CurveOfLayerAt/Hole/Cavity names, the trimmers
 * read the Side/Loop names); those stand for the same eight values.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TrimCategoryEnum
    {
        Left,
        Right,
        Bottom,
        Top,
        InnerSideLoop,
        InnerLoop,
        RoundLoop,
        InternalPartCurves,
        LeftSide = Left, LeftTrim = Left, CurveOfLayerAtLeft = Left,
        RightSide = Right, RightTrim = Right, CurveOfLayerAtRight = Right,
        BottomSide = Bottom, BottomTrim = Bottom, CurveOfLayerAtBottom = Bottom,
        TopSide = Top, UpperSide = Top, TopTrim = Top, CurveOfLayerAtTop = Top,
        SideInnerLoop = InnerSideLoop, InnerRoundLoops = InnerSideLoop, InnerTrim = InnerSideLoop, Cavity = InnerSideLoop,
        LoopsInside = InnerLoop, PlasterboardTrim = InnerLoop, OpeningByCurvesInLayer = InnerLoop,
        LoopsRound = RoundLoop, ModifierTrim = RoundLoop, Hole = RoundLoop,
        Internal = InternalPartCurves, InternalCurve = InternalPartCurves, GenericTrim = InternalPartCurves, GeneralHost = InternalPartCurves
    }
}
