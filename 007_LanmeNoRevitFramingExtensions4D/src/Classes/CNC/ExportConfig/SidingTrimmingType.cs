/*
 * Lists siding trimming operations around openings and panel ends; OpeningSideEdges and its Left
 * and Right variants all share the Nr2 suffix.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SidingTrimmingType
    {
        OpeningTopEdge_Nr1,
        OpeningSideEdges_Nr2,
        OpeningSideEdgesLeft_Nr2,
        OpeningSideEdgesRight_Nr2,
        OpeningBottomEdge_Nr3,  
        VerticalPanelTopEnd_Nr4,
        VerticalPanelBottomEnd_Nr5,
        HorizontalPanelEnds,
        HorizontalPanelLeftEnd,
        HorizontalPanelRightEnd
    }
}
