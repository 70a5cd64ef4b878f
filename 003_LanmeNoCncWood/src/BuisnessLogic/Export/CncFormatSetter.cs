/*
 * Last step of building a FrameExporter: takes the CNC format that writes the saw's files and returns
 * the exporter, ready to export.
 */
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.Common.Infrastructure;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    public interface CncFormatSetter<T> : IRequiredFieldSetter<ICncFormat, FrameExporter<T>>
    {
    }
}
