/*
 * Gives the table of cut-type namings (code, names, analysed cut type).
 */
using System.Collections.Generic;
using LanmeNo.CncWood.ExporterConfiguration.CutsNaming;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings
{
    public interface ICutTypeNamingsProvider
    {
        List<CutTypeNaming> Provide();
    }
}
