/*
 * Holds one nailing curve together with the part info, nailing source, spacing, tool index and
 * end-nail flag used with it. Only the curve, spacing type, part info and source are set on
 * construction.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;

public class NailingCurve
{
    public Curve C { get; set; }
    public PartAnalysisInfo PartInfo { get; set; }
    public PartNailingSource NailingSource { get; set; }
    public bool IsNailingLineByNailingLineFamily { get; set; }
    public double Spacing { get; set; }
    public int ToolIndex { get; set; }
    public bool AddNailOnEnd { get; set; }
    /// <summary>
    /// The constructor always overwrites this initializer with its argument.
    /// </summary>
    public NailingLineOffsetType NailingSpacingType { get; set; } = NailingLineOffsetType.NailingSpacingInterior;

    public NailingCurve(Curve nailsCurve, NailingLineOffsetType nailingSpacingType, PartAnalysisInfo partInfo, PartNailingSource nailingSource)
    {
        C = nailsCurve;
        NailingSpacingType = nailingSpacingType;
        PartInfo = partInfo;
        NailingSource = nailingSource;
    }
}
