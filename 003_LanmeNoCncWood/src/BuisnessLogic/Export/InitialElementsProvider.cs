/*
 * First step of building a FrameExporter: takes the provider of the frames to export and returns the
 * step that takes the frame structure factory.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;
using LanmeNo.Common.Infrastructure;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    public interface InitialElementsProvider<T> : IRequiredFieldSetter<ICncFrameDataProvider<T>, ICncFrameCreatorSetter<T>>
    {
    }
}
