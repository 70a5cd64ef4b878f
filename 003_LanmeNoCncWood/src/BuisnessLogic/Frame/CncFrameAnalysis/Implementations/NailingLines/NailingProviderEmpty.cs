/*
 * A provider whose Provide returns null for any input, so it yields no nailing lines.
 */
namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;

public class NailingProviderEmpty : INailingLinesProvider
{
    public NailingLinesProviderResult Provide( NailingLinesProviderArgs item )
    {
        return null;
    }
}
