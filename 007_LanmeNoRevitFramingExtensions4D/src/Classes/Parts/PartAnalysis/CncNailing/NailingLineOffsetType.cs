/*
 * The settings of CNC nailing, each a value per sheathing layer: the offsets of the nailing lines
 * from the sheet's edges, splits and openings (numbered as the settings window shows them), the
 * lengthenings at headers, plates and wall ends, the nail spacings and the nailer's tool, nail
 * type and contour switches.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public enum NailingLineOffsetType
    {
        FromSideEdge_Nr1_Left,
        FromSideEdge_Nr1_Right,
        FromSideEdge_Nr1_Top,
        FromSideEdge_Nr1_Bottom,
        FromParallelSplitEdge_Nr2,
        FromSelf_Nr3,
        FromSelfEnd_Nr4,
        FromSelfEnd_Nr4Studs,
        FromSplitingEdge_Nr5,
        FromSplitingEdgeVertical_Nr5,
        MinimalFromSideEdge_Nr6,
        NLEndHorizontalAtSplit_Nr9,
        NLEndVerticalAtSplit_Nr10,
        FromTopEdge,
        FromBottomEdge,
        StaggerOffsetAtSplit,
        EdgeNailingLineSheathingOffset,
        BottomOffsetNonEdgeSheathingLines,
        SheathingLinesTopOffset,
        SheathingLinesBottomOffset,
        SheathingLinesOffsetAtLeft,
        SheathingLinesOffsetAtRight,
        SheathingLinesOffsetAtLeftFromOutter,
        SheathingLinesOffsetAtRightFromOutter,
        OpeningHeaderLengthen,
        HeaderEdgeElongation,
        VerticalEdgeElongation,
        WallEdgeElongation,
        RotatedTopPlateLengthen,
        RotatedTopPlateNailedWithStuds,
        TopHeaderNailedWithStuds,
        NailsOutOfEdges,
        LinkedLegNailsOut,
        NailingSpacing,
        NailingSpacingInterior,
        NailingSpacingExterior,
        NailingSpacingForA,
        ByNailers,
        OutSide,
        IsContour,
        NailType,
        ToolIndex
    }
}
