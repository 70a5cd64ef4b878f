/*
 * Collects the source elements of type T from a document container.
 */
using LanmeNo.ElementExtentions;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;

public interface ICncFrameDataProvider<T>
{
	List<T> Provide(DocumentContainer docH);
}
