/*
 * Tells a standalone rebar apart from rebar in a path or area system.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Rebar
{
    public enum RebarSystemType
    {
        Rebar,
        RebarInSystemPath,
        RebarInSystemArea,
    }
}
