/*
 * Second step of building a FrameExporter: takes the factory that makes the layered CNC frames and
 * returns the step that takes the CNC format.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.Common.Infrastructure;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    public interface ICncFrameCreatorSetter<T> : IRequiredFieldSetter<ICncFrameStructureFactory<T>, CncFormatSetter<T>>
    {
    }
}
