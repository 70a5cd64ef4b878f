/*
 * Two-step lookup: INailerProvider picks an INailingLinesProvider from nailer arguments, and that
 * provider then computes a NailingLinesProviderResult.
 */
namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;

public interface INailerProvider
{
	INailingLinesProvider Provide(NailerProviderArgs item);
}

public interface INailingLinesProvider
{
	/// <summary>
	/// This result type is what IParsedPanelingLayer stores as SheathingNailing.
	/// </summary>
	NailingLinesProviderResult Provide(NailingLinesProviderArgs item);
}
