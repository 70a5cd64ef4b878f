/*
 * Builds a list of CNC frames from elements of type T, with one overload that also takes the
 * analyzer configuration.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator;

public interface ICncFrameStructureFactory<T>
{
	List<ICncFrame> CreateLayeredFrame(List<T> elements);
	List<ICncFrame> CreateLayeredFrame(List<T> elements, FrameAnalyzerConfiguration frameAnalyzerConfig);
}
