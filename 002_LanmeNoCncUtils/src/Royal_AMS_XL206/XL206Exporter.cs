/*
 * The XL206 machine file: the Howick-style COMPONENT file HowickExporter writes, with the plain
 * settings (labels and commands not inverted, no file-name provider, an existing file kept).
 * Machine variants such as RoyalAmsXL206Exporter add their columns through the hooks.
 */
using LanmeNo.CncUtils.HowickV2;
using LanmeNo.ElementExtentions.StorageClasses.CNC;

namespace LanmeNo.CncUtils.Royal_AMS_XL206
{
    public class XL206Exporter : HowickExporter
    {
        public XL206Exporter(CNCElementCollection cncElementCollection)
            : base(cncElementCollection, false, false, null, false)
        {
        }
    }
}
